/*
 * Drives a running game through the test host to check in-level boosters, and pre-level boosters
 * once they are placed on the board. Each test starts the game, waits for data to load, grants
 * boosters in FieldData and saves, then enters a level either directly (PlayLevelOwning) or
 * through the map's level 4 popup (PlayFromLevelPopup). Tests click a booster button, act on cells
 * through Commands, and wait in Settle until the board is still and full and the buttons answer
 * again. Saved reads counts back from the stored "GameData" string, so the checks cover what was
 * persisted, not only memory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 9 (in-level boosters, the bat) and job 3's pre-level boosters once on the board.</summary>
public class BoosterTests
{
	/// <summary>
	/// Each id gets two uses, so one use should leave 1, which AssertOneSpent expects; passing an
	/// id twice is expected to give four uses, since the repeated wizard test ends on 0 after four.
	/// </summary>
	static void PlayLevelOwning(params int[] boosters)
	{
		TestGame.Start();
		// Boosters are added only once loading is done, so they go onto the loaded data before it
		// is saved.
		TestGame.RunUntil(() => DataAssistant.main.isLoadDataDone);
		foreach (int id in boosters) FieldData.main.AddBooster(new BoosterObj(id, 2));
		FieldData.main.SaveGameData();
		TestGame.PlayLevel(1);
	}

	/// <summary>From the map: level 4's popup, the pre-level booster toggled on, Play.</summary>
	static void PlayFromLevelPopup(int booster)
	{
		TestGame.Start();
		TestGame.RunUntil(() => DataAssistant.main.isLoadDataDone);
		FieldData.main.AddBooster(new BoosterObj(booster, 1));
		FieldData.main.SaveGameData();
		// Levels 1 to 3 are recorded as completed so that level 4's popup can be opened from the
		// map.
		for (int n = 1; n <= 3; n++) FieldLevel.main.CompleteLevel(new LevelObj(n, 3, 1000));
		TestGame.Menu();
		Commands.Execute("level 4");
		Commands.Click("N_" + booster);
		Commands.Click("LevelPopup/Play");
		// All three must hold before a test looks for the placed booster chip: the Game scene
		// loaded, the session playing and animation allowed.
		TestGame.RunUntil(() => Commands.SceneName() == "Game" && SessionAssistant.main.isPlaying && SessionAssistant.main.CanIAnimate());
	}

	/// <summary>
	/// GetSlot can return null for a cell without a slot, and the chained GetChip call would then
	/// fail.
	/// </summary>
	static Chip At(int x, int y) { return FieldAssistant.main.GetSlot(x, y).GetChip(); }

	static IEnumerable<Chip> Board()
	{
		// Only slots with y below FieldAssistant.height count as the board; an empty cell yields a
		// Unity-null chip, which lets Settle's All(c => c) wait for a refill.
		return FieldAssistant.main.slots.Values.Where(s => s.y < FieldAssistant.height).Select(s => s.GetChip());
	}

	static Slot Find(string chipType)
	{
		// Single throws on zero or several matches, so it also checks that exactly one such chip
		// is on the board; the bool test on GetChip skips empty slots before chipType is read.
		return FieldAssistant.main.slots.Values.Single(s => s.GetChip() && s.GetChip().chipType == chipType);
	}

	/// <summary>The board is still and full again and the booster buttons answer.</summary>
	static void Settle()
	{
		TestGame.RunUntil(() => SessionAssistant.main.CanIAnimate() && !ControlAssistant.main.useBooster && Board().All(c => c)
			&& GamePlayUI.main.boosters.All(b => b.GetComponent<Button>().interactable), 20);
	}

	static int Saved(int id)
	{
		// A booster missing from the saved list counts as 0.
		OnePF.JSON json = new OnePF.JSON { serialized = PlayerPrefs.GetString("GameData") };
		BoosterObj b = BoosterObj.Array(json.ToArray<OnePF.JSON>("boosters")).FirstOrDefault(o => o.id == id);
		return b == null ? 0 : b.number;
	}

	/// <summary>One of two boosters spent and saved, the HUD shows 1, no move taken, nothing thrown.</summary>
	static void AssertOneSpent(string button, int id)
	{
		Assert.Equal(1, Saved(id));
		Transform number = GameObject.Find("BottomLayout/" + button).transform.Find("Number");
		Assert.True(number.gameObject.activeSelf);
		Assert.Equal("1", number.Find("Text").GetComponent<Text>().text);
		// Equal to the level's starting moves means the booster took no move.
		Assert.Equal(DataAssistant.main.levelProfile.moveCount, SessionAssistant.main.movesCount);
		TestGame.NoExceptions();
	}

	[Fact]
	public void WandClearsAChainOfEightAndNothingShorter()
	{
		PlayLevelOwning(ConstantObj.MagicWand);
		// Chips are captured before the drag: a destroyed Unity object then tests false, a
		// surviving one true.
		Chip[] row = Enumerable.Range(0, 8).Select(x => At(x, 0)).ToArray();
		Commands.Click("Wand_3");
		// Cells 0 to 6 are seven, one short of eight, so the row stays and the count is still 2;
		// the drag to 7 below covers all eight.
		Commands.Drag(0, 0, 6, 0);
		Host.Run(2);
		Assert.All(row, c => Assert.True(c));
		Assert.Equal(2, Saved(ConstantObj.MagicWand));

		Commands.Drag(0, 0, 7, 0);
		Settle();
		Assert.All(row, c => Assert.False(c));
		AssertOneSpent("Wand_3", ConstantObj.MagicWand);
	}

	[Fact]
	public void BroomSweepsTheTappedCell()
	{
		PlayLevelOwning(ConstantObj.MagicBroom);
		Chip tapped = At(4, 4);
		Commands.Click("Broom_10");
		Commands.Tap(4, 4);
		Settle();
		Assert.False(tapped);
		AssertOneSpent("Broom_10", ConstantObj.MagicBroom);
	}

	[Fact]
	public void FreeMoveSwapsTwoChipsThatMakeNoLine()
	{
		PlayLevelOwning(ConstantObj.FreeMove);
		// x < 8 keeps a right neighbour; SwapKind returning 0 is taken as a swap that forms no
		// line.
		Slot a = FieldAssistant.main.slots.Values.First(s => s.x < 8 && s.y < FieldAssistant.height && SessionAssistant.main.SwapKind(s, s[Side.Right]) == 0);
		Chip left = a.GetChip(), right = a[Side.Right].GetChip();
		Commands.Click("FreeMove_2");
		Commands.Drag(a.x, a.y, a.x + 1, a.y);
		Settle();
		// The two chips must have traded places and stayed, so the swap was kept without a match.
		Assert.Same(right, At(a.x, a.y));
		Assert.Same(left, At(a.x + 1, a.y));
		AssertOneSpent("FreeMove_2", ConstantObj.FreeMove);
	}

	[Fact]
	public void WizardClearsEveryColour()
	{
		PlayLevelOwning(ConstantObj.MagicWizard);
		// Every chip present before the wizard must be destroyed; new chips refilling the board
		// are not in this list.
		List<Chip> before = Board().ToList();
		Commands.Click("Wizard_4");
		Settle();
		Assert.All(before, c => Assert.False(c));
		AssertOneSpent("Wizard_4", ConstantObj.MagicWizard);
	}

	/// <summary>
	/// Each use gives the board its own 3 s to settle. Past the first (whose cascades outlast them),
	/// no use calls the board still while chips fall.
	/// </summary>
	[Fact]
	public void WizardUsedAgainWaitsForTheBoardEachTime()
	{
		PlayLevelOwning(ConstantObj.MagicWizard, ConstantObj.MagicWizard);
		// Four uses from the two grants of two each.
		for (int use = 1; use <= 4; use++) {
			Commands.Click("Wizard_4");
			bool stillWhileFalling = false;
			TestGame.RunUntil(() => {
				// Marks any moment during the wait when gravity reads 0 while some chip still
				// moves.
				stillWhileFalling |= SessionAssistant.main.gravity == 0 && Board().Any(c => c && c.move);
				return !GamePlayUI.main.unableWizard;
			}, 20);
			// Use 1 is exempt, as the summary above explains.
			Assert.True(use == 1 || !stillWhileFalling, "use " + use);
			Settle();
		}
		Assert.Equal(0, Saved(ConstantObj.MagicWizard));
		TestGame.NoExceptions();
	}

	[Fact]
	public void UnownedBoosterOpensItsShopAndClosingItGivesTheBoardBack()
	{
		// Nothing is owned, so the broom click opens its shop instead of arming the broom.
		PlayLevelOwning();
		Commands.Click("Broom_10");
		Assert.True(GameObject.Find("MagicBroomPopup"));
		Assert.False(BoosterSupport.main.m_MagicBroom);
		Commands.Click("MagicBroomPopup/Close");
		Assert.False(ControlAssistant.main.useBooster);
		Assert.True(GameObject.Find("BottomLayout/Broom_10").GetComponent<Button>().interactable);
	}

	[Fact]
	public void TutorialLevelTeachingTheBroomStepsOnAndIsDone()
	{
		TestGame.Start();
		TestGame.RunUntil(() => DataAssistant.main.isLoadDataDone);
		// A level file that asks for a booster tutorial: tap the broom, then sweep cell 40 (x 4, y 4).
		LevelProfile level = DataAssistant.main.LevelProfileMaps.First(l => l.level == 1);
		level.isTutorial = true;
		level.strTutorial = "b10|Tap the broom;40|Sweep this one";
		TestGame.PlayLevel(1);
		Assert.True(Tutorial.main.isActive);
		Chip other = At(3, 3), taught = At(4, 4);

		Commands.Click("Broom_10");
		// A tap off the taught cell must be ignored: the chip at 3,3 survives.
		Commands.Tap(3, 3);
		Host.Run(2);
		Assert.True(other);
		Commands.Tap(4, 4);
		Settle();
		Assert.False(taught);
		Assert.False(Tutorial.main.isActive);
		Assert.DoesNotContain(1, new OnePF.JSON { serialized = PlayerPrefs.GetString("GameData") }.ToArray<int>("tutorials"));
	}

	[Fact]
	public void PreLevelFireAndCrystalPairMixAndClearTheirRow()
	{
		PlayFromLevelPopup(ConstantObj.MagicCombo);
		Slot fire = Find("FireBomb");
		Assert.Equal("CrystalBomb", fire[Side.Right].GetChip().chipType);
		// The row's plain chips are captured before the swap, since the mix should clear them all.
		List<Chip> row = Board().Where(c => c.parentSlot.slot.y == fire.y && c.chipType == "SimpleChip").ToList();
		Commands.Drag(fire.x, fire.y, fire.x + 1, fire.y);
		// Waits until the mix effect object is gone and the board can animate again.
		TestGame.RunUntil(() => !Object.FindObjectOfType<FireCrystalMixEffect>() && SessionAssistant.main.CanIAnimate());
		Assert.All(row, c => Assert.False(c));
		TestGame.NoExceptions();
	}

	[Fact]
	public void TappingThePreLevelBatSendsTheBirdsToClearThreeCells()
	{
		PlayFromLevelPopup(ConstantObj.MagicBat);
		Slot slot = Find("Bat");
		Bat bat = slot.GetChip().GetComponent<Bat>();
		Commands.Tap(slot.x, slot.y);
		Assert.All(bat.childBat, bird => Assert.True(bird.activeSelf));
		// Each bird's route ends at its target cell.
		List<Chip> targets = bat.parent.Select(p => p.transform.Find("5").position)
			.Select(p => FieldAssistant.main.slots.Values.First(s => s.transform.position == p).GetChip()).ToList();
		// The tapped bat chip is destroyed once the birds are done, so !bat ends the wait.
		TestGame.RunUntil(() => !bat && SessionAssistant.main.CanIAnimate());
		Assert.All(targets, c => Assert.False(c));
		TestGame.NoExceptions();
	}
}
