/*
 * Builds the "Game" scene in a fixed order. It starts with the shared services and their Canvas.
 * It then makes the board's managers, whose ContainAssistant Prefabs.Fill stocks, followed by the
 * field, the lightning and the booster pieces. The HUD comes next, with the tutorial panel placed
 * inside it, and then UIServer's pages. SessionAssistant's reward popup is taken from those pages
 * once they exist, so UIServer must be built before that lookup. The OnGUI board editor is added
 * last, and only when boardEditor was set before Build ran.
 */
using System;
using DigitalRuby.ThunderAndLightning;
using UnityEngine;
using UnityEngine.UI;
using static UIServerBuilder;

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
		// The Canvas returned here is the parent of the HUD and UIServer's pages below, so
		// Services has to run before anything that needs a UI parent.
		Transform canvas = MainScene.Services();
		Camera camera = Camera.main;
		camera.orthographicSize = 8f;
		camera.transform.position = new Vector3(0, 0, -10);

		// The four assistants share one "GameManager" object. Prefabs.Fill then sets every prefab
		// array of the ContainAssistant on it.
		GameObject manager = Scenes.Make("GameManager", null, typeof(ContainAssistant), typeof(SessionAssistant),
			typeof(ControlAssistant), typeof(AnimationAssistant));
		Prefabs.Fill(manager.GetComponent<ContainAssistant>());
		Scenes.Make("Field", null, typeof(FieldAssistant));
		Scenes.Make("basePosition", null);
		// Both lightning scripts sit on one object, and the control script is pointed at its
		// sibling spline script on that same object.
		GameObject lightning = Scenes.Make("ControlBoltLightning", null, typeof(LightningSplineScript), typeof(ControlBoltLightning));
		lightning.GetComponent<ControlBoltLightning>().splineScript = lightning.GetComponent<LightningSplineScript>();
		Boosters();

		GamePlayUI gamePlay = Hud(canvas);
		Tutorial tutorial = Scenes.Make("Tutorial", null, typeof(Tutorial)).GetComponent<Tutorial>();
		// The tutorial panel is a child of the GamePlay HUD object, so Hud must already have run.
		// The panel gets its instruction text and Skip button and is then switched off.
		tutorial.panel = Obj(gamePlay.transform, "TutorialPanel", typeof(Image));
		Txt(tutorial.panel.transform, "Instruction", "", typeof(InstructionUI));
		Btn(tutorial.panel.transform, "Skip", tutorial.Skip_OnClick);
		Off(tutorial.panel);
		UIServer server = UIServerBuilder.Build(canvas);
		// Find("RewardPopup") expects UIServerBuilder.Build to have made a child of that name.
		// Without one, the GetComponent call on the null result fails.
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
		// The wizard starts ten units to the left of BoosterSupport, with an empty "Staff" child
		// under it.
		boosters.wizardObject.transform.localPosition = new Vector3(-10, 0, 0);
		Scenes.Make("Staff", boosters.wizardObject.transform);
		boosters.broomObject = Scenes.Make("Broom", go.transform, typeof(SpriteRenderer));
		boosters.freemoveObject = Scenes.Make("FreeMove", go.transform, typeof(SpriteRenderer), typeof(Animation));
	}

	/// <summary>
	/// GamePlayUI and what it and the counters read: moves or timer, score, stars and score bar,
	/// one goal object per FieldTarget name, the four in-level booster buttons named "name_id" with
	/// their counters, the booster notice, and the in-game settings panel.
	/// </summary>
	static GamePlayUI Hud(Transform canvas)
	{
		GameObject root = Obj(canvas, "GamePlay", typeof(GamePlayUI));
		GamePlayUI ui = root.GetComponent<GamePlayUI>();
		Transform top = Obj(root.transform, "TopLayout").transform;

		ui.moveObject = Obj(top, "Moves", typeof(Image));
		Txt(ui.moveObject.transform, "MoveCount", "", typeof(Animation), typeof(MoveCounter));
		ui.timerObject = Obj(top, "Timer", typeof(Image));
		Txt(ui.timerObject.transform, "Time", "", typeof(Animation), typeof(TimerUI));
		Txt(top, "ScoreValue", "0", typeof(Animation), typeof(ScoreUI));
		ui.scoreBarObject = Obj(top, "ScoreBar", typeof(Image));
		// The score bar's fill starts empty, at 0.
		ui.scoreBarObject.GetComponent<Image>().fillAmount = 0;
		ui.stars = Obj(top, "Stars", typeof(StarUI));
		ui.stars.GetComponent<StarUI>().starSprite = Art("star_on");
		// Three images, Star1 to Star3, sit under Stars, and StarUI holds the lit sprite for them.
		for (int i = 1; i <= 3; i++) Obj(ui.stars.transform, "Star" + i, typeof(Image));

		Transform targets = Obj(top, "Targets").transform;
		GameObject score = Obj(targets, "Score", typeof(Image), typeof(Animation));
		Txt(score.transform, "Count", "", typeof(TargetUI));
		GameObject enemy = Obj(targets, "Enemy", typeof(Image));
		EnemyCounter(enemy.transform, "Spider", typeof(SpiderUI));
		EnemyCounter(enemy.transform, "Frog", typeof(FrogUI));
		EnemyCounter(enemy.transform, "Penguine", typeof(PenguineUI));
		EnemyCounter(enemy.transform, "Tomb", typeof(TombUI));
		// Narrow is not built through EnemyCounter. Its NarrowUI sits on a separate object and is
		// given its group (parent) and done mark (ticker) through its own fields.
		GameObject narrow = Obj(enemy.transform, "Narrow", typeof(Image));
		Txt(narrow.transform, "Count");
		GameObject narrowDone = Off(Obj(enemy.transform, "NarrowDone", typeof(Image)));
		NarrowUI narrowUI = Obj(enemy.transform, "NarrowCounter", typeof(NarrowUI)).GetComponent<NarrowUI>();
		narrowUI.parent = narrow;
		narrowUI.ticker = narrowDone;
		GameObject ice = Obj(targets, "Ice", typeof(Image));
		Txt(ice.transform, "Count", "", typeof(IceUI));
		GameObject web = Obj(targets, "Web", typeof(Image));
		Txt(web.transform, "Count", "", typeof(WebUI));
		GameObject mission = Obj(targets, "Mission", typeof(Image));
		Txt(mission.transform, "Count", "", typeof(MissionUI));
		GameObject collection = Obj(targets, "Collection", typeof(Image), typeof(CollectionUI));
		// The Counter text is switched off and kept only as CollectionUI's template.
		collection.GetComponent<CollectionUI>().counterPrefab = Off(Txt(collection.transform, "Counter").gameObject);
		// Every goal object starts inactive, so none shows until some other script turns one on.
		ui.target = new GameObject[] { score, enemy, ice, web, mission, collection };
		foreach (GameObject t in ui.target) t.SetActive(false);

		Transform bottom = Obj(root.transform, "BottomLayout").transform;
		ui.boosters = new GameObject[4];
		ui.numberBoosterObjects = new GameObject[4];
		// Index i matches across names, counters, boosters and numberBoosterObjects.
		string[] names = { "Wand_3", "FreeMove_2", "Broom_10", "Wizard_4" };
		Type[] counters = { typeof(UpdateNumberWand), typeof(UpdateNumberFreeMove), typeof(UpdateNumberBroom), typeof(UpdateNumberWizard) };
		for (int i = 0; i < 4; i++) {
			GameObject booster = Obj(bottom, names[i], typeof(Image), typeof(Button));
			// booster is declared inside the loop body, so each listener captures its own button.
			// A variable shared across iterations would make all four pass the last one.
			booster.GetComponent<Button>().onClick.AddListener(() => ui.OnClick_Booster(booster));
			Obj(booster.transform, "mask", typeof(Image));
			GameObject number = Obj(booster.transform, "Number", typeof(Image));
			Txt(number.transform, "Text", "0");
			((NumberBoosterUI)booster.AddComponent(counters[i])).label = number;
			ui.boosters[i] = booster;
			ui.numberBoosterObjects[i] = number;
		}
		ui.boosterSprites = new Sprite[] { Art("wand"), Art("freemove"), Art("broom") };

		GameObject notify = Obj(root.transform, "NotifyBooster", typeof(Image), typeof(Animation), typeof(NotifyUI));
		// One NotifyUI is stored both on the HUD and in a local used for wiring its children.
		NotifyUI notifyUI = ui.notifyBooster = notify.GetComponent<NotifyUI>();
		notifyUI.tittleObject = Txt(notify.transform, "Tittle").gameObject;
		notifyUI.textObject = Txt(notify.transform, "Text").gameObject;
		notifyUI.icons = Obj(notify.transform, "Icons");
		Obj(notifyUI.icons.transform, "target", typeof(Image));
		Btn(notify.transform, "Cancel", ui.CancelBooster);
		Off(notify);

		Settings(root.transform, top);
		return ui;
	}

	/// <summary>
	/// An enemy's counter: its text inside a group that Tick hides when the last one is gone, and a
	/// done mark beside the group that Tick shows then.
	/// </summary>
	static void EnemyCounter(Transform parent, string name, Type script)
	{
		GameObject group = Obj(parent, name, typeof(Image));
		GameObject done = Off(Obj(parent, name + "Done", typeof(Image)));
		Component counter = Txt(group.transform, "Count", "", script).gameObject.GetComponent(script);
		// GetField finds only a public field named "ticker". For a counter type without one it
		// returns null, and SetValue then throws.
		script.GetField("ticker").SetValue(counter, done);
	}

	/// <summary>
	/// The HUD's settings button and the panel it slides in: sound and music (UIServer's
	/// AssistantSetting), retry, home; tapping beside the panel (LargeBtn) closes it.
	/// </summary>
	static void Settings(Transform root, Transform top)
	{
		GameObject panel = Obj(root, "SettingGamePlay", typeof(Image), typeof(Animation), typeof(SettingGamePlay));
		SettingGamePlay setting = panel.GetComponent<SettingGamePlay>();
		Btn(panel.transform, "Sound", () => AssistantSetting.main.OnClick_Sound());
		Btn(panel.transform, "Music", () => AssistantSetting.main.OnClick_Music());
		Localized(Btn(panel.transform, "Retry", () => UIServer.main.RetryOnGame_OnClick()), "retry");
		Btn(panel.transform, "Home", () => AssistantSetting.main.OnClick_Home());
		// LargeBtn sits under the GamePlay root, not inside the panel, and starts off. The
		// settings script keeps it as largeBtn.
		setting.largeBtn = Off(Btn(root, "LargeBtn", setting.SetActiveBtn));
		Off(panel);
		// The Setting button goes in the top layout and calls the panel's own SetActive_OnClick.
		Localized(Btn(top, "Setting", setting.SetActive_OnClick), "settings");
	}
}
