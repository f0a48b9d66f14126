using System;
using DigitalRuby.ThunderAndLightning;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Game" scene: the camera, the board's managers with ContainAssistant's prefabs, the
/// boosters, the HUD of GamePlayUI and UIServer with its pages.
/// </summary>
public static class GameScene
{
	/// <summary>Also builds the OnGUI board editor (UsingBooster), which takes over the taps.</summary>
	public static bool boardEditor;

	public static void Build()
	{
		Transform canvas = MainScene.Services();
		Camera camera = Camera.main;
		camera.orthographicSize = 8f;
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject manager = Scenes.Make("GameManager", null, typeof(ContainAssistant), typeof(SessionAssistant),
			typeof(ControlAssistant), typeof(AnimationAssistant));
		Prefabs.Fill(manager.GetComponent<ContainAssistant>());
		Scenes.Make("Field", null, typeof(FieldAssistant));
		Scenes.Make("basePosition", null);
		GameObject lightning = Scenes.Make("ControlBoltLightning", null, typeof(LightningSplineScript), typeof(ControlBoltLightning));
		lightning.GetComponent<ControlBoltLightning>().splineScript = lightning.GetComponent<LightningSplineScript>();
		Boosters();

		GamePlayUI gamePlay = Hud(canvas);
		Tutorial tutorial = Scenes.Make("Tutorial", null, typeof(Tutorial)).GetComponent<Tutorial>();
		tutorial.panel = Image("TutorialPanel", gamePlay.transform);
		Text("Instruction", tutorial.panel.transform, "", typeof(InstructionUI));
		Button("Skip", tutorial.panel.transform, tutorial.Skip_OnClick);
		tutorial.panel.SetActive(false);
		UIServer server = UIServerBuilder.Build(canvas);
		manager.GetComponent<SessionAssistant>().showReward = server.transform.Find("RewardPopup").GetComponent<ShowReward>();
		if (boardEditor) Scenes.Make("UsingBooster", null, typeof(UsingBooster)).GetComponent<UsingBooster>().Canvas = canvas.gameObject;
	}

	/// <summary>The pieces BoosterSupport moves about: wand cursor, wizard, broom and free-move hand.</summary>
	static void Boosters()
	{
		GameObject go = Scenes.Make("BoosterSupport", null, typeof(BoosterSupport));
		BoosterSupport boosters = go.GetComponent<BoosterSupport>();
		boosters.mouseLook = Scenes.Make("MouseLook", go.transform, typeof(SpriteRenderer), typeof(MouseFollow));
		boosters.wizardObject = Scenes.Make("Wizard", go.transform, typeof(SpriteRenderer));
		boosters.wizardObject.transform.localPosition = new Vector3(-10, 0, 0);
		Scenes.Make("Staff", boosters.wizardObject.transform);
		boosters.broomObject = Scenes.Make("Broom", go.transform, typeof(SpriteRenderer));
		boosters.freemoveObject = Scenes.Make("FreeMove", go.transform, typeof(SpriteRenderer), typeof(Animation));
	}

