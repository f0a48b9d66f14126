/*
 * Builds the "Menu" scene. It starts with the shared services, the map camera, the levels map with
 * its level buttons and a hidden coming-soon notice, and UIServer's pages. The menu bar's buttons
 * come next, most of them opening a UIServer page. Some bar buttons are also handed to scripts
 * that Services made, such as FB_Controller, FreeCoinIAPUtils and FieldAchievement. The menu
 * timers come last and are wired to objects found by path inside UIServer's pages, so UIServer
 * must be built before both the bar and the timers.
 */
using System.Linq;
using UnityEngine;
using static UIServerBuilder;

/// <summary>The "Menu" scene: the levels map, the menu bar and UIServer with its pages.</summary>
public static class MenuScene
{
	public static void Build()
	{
		Transform canvas = MainScene.Services();
		// MapCamera goes on the camera that Services made.
		Camera.main.gameObject.AddComponent<MapCamera>();
		Map();
		LevelButtonMap map = Obj(null, "LevelButtonMap", typeof(LevelButtonMap)).GetComponent<LevelButtonMap>();
		map.buttonEffect = Obj(null, "LevelEffect");
		map.comingSoon = Off(Obj(canvas, "ComingSoon", typeof(Animation)));
		Txt(map.comingSoon.transform, "Text", "Coming soon");
		UIServer ui = UIServerBuilder.Build(canvas);
		Transform pages = ui.transform;
		SupportDailyPack daily = ui.GetComponent<SupportDailyPack>();

		// The menu bar.
		Transform bar = Obj(canvas, "Menu", typeof(MenuAssistant)).transform;
		MenuAssistant menu = bar.GetComponent<MenuAssistant>();
		// Services made this FB_Controller, and its facebookBtn is replaced by this bar's button.
		FB_Controller fb = Object.FindObjectOfType<FB_Controller>();
		menu.btn_FB = fb.facebookBtn = Btn(bar, "Btn_FB", fb.OnClick_BtnFB);
		menu.btn_IAPSpecialOne = Btn(bar, "Btn_Junior", ui.ShowIAPSpecialOne);
		menu.btn_IAPHard = Btn(bar, "Btn_Hard", ui.ShowIAPHardOne);
		menu.btn_IAPSenior = Btn(bar, "Btn_Senior", ui.ShowIAPSeniorPopup, typeof(SeniorBtn));
		menu.btn_IAPMaster = Btn(bar, "Btn_Master", ui.ShowIAPMasterPopup, typeof(MasterBtn));
		LivesUI lives = Btn(bar, "Btn_Lives", ui.ShowMoreLives, typeof(LivesUI)).GetComponent<LivesUI>();
		lives.lifeText = Txt(lives.transform, "Count"); lives.timeText = Txt(lives.transform, "Time"); lives.hideText = Txt(lives.transform, "Next");
		Localized(Btn(bar, "Btn_Shop", ui.ShowShopPanel), "shop");
		Btn(bar, "Btn_Coins", ui.ShowSaleOff);
		Object.FindObjectOfType<FreeCoinIAPUtils>().warningObject = Txt(Btn(bar, "Btn_FreeCoin", ui.ShowFreeCoin).transform, "Warning", "!").gameObject;
		GameObject luckyButton = Btn(bar, "Btn_Lucky", ui.ShowLuckyWheel);
		Btn(bar, "Btn_DailyGift", ui.ShowRewards);
		GameObject achievement = Btn(bar, "Btn_Achievement", ui.OnClick_Achievement);
		Transform rows = pages.Find("Achievement/List");
		// Each achievement row present now gets its own listener on the button, calling
		// UpdateState for that row. row is declared inside the loop, so each listener captures a
		// different row. Rows added later get no listener.
		for (int i = 0; i < rows.childCount; i++) {
			GameObject row = rows.GetChild(i).gameObject;
			achievement.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => FieldAchievement.main.UpdateState(row));
		}
		// The achievement "!" mark starts off and is handed to FieldAchievement as signalAcv.
		Object.FindObjectOfType<FieldAchievement>().signalAcv = Off(Txt(achievement.transform, "Signal", "!").gameObject);
		Btn(bar, "Btn_Leaderboard", ui.OnClick_Leaderboard);
		Btn(bar, "Btn_Invite", ui.ShowInviteFB);
		Localized(Btn(bar, "Btn_Setting", ui.GetComponent<AssistantSetting>().OnClick_Setting), "settings");
		Btn(bar, "Btn_Storage", ui.ShowStorage);
		Btn(bar, "Btn_World", ui.ShowWorldSelect);
		Btn(bar, "Btn_Subscription", daily.OnClick_Subscription);
		// There is no click handler here. MoreGameButton is only added as a component.
		Btn(bar, "Btn_MoreGame", null, typeof(MoreGameButton));
		ShopPanelUtil shop = pages.Find("ShopPanel").GetComponent<ShopPanelUtil>();
		GameObject removeAds = Btn(bar, "Btn_RemoveAds", ui.ShowShopPanel);
		// The remove-ads button runs two listeners in the order added: it opens the shop page,
		// then calls OnRemoveAds.
		removeAds.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(shop.OnRemoveAds);
		GameObject unlimited = Obj(bar, "UnlimitedLives");
		Txt(unlimited.transform, "Time");

		// Timers that belong to the menu.
		FreeCoinLuckyUtils luckyTimer = Obj(null, "FreeCoinLuckyUtils", typeof(FreeCoinLuckyUtils)).GetComponent<FreeCoinLuckyUtils>();
		luckyTimer.warningIcon = Txt(luckyButton.transform, "Warning", "!").gameObject;
		// These paths must exist under UIServer's pages. A missing one gives a null Transform, and
		// .gameObject on it fails.
		luckyTimer.warningIconPopup = pages.Find("FreeCoinPopup/Lucky/Warning").gameObject;
		luckyTimer.luckyObject = pages.Find("LuckyWheel").gameObject;
		Obj(null, "RemoveAds", typeof(RemoveAds)).GetComponent<RemoveAds>().removeAds_btn = removeAds;
		Obj(null, "LivesReward", typeof(LivesReward)).GetComponent<LivesReward>().limitlive_object = unlimited;
	}

	/// <summary>The map of the world on screen, the menu's and the loading scene's: a button for each level that ships for it.</summary>
	public static LevelsMap Map()
	{
		LevelsMap levels = Obj(null, "Map", typeof(LevelsMap)).GetComponent<LevelsMap>();
		// The world comes from DataAssistant when it exists. Otherwise it is read from PlayerPrefs
		// "world", which defaults to 1.
		levels.world = DataAssistant.main ? DataAssistant.main.world : PlayerPrefs.GetInt("world", 1);
		// Level numbers are the names of the TextAssets under Resources "Map/M_<world>", sorted as
		// numbers. For example, assets "10", "2" and "1" give 1, 2, 10, not string order. Any name
		// that is not an integer makes int.Parse throw.
		levels.levels = Resources.LoadAll<TextAsset>("Map/M_" + levels.world).Select(a => int.Parse(a.name)).OrderBy(n => n).ToArray();
		return levels;
	}
}
