using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4 to 7: levels played with drag on seeded boards of the shipped levels.</summary>
public class BoardTests
{
	static Slot S(int x, int y) => FieldAssistant.main.GetSlot(x, y);
	static Chip At(int x, int y) => S(x, y).GetChip();
	static SessionAssistant Session => SessionAssistant.main;
	static Slot[] Board => FieldAssistant.main.slots.Values.Where(s => s.y < 9).ToArray();

	/// <summary>Runs until the swap and all it set off are over and the player may move again.</summary>
	static void Settle() => TestGame.RunUntil(() => !AnimationAssistant.main.swaping && !Session.wait && Session.CanIAnimate());

	static Chip Put(int x, int y, Func<Vector3, Chip> spawn)
	{
		Chip old = At(x, y);
		if (old) {
			old.ParentRemove();
			UnityEngine.Object.Destroy(old.gameObject);
		}
		return spawn(S(x, y).transform.position);
	}

	/// <summary>
	/// Repaints the plain chips in colours 0-4 so that no two alike touch in a row or column, then
	/// puts chips of one colour (5 unless given) at the cells listed as "x y x y ...".
	/// </summary>
	static void Paint(string cells = "", int colour = 5)
	{
		foreach (Slot s in Board.Where(s => s.GetChip() && s.GetChip().chipType == "SimpleChip")) {
			int x = s.x, y = s.y;
			Put(x, y, p => FieldAssistant.main.GetNewSimpleChip(x, y, p, (x + 2 * y) % 5));
		}
		int[] c = cells.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		for (int i = 0; i < c.Length; i += 2) {
			int x = c[i], y = c[i + 1];
			Put(x, y, p => FieldAssistant.main.GetNewSimpleChip(x, y, p, colour));
		}
		Host.Frame();
		Settle();
	}

	/// <summary>A horizontal swap of two colour chips that makes (or makes no) line of three.</summary>
	static (int x, int y) FindSwap(bool line)
	{
		int[,] g = new int[9, 9];
		foreach (Slot s in Board) g[s.x, s.y] = s.GetChip() && s.GetChip().chipType == "SimpleChip" ? s.GetChip().id : -1;
		for (int y = 0; y < 9; y++)
			for (int x = 0; x < 8; x++) {
				if (g[x, y] < 0 || g[x + 1, y] < 0 || g[x, y] == g[x + 1, y]) continue;
				(g[x, y], g[x + 1, y]) = (g[x + 1, y], g[x, y]);
				bool made = Run(g, x, y) || Run(g, x + 1, y);
				(g[x, y], g[x + 1, y]) = (g[x + 1, y], g[x, y]);
				if (made == line) return (x, y);
			}
		throw new InvalidOperationException("no such swap");
	}

	static bool Run(int[,] g, int x, int y)
	{
		int c = g[x, y], h = 1, v = 1;
		for (int i = x - 1; i >= 0 && g[i, y] == c; i--) h++;
		for (int i = x + 1; i < 9 && g[i, y] == c; i++) h++;
		for (int i = y - 1; i >= 0 && g[x, i] == c; i--) v++;
		for (int i = y + 1; i < 9 && g[x, i] == c; i++) v++;
		return h >= 3 || v >= 3;
	}

	[Fact]
	public void ASwapThatMakesALineClearsScoresAndRefills_OneThatMakesNoneGoesBackForFree()
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		var (x, y) = FindSwap(false);
		Chip a = At(x, y), b = At(x + 1, y);
		Commands.Execute($"drag {x} {y} {x + 1} {y}");
		Settle();
		Assert.Same(a, At(x, y));
		Assert.Same(b, At(x + 1, y));
		Assert.Equal(20, Session.movesCount);