	static GameObject Text(string name, Transform parent, string text, params Type[] scripts)
	{
		GameObject go = Scenes.Make(name, parent, typeof(Text));
		go.GetComponent<Text>().text = text;
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	static GameObject Image(string name, Transform parent, params Type[] scripts)
	{
		GameObject go = Scenes.Make(name, parent, typeof(Image));
		go.GetComponent<Image>().sprite = Prefabs.Blank(name);
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	static Button Button(string name, Transform parent, Action click)
	{
		Button button = Image(name, parent, typeof(Button)).GetComponent<Button>();
		button.onClick.AddListener(() => click());
		return button;
	}

	/// <summary>
	/// GamePlayUI and what it and the counters read: moves or timer, score, stars and score bar,
	/// one goal object per FieldTarget name, the four in-level booster buttons named "name_id" with
	/// their counters, the booster notice, and the in-game settings panel.
	/// </summary>
	static GamePlayUI Hud(Transform canvas)
	{
		GameObject root = Scenes.Make("GamePlay", canvas, typeof(GamePlayUI));
		GamePlayUI ui = root.GetComponent<GamePlayUI>();
		Transform top = Scenes.Make("TopLayout", root.transform).transform;

		ui.moveObject = Image("Moves", top);
		Text("MoveCount", ui.moveObject.transform, "", typeof(Animation), typeof(MoveCounter));
		ui.timerObject = Image("Timer", top);
		Text("Time", ui.timerObject.transform, "", typeof(Animation), typeof(TimerUI));
		Text("ScoreValue", top, "0", typeof(Animation), typeof(ScoreUI));
		ui.scoreBarObject = Image("ScoreBar", top);
		ui.scoreBarObject.GetComponent<Image>().fillAmount = 0;
		ui.stars = Scenes.Make("Stars", top, typeof(StarUI));
		ui.stars.GetComponent<StarUI>().starSprite = Prefabs.Blank("star_on");
		for (int i = 1; i <= 3; i++) Image("Star" + i, ui.stars.transform);

		Transform targets = Scenes.Make("Targets", top).transform;
		GameObject score = Image("Score", targets, typeof(Animation));
		Text("Count", score.transform, "", typeof(TargetUI));
		GameObject enemy = Image("Enemy", targets);
		EnemyCounter(enemy.transform, "Spider", typeof(SpiderUI));
		EnemyCounter(enemy.transform, "Frog", typeof(FrogUI));
		EnemyCounter(enemy.transform, "Penguine", typeof(PenguineUI));
		EnemyCounter(enemy.transform, "Tomb", typeof(TombUI));
		GameObject narrow = Image("Narrow", enemy.transform);
		Text("Count", narrow.transform, "");
		GameObject narrowDone = Image("NarrowDone", enemy.transform);
		narrowDone.SetActive(false);
		NarrowUI narrowUI = Scenes.Make("NarrowCounter", enemy.transform, typeof(NarrowUI)).GetComponent<NarrowUI>();
		narrowUI.parent = narrow;
		narrowUI.ticker = narrowDone;
		GameObject ice = Image("Ice", targets);
		Text("Count", ice.transform, "", typeof(IceUI));
		GameObject web = Image("Web", targets);
		Text("Count", web.transform, "", typeof(WebUI));
		GameObject mission = Image("Mission", targets);
		Text("Count", mission.transform, "", typeof(MissionUI));
		GameObject collection = Image("Collection", targets);
		ui.target = new GameObject[] { score, enemy, ice, web, mission, collection };
		foreach (GameObject t in ui.target) t.SetActive(false);

		Transform bottom = Scenes.Make("BottomLayout", root.transform).transform;
		ui.boosters = new GameObject[4];
		ui.numberBoosterObjects = new GameObject[4];
		string[] names = { "Wand_3", "FreeMove_2", "Broom_10", "Wizard_4" };
		Type[] counters = { typeof(UpdateNumberWand), typeof(UpdateNumberFreeMove), typeof(UpdateNumberBroom), typeof(UpdateNumberWizard) };
		for (int i = 0; i < 4; i++) {
			GameObject booster = Image(names[i], bottom, typeof(Button));
			booster.GetComponent<Button>().onClick.AddListener(() => ui.OnClick_Booster(booster));
			Image("mask", booster.transform);
			GameObject number = Image("Number", booster.transform);
			Text("Text", number.transform, "0");
			((NumberBoosterUI)booster.AddComponent(counters[i])).label = number;
			ui.boosters[i] = booster;
			ui.numberBoosterObjects[i] = number;
		}
		ui.boosterSprites = new Sprite[] { Prefabs.Blank("wand"), Prefabs.Blank("freemove"), Prefabs.Blank("broom") };

		GameObject notify = Image("NotifyBooster", root.transform, typeof(Animation), typeof(NotifyUI));
		NotifyUI notifyUI = notify.GetComponent<NotifyUI>();
		notifyUI.show = "show";
		notifyUI.hide = "hide";
		notifyUI.tittleObject = Text("Tittle", notify.transform, "");
		notifyUI.textObject = Text("Text", notify.transform, "");
		notifyUI.icons = Scenes.Make("Icons", notify.transform);
		Image("target", notifyUI.icons.transform);
		Button("Cancel", notify.transform, ui.CancelBooster);
		notify.SetActive(false);
		ui.notifyBooster = notifyUI;

		Settings(root.transform, top);
		return ui;
	}

	/// <summary>
	/// An enemy's counter: its text inside a group that Tick hides when the last one is gone, and a
	/// done mark beside the group that Tick shows then.
	/// </summary>
	static void EnemyCounter(Transform parent, string name, Type script)
	{
		GameObject group = Image(name, parent);
		GameObject done = Image(name + "Done", parent);
		done.SetActive(false);
		Component counter = Text("Count", group.transform, "", script).GetComponent(script);
		script.GetField("ticker").SetValue(counter, done);
	}

	/// <summary>
	/// The HUD's settings button and the panel it slides in: sound and music (UIServer's
	/// AssistantSetting), retry, home; tapping beside the panel (LargeBtn) closes it.
	/// </summary>
	static void Settings(Transform root, Transform top)
	{
		GameObject panel = Scenes.Make("SettingGamePlay", root, typeof(Image), typeof(Animation), typeof(SettingGamePlay));
		SettingGamePlay setting = panel.GetComponent<SettingGamePlay>();
		setting.show = "show";
		setting.hide = "hide";
		Button("Sound", panel.transform, () => AssistantSetting.main.OnClick_Sound());
		Button("Music", panel.transform, () => AssistantSetting.main.OnClick_Music());
		Button("Retry", panel.transform, () => UIServer.main.RetryOnGame_OnClick());
		Button("Home", panel.transform, () => AssistantSetting.main.OnClick_Home());
		setting.largeBtn = Button("LargeBtn", root, setting.SetActiveBtn).gameObject;
		setting.largeBtn.SetActive(false);
		panel.SetActive(false);
		Button("Setting", top, setting.SetActive_OnClick);
	}
}
