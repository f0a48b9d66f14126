using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// Starts the player in that scene over a copy of the program's Resources and StreamingAssets,
	/// so the levels the editor saves stay out of the build output; returns that dataPath.
	/// </summary>
	static string Start(string scene)
	{
		string data = TestGame.Assets();
		Commands.Start(Path.Combine(data, "persistent"), scene, data);
		return data;
	}

	static void Run(params string[] lines)
	{
		foreach (string line in lines) Commands.Execute(line);
	}

	[Fact]
	public void LoadedLevelEditedAndSavedPlaysInTheGameScene()
	{
		string data = Start("MapEditor");
		Run("gui Load All", "wait 1", "gui Level:", "type 1", "gui Load", "type 14");
		Run("gui Ice Target", "field Move", "type 25", "gui Ice", "tap 0 0", "tap 4 8", "gui Ice");
		// Block must stay chosen from one OnGUI pass to the next (not flip to Through): both cells are blocked.
		Run("gui Block", "tap 0 8", "tap 1 8", "gui Normal", "gui Enemy", "tap 4 4", "gui Save");
		TestGame.NoExceptions();

		Commands.Start(Path.Combine(data, "persistent"), "Main", data);
		TestGame.PlayLevel(14);
		LevelProfile level = DataAssistant.main.levelProfile;
		Assert.Equal((FieldTarget.Ice, GameMode.Move, 25), (level.target, level.gameMode, SessionAssistant.main.movesCount));
		// The file's first row is the board's top row: cells 0,8 and 1,8 are indexes 0 and 1, 4,8 is 4, 0,0 is 72.
		Assert.Equal(new[] { 1, 1 }, level.slot.Take(2));
		Assert.Equal(new[] { 4, 72 }, Enumerable.Range(0, 81).Where(i => level.Ices[i] > 0));
		Assert.Null(FieldAssistant.main.GetSlot(0, 8));
		Assert.Null(FieldAssistant.main.GetSlot(1, 8));
		Assert.IsType<Spider>(FieldAssistant.main.GetSlot(4, 4).GetChip().GetComponent<Pet>());
	}

	/// <summary>
	/// Issue 19, slip 1: world 2's level 106 loaded and saved unchanged keeps its collection goal; its
	/// info (no blasts, narrow limit and egg turn 0) replaces what the editor held before the load.
	/// </summary>
	[Fact]
	public void ACollectionLevelLoadedAndSavedUnchangedKeepsItsGoal()
	{
		string data = Start("MapEditor");
		string info = Path.Combine(data, "Resources", "Level", "L_2", "106.txt");
		string shipped = File.ReadAllText(info);
		Run("field Narrow Limit:", "type 3", "field Turn out Egg:", "type 2", "gui Blast", "tap 4 4", "gui Blast");
		Run("gui World:", "type 2", "gui Load All", "wait 1", "gui Level:", "type 106", "gui Load", "gui Save");
		Assert.Contains("\"target\":5", File.ReadAllText(Path.Combine(data, "Resources", "Map", "M_2", "106.txt")));
		Assert.Equal(shipped, File.ReadAllText(info));
		TestGame.NoExceptions();
	}

	/// <summary>
	/// Load before Load All and an emptied level field leave the editor working; a level loaded over
	/// another shows and saves only its own board and goal, and Reset leaves the loaded levels as read.
	/// </summary>
	[Fact]
	public void LoadingALevelReplacesTheBoardAndGoalTheEditorHeld()
	{
		string data = Start("MapEditor");
		Run("gui Load", "gui Level:", "type");
		Assert.Contains("button Save", GUILayout.lastPass);
		Run("type 4", "gui Load All", "wait 1", "gui Load", "gui Level:", "type 3", "gui Load", "gui Save");
		string level3 = Path.Combine(data, "Resources", "Map", "M_1", "3.txt");
		Assert.Contains("\"target\":3", File.ReadAllText(level3));
		Assert.DoesNotContain("cell 2,8", EditorScene.Show());
		string saved = File.ReadAllText(level3);
		Run("gui Reset ", "gui Load", "gui Save");
		Assert.Contains("cell 0,4: normal Block(0)", EditorScene.Show());
		Assert.Equal(saved, File.ReadAllText(level3));
		TestGame.NoExceptions();
	}

	[Fact]
	public void BoardEditorPutsAFireBombThatExplodesAndAnEnemy()
	{
		GameScene.boardEditor = true;
		try {
			TestGame.Start();
			TestGame.PlayLevel(1);
			Run("gui Edit Booster", "gui Fire Ball", "tap 4 4");
			Assert.Equal("FireBomb", FieldAssistant.main.GetSlot(4, 4).GetChip().chipType);
			Run("gui Magic Broom", "tap 4 4", "wait 2");
			Assert.True(SessionAssistant.main.score >= 200);
			Run("gui Edit Enemy", "gui Frog", "tap 2 2");
			Assert.IsType<Frog>(FieldAssistant.main.GetSlot(2, 2).GetChip().GetComponent<Pet>());
			TestGame.NoExceptions();
		} finally {
			GameScene.boardEditor = false;
		}
	}

	/// <summary>Holds the pointer down over these board cells in turn, a frame each, and lets go on the last.</summary>
	static void Stroke(params (int x, int y)[] cells)
	{
		foreach ((int x, int y) in cells) {
			Host.SetMouse(Camera.main.WorldToScreenPoint(FieldAssistant.main.GetSlot(x, y).transform.position), true);
			Host.Frame();
		}
		Host.SetMouse(Camera.main.WorldToScreenPoint(FieldAssistant.main.GetSlot(cells[^1].x, cells[^1].y).transform.position), false);
		Host.Frame();
	}

	/// <summary>
	/// The wand clears its eight tiles when the drag passes back over one of them and when a tap comes
	/// while it clears; the bombs and enemies leave a cell without a chip (a block) as it is.
	/// </summary>
	[Fact]
	public void BoardEditorWandClearsEightTilesAndToolsPassOverABlock()
	{
		GameScene.boardEditor = true;
		try {
			TestGame.Start();
			TestGame.PlayLevel(3);
			Run("gui Edit Booster", "gui Magic Wand");
			Chip[] top = Enumerable.Range(0, 8).Select(x => FieldAssistant.main.GetSlot(x, 8).GetChip()).ToArray();
			Stroke((0, 8), (1, 8), (0, 8), (1, 8), (2, 8), (3, 8), (4, 8), (5, 8), (6, 8), (7, 8));
			Run("wait 1");
			Assert.All(top, c => Assert.False(c));
			Chip[] next = Enumerable.Range(0, 8).Select(x => FieldAssistant.main.GetSlot(x, 7).GetChip()).ToArray();
			Run("drag 0 7 7 7", "wait 0.2", "tap 4 4", "wait 1");
			Assert.All(next, c => Assert.False(c));
			Run("gui Fire Ball", "tap 0 4", "gui Crystal Ball", "tap 0 4", "gui Magic Book", "tap 0 4", "gui Edit Enemy", "tap 0 4");
			Assert.True(FieldAssistant.main.GetSlot(0, 4).GetBlock());
			TestGame.NoExceptions();
		} finally {
			GameScene.boardEditor = false;
		}
	}

	/// <summary>
	/// With levels 1 and 2 won the map opens level 3 and no further; the cheat's 5 levels (issue 16:
	/// the count of completed levels follows them) show their high score and open level 6.
	/// </summary>
	[Fact]
	public void HiddenCheatOpensLevelsThenAddsCoins()
	{
		string data = TestGame.Start();
		TestGame.Restart(data, () => PlayerPrefs.SetString("GameLevel", TestGame.Progress(2, 3)));
		TestGame.Menu();
		Run("level 2");
		Assert.Equal("Highscore: 300", TestGame.Text("LevelPopup/Score"));
		Run("click LevelPopup/Close");
		Assert.Equal("level 4 is locked\n", Commands.Execute("level 4"));
		Assert.False(TestGame.Shown("LevelPopup"));
		int coins = FieldData.main.coin;
		// Each BtnCheat counts 5 and each BtnCode -2: a count ending in 8 shows the level field, in 9 gives coins.
		Run("click Btn_Setting", "click BtnCheat", "click BtnCheat", "click BtnCode", "click HackLevel", "type 5", "click Active", "wait 0.5", "click Setting/Close");
		Assert.Contains("\"lv\":5", PlayerPrefs.GetString("GameLevel"));
		Run("level 5");
		Assert.Equal("Highscore: 3000", TestGame.Text("LevelPopup/Score"));
		Run("click LevelPopup/Close", "level 6");
		Assert.Equal(("Level 6", "Target: 200"), (TestGame.Text("LevelPopup/Title"), TestGame.Text("LevelPopup/Score")));
		Run("click LevelPopup/Close", "click Btn_Setting", "click BtnCheat", "click BtnCode", "click BtnCode");
		Assert.Equal(coins + 10000, FieldData.main.coin);
	}
}