		Chip[] before = Board.Select(s => s.GetChip()).ToArray();
		(x, y) = FindSwap(true);
		Commands.Execute($"drag {x} {y} {x + 1} {y}");
		Settle();
		Assert.Equal(19, Session.movesCount);
		Assert.True(before.Count(c => !c) >= 3);
		Assert.True(Session.score >= 3 * ScoreConstant.ChipScore);
		Assert.All(Board, s => Assert.True(s.GetChip()));
		TestGame.NoExceptions();
	}

	[Theory]
	[InlineData("2 4 3 4 5 4", "FireBomb")]
	[InlineData("2 4 3 4 4 5 4 6", "CrystalBomb")]
	[InlineData("2 4 3 4 5 4 6 4", "BookBomb")]
	public void EachShapeMakesItsBombWhichClearsItsCells(string shape, string bomb)
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		Paint(shape + " 4 3");
		Commands.Execute("drag 4 3 4 4");
		Settle();
		Assert.Equal(bomb, At(4, 4).chipType);

		// Set off: the fire and crystal bombs (colour 5) in a line, the book swapped with a colour.
		Paint(bomb == "BookBomb" ? "" : "2 4 3 5");
		int colour = At(4, 5).id;
		Func<Slot, bool> area = bomb == "FireBomb" ? s => (s.x == 4) != (s.y == 4) && Math.Abs(s.x - 4) + Math.Abs(s.y - 4) <= 3
			: bomb == "CrystalBomb" ? s => Math.Abs(s.x - 4) <= 1 && Math.Abs(s.y - 4) <= 1 && (s.x, s.y) != (4, 4)
			: s => s.GetChip().id == colour;
		Chip[] hit = Board.Where(area).Select(s => s.GetChip()).ToArray();
		Commands.Execute(bomb == "BookBomb" ? "drag 4 4 4 5" : "drag 3 5 3 4");
		Settle();
		Assert.All(hit, c => Assert.False(c));
		TestGame.NoExceptions();
	}

	[Fact]
	public void TwoSwappedSpecialsMix()
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		Chip fire = Put(4, 4, p => FieldAssistant.main.GetNewFireBomb(4, 4, p, 0));
		Chip crystal = Put(4, 5, p => FieldAssistant.main.GetNewCrystalBomb(4, 5, p, 1));
		Paint();
		// The effect takes the crystal's cell and clears its row, column and diagonals.
		Chip[] rays = Board.Where(s => s.x != 4 && (s.y == 5 || Math.Abs(s.x - 4) == Math.Abs(s.y - 5)) || s.x == 4 && s.y > 5).Select(s => s.GetChip()).ToArray();
		Commands.Execute("drag 4 4 4 5");
		TestGame.RunUntil(() => UnityEngine.Object.FindObjectOfType<FireCrystalMixEffect>());
		Settle();
		Assert.False(fire);
		Assert.False(crystal);
		Assert.All(rays, c => Assert.False(c));
		Assert.True(Session.score >= 1900);
		TestGame.NoExceptions();
	}

	/// <summary>A book swapped with a red fire or crystal bomb sets off every red, also while a red at the top is being cleared as the effect starts.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ABookMixedWithABombClearsItsColourWhileOneOfItVanishes(bool crystal)
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		Put(4, 4, p => crystal ? FieldAssistant.main.GetNewCrystalBomb(4, 4, p, 0) : FieldAssistant.main.GetNewFireBomb(4, 4, p, 0));
		Put(4, 5, p => FieldAssistant.main.GetNewBookBomb(4, 5, p));
		Paint();
		Chip[] reds = Board.Select(s => s.GetChip()).Where(c => c.id == 0 && c.chipType == "SimpleChip").ToArray();
		Commands.Execute("drag 4 4 4 5");
		TestGame.RunUntil(() => UnityEngine.Object.FindObjectOfType<BombMixEffect>());
		At(4, 8).DestroyChip();
		Settle();
		Assert.All(reds, c => Assert.False(c));
		Assert.True(Session.score >= ScoreConstant.FireBookMixScore);
		TestGame.NoExceptions();
	}

	static (int, int) Cell(Component c) => (c.GetComponent<Chip>().parentSlot.slot.x, c.GetComponent<Chip>().parentSlot.slot.y);

	/// <summary>A move that makes a line in the top row, away from the cells the tests watch.</summary>
	static void MoveAtTheTop()
	{
		Paint("0 8 1 8 3 8");
		Commands.Execute("drag 3 8 2 8");
		Settle();
	}

	[Fact]
	public void EnemiesActOnceAfterEachMove()
	{
		TestGame.Start();
		TestGame.PlayLevel(8);
		Penguine[] penguins = UnityEngine.Object.FindObjectsOfType<Penguine>();
		Assert.Equal(2, penguins.Length);
		for (int turn = 0; turn < 2; turn++) {
			var before = penguins.Select(Cell).ToArray();
			MoveAtTheTop();
			for (int i = 0; i < penguins.Length; i++) {
				var (x, y) = Cell(penguins[i]);
				Assert.Equal(1, Math.Abs(x - before[i].Item1) + Math.Abs(y - before[i].Item2));
				Assert.Equal(3, FieldAssistant.main.field.enemy[x, y]);
			}
		}
		TestGame.NoExceptions();
	}

	/// <summary>
	/// Issue 13, slip 5: an enemy tests the cell it goes to, not its own. Ghosts cover rows 0-6 (and
	/// 5,8) but for the enemies; the penguin in row 7 has books at its sides: it (acting every move)
	/// goes up, the spider (every third move) nowhere, the narrow (every second) to no ghost.
	/// </summary>
	[Fact]
	public void EnemiesKeepOffGhostAndTakenCells()
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		Chip spider = Put(1, 5, p => FieldAssistant.main.GetNewEnemy(1, 1, 5, p));
		Chip penguin = Put(7, 7, p => FieldAssistant.main.GetNewEnemy(3, 7, 7, p));
		Chip narrow = Put(8, 2, p => FieldAssistant.main.GetNewEnemy(6, 8, 2, p));
		foreach (int x in new[] { 6, 8 }) Put(x, 7, p => FieldAssistant.main.GetNewBookBomb(x, 7, p));
		foreach (Slot s in Board.Where(s => (s.y < 7 || (s.x, s.y) == (5, 8)) && s.GetChip().chipType == "SimpleChip")) {
			Ghost g = FieldAssistant.main.GetNewGhost(s.x, s.y, s.transform.position);
			g.slot = s;
			s.SetGhost(g);
		}
		for (int move = 1; move <= 3; move++) {
			MoveAtTheTop();
			if (move == 1) Assert.Equal((7, 8), Cell(penguin));
			Assert.Equal((1, 5), Cell(spider));
			Assert.True(!narrow || !narrow.parentSlot.slot.GetGhost());
		}
		Assert.True(narrow);
		TestGame.NoExceptions();
	}

	/// <summary>Issue 13, slip 7: hats count for a collection goal like the other colours.</summary>
	[Fact]
	public void HatsCountForACollectionGoal()
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		FieldAssistant.main.levelInfo.hat = 1;
		Paint("2 4 3 4 4 3", (int)ItemType.Hat);
		Commands.Execute("drag 4 3 4 4");
		Settle();
		Assert.Equal(0, FieldAssistant.main.levelInfo.getChip(ItemType.Hat));
		Assert.Equal(0, FieldAssistant.main.levelInfo.hat);
		Assert.True(FieldAssistant.main.levelInfo.CheckCollectAllItems());
		TestGame.NoExceptions();
	}

	/// <summary>World 2's level 106 shows a counter per collected type at the level's numbers; a line of reds lowers Red's.</summary>
	[Fact]
	public void CollectionCountersStartAtTheLevelsNumbersAndFallAsPiecesAreCollected()
	{
		string data = TestGame.Start();
		TestGame.Restart(data, () => PlayerPrefs.SetString("GameLevel", TestGame.Progress(Enumerable.Repeat(1, 105).ToArray())));
		TestGame.PlayLevel(106);
		Host.Run(0.5f);
		string[] counters = { "Red", "Blue", "Fire" };
		Assert.Equal(new[] { "10", "10", "1" }, counters.Select(c => TestGame.Text("Targets/Collection/" + c)));
		Paint("2 4 3 4 4 3", (int)ItemType.Red);
		Commands.Execute("drag 4 3 4 4");
		Settle();
		Host.Run(2);
		int red = FieldAssistant.main.levelInfo.getChip(ItemType.Red);
		Assert.True(red <= 7);
		Assert.Equal(red.ToString(), TestGame.Text("Targets/Collection/Red"));
		TestGame.NoExceptions();
	}

	/// <summary>
	/// Level 8 won in one move (a line of five under both penguins) by a player who has completed
	/// 7 levels, or 9 with level 8 at a lower score (issue 13, slip 11: the count of completed
	/// levels stays). Level 8's reward is collected on the way to the win popup; Next plays level 9.
	/// </summary>
	[Theory]
	[InlineData(7)]
	[InlineData(9)]
	public void MeetingTheGoalWinsSavesStarsAndHighScoreAndTheMapShowsThem(int completed)
	{
		string data = TestGame.Start();
		TestGame.Restart(data, () => PlayerPrefs.SetString("GameLevel", TestGame.Progress(Enumerable.Repeat(1, completed).ToArray())));
		TestGame.PlayLevel(8);
		int wands = FieldData.main.getBooster(ConstantObj.MagicWand);
		Paint("2 4 3 4 5 4 6 4 4 3");
		Commands.Execute("drag 4 3 4 4");
		TestGame.RunUntil(() => GameObject.Find("RewardPopup"));
		// Issue 29, find 18: the game has ended, so Settings opens nothing and leaves input unlocked.
		Commands.Click("TopLayout/Setting");
		Assert.Equal((false, false), (TestGame.Shown("SettingGamePlay"), FieldData.unable));
		Commands.Click("RewardPopup/Get");
		TestGame.RunUntil(() => UIServer.main.currentPage == "WinPopup");
		Assert.Equal(Math.Max(wands, 0) + 1, FieldData.main.getBooster(ConstantObj.MagicWand));
		int score = Session.score;
		Assert.True(score > DataAssistant.main.levelProfile.thirdStarScore);
		LevelObj saved = FieldLevel.main.levels[7];
		Assert.Equal((8, 3, score), (saved.lv, saved.star, saved.highScore));
		Assert.Contains($"{{\"lv\":8,\"star\":3,\"highScore\":{score}}}", PlayerPrefs.GetString("GameLevel"));
		Assert.Equal(Math.Max(completed, 8), FieldLevel.main.level);

		Commands.Click("WinPopup/Next");
		if (completed == 7) {
			// Level 9 is new: the loading scene's map shows level 8's stars and walks on to level 9.
			TestGame.RunUntil(() => Commands.SceneName() == "LoadingScene" && LevelsMap._instance);
			Assert.Equal(3, LevelsMap._instance.StarsOf(8));
		}
		TestGame.RunUntil(() => Commands.SceneName() == "Game" && Session != null && Session.isPlaying);
		Assert.Equal((9, 25), (DataAssistant.main.levelProfile.level, Session.movesCount));
		TestGame.NoExceptions();
	}

	/// <summary>
	/// Issue 29, finds 4 and 65: world 2 ends at level 265 (world 3 starts at 266). Its last two
	/// levels, saved as copies of level 1: level 264 won, for the first time or again on a later
	/// run, Next plays 265, not the world's end or 264 again.
	/// </summary>
	[Theory]
	[InlineData(263)]
	[InlineData(264)]
	public void NextOnAWorldsSecondLastLevelPlaysItsLastLevel(int completed)
	{
		string data = TestGame.Start(), assets = TestGame.Assets();
		string Res(string path) => Path.Combine(assets, "Resources", path);
		foreach (int n in new[] { 264, 265 }) {
			File.WriteAllText(Res($"Map/M_2/{n}.txt"), File.ReadAllText(Res("Map/M_1/1.txt")).Replace("\"levelID\":1,\"level\":1,", $"\"levelID\":{n},\"level\":{n},"));
			File.WriteAllText(Res($"Level/L_2/{n}.txt"), File.ReadAllText(Res("Level/L_2/106.txt")).Replace("\"level\":106", $"\"level\":{n}"));
		}
		TestGame.Restart(data, () => PlayerPrefs.SetString("GameLevel", TestGame.Progress(Enumerable.Repeat(1, completed).ToArray())), assets);
		TestGame.PlayLevel(264);
		TestGame.RunUntil(() => {
			if (UIServer.main.winPopup.activeSelf) return true;
			TestGame.Swap();
			return false;
		}, 300);
		Commands.Click("WinPopup/Next");
		TestGame.RunUntil(() => Commands.SceneName() == "Menu" || Commands.SceneName() == "Game" && Session != null && Session.isPlaying);
		Assert.Equal(("Game", 265), (Commands.SceneName(), DataAssistant.main.levelProfile.level));
		TestGame.NoExceptions();
	}
}
