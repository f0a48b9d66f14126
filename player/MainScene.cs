using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UIServerBuilder;

/// <summary>The first scene: the title screen and the objects that live across scenes.</summary>
public static class MainScene
{
	public static void Build()
	{
		Transform canvas = Services();
		Scenes.Make("StartupManager", null, typeof(StartupManager));
		Transform title = Obj(canvas, "Title", typeof(UIMain)).transform;
		UIMain ui = title.GetComponent<UIMain>();
		ui.uiloading = canvas.Find("Loading").gameObject;
		ui.btn_Fb = Object.FindObjectOfType<FB_Controller>().facebookBtn = Btn(title, "FB", ui.OnClick_FB);
		Localized(Btn(title, "Play", ui.OnClick_PlayGame), "play");
		UIServerBuilder.Build(canvas);
	}

	/// <summary>
	/// What every scene holds: the objects kept across scenes (made here when no earlier scene made
	/// them), the camera, the per-scene singletons, the loading screen and the coin reward, under a
	/// "Canvas" that is returned for the scene's own UI.
	/// </summary>
	public static Transform Services()
	{
		if (!CC_Interface.Current) Obj(null, "CC_Interface", typeof(CC_Interface));
		if (!LocalizationManager.instance) Obj(null, "LocalizationManager", typeof(LocalizationManager));
		if (!DataAssistant.main) Obj(null, "DataAssistant", typeof(DataAssistant)).GetComponent<DataAssistant>().level = 1;
		if (!ClassifyAssistant.main) Obj(null, "ClassifyAssistant", typeof(ClassifyAssistant));
		Obj(null, "Main Camera", typeof(Camera));
		AudioAssistant audio = Obj(null, "AudioAssistant", typeof(AudioAssistant)).GetComponent<AudioAssistant>();
		audio.musicTrack = Resources.Load<AudioClip>("Audio/music");
		audio.loadingTrack = Resources.Load<AudioClip>("Audio/loading");
		audio.luckyTrack = Resources.Load<AudioClip>("Audio/lucky");
		Obj(null, "FieldData", typeof(FieldData));
		Obj(null, "FieldLevel", typeof(FieldLevel));
		FieldAchievement achievements = Obj(null, "FieldAchievement", typeof(FieldAchievement)).GetComponent<FieldAchievement>();
		achievements.showSprite = Arts("Achievement/Show", Seq(13));
		achievements.unableSprite = Arts("Achievement/Unable", Seq(13));
		achievements.darkStatus = Art("Achievement/DarkStatus"); achievements.lightStatus = Art("Achievement/LightStatus");
		achievements.darkBg = Art("Achievement/DarkBg"); achievements.lightBg = Art("Achievement/LightBg");
		Obj(null, "FB_Controller", typeof(FB_Controller)).GetComponent<FB_Controller>().DefaultAvt = Art("Avatar/Default");
		// The lives timer runs outside play: a life lost in a level is timed from the scene after it.
		if (SceneManager.GetActiveScene().name != "Game") Obj(null, "LivesUtil", typeof(LivesUtil));
		Obj(null, "FreeLiveUtils", typeof(FreeLiveUtils));
		Obj(null, "FreeCoinIAPUtils", typeof(FreeCoinIAPUtils));

		Transform canvas = Obj(null, "Canvas").transform;
		GameObject loading = Off(Obj(canvas, "Loading", typeof(Image)));
		Txt(loading.transform, "Text", "Loading...");
		LoadingScene scene = Obj(null, "LoadingScene", typeof(LoadingScene)).GetComponent<LoadingScene>();
		scene.uiloading = scene.default_uiloading = loading;
		scene.loading = Obj(loading.transform, "Bar", typeof(Image));
		RewardLuckyUI coins = Obj(canvas, "CoinFly", typeof(RewardLuckyUI)).GetComponent<RewardLuckyUI>();
		coins.coin_object = Obj(coins.transform, "FlyCoin", typeof(Animation));
		Txt(coins.coin_object.transform, "Text");
		return canvas;
	}
}
