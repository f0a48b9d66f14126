using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 3: from the title to the map, the level popup and into a level.</summary>
public class SceneTests
{
	/// <summary>
	/// A later run (the game has been played before) of a player with that progress, lives and more
	/// coins saved, from the title to the map. Fewer than 5 lives: the last was lost just now.
	/// </summary>
	static void ToTheMap(string progress, int lives = 5, int coins = 0)
	{
		string data = TestGame.Start();
		FieldData.main.coin += coins;
		FieldData.main.SaveGameData();
		TestGame.Restart(data, () => {
			PlayerPrefs.SetString("GameLevel", progress);
			if (lives < 5) TestGame.SaveLives(lives, 0);
		});
		TestGame.Menu();
	}

	[Fact]
	public void PlayGoesToLevelOneOnAFirstRunAndToTheMapAfter()
	{
		string data = TestGame.Start();
		TestGame.RunUntil(() => DataAssistant.main.isLoadDataDone);
		Commands.Click("Play");
		TestGame.RunUntil(() => Commands.SceneName() == "Game" && SessionAssistant.main && SessionAssistant.main.isPlaying);
		Assert.Equal(1, DataAssistant.main.levelProfile.level);

		TestGame.Restart(data);
		TestGame.RunUntil(() => DataAssistant.main.isLoadDataDone);
		Commands.Click("Play");
		TestGame.RunUntil(() => Commands.SceneName() != "Main");
		Assert.Equal("Menu", Commands.SceneName());
		Assert.True(LevelsMap._instance);
		TestGame.NoExceptions();
	}

	[Fact]
	public void TheMapShowsStarsAndAnotherWorldsLevelsLoad()
	{
		int[] stars = Enumerable.Range(0, 105).Select(i => i % 3 + 1).ToArray();
		ToTheMap(TestGame.Progress(stars));
		Assert.Equal(new[] { 1, 2, 3 }, new[] { 1, 2, 3 }.Select(LevelsMap._instance.StarsOf));
		Assert.Equal(0, LevelsMap._instance.StarsOf(106));

		Commands.Click("Btn_World");
		Commands.Click("WorldSelect/World");
		TestGame.RunUntil(() => DataAssistant.main.world == 2 && LevelsMap._instance && LevelsMap._instance.currentLevel == 106);
		Assert.Equal(105, LevelsMap._instance.completedLevel);
		Commands.Execute("level 106");
		Assert.Equal("Level 106", TestGame.Text("LevelPopup/Title"));
		Assert.Equal("Target: 300", TestGame.Text("LevelPopup/Score"));
		TestGame.NoExceptions();
	}

	/// <summary>
	/// The popup of a finished level shows its stars and high score, that of a new one its target;
	/// an unowned booster opens its shop, and once bought it is chosen and toggles; Play spends it
	/// and the level starts with it on the board.
	/// </summary>
	[Fact]
	public void TheLevelPopupShowsTheLevelAndPlayStartsItWithTheChosenBoosters()
	{
		ToTheMap(TestGame.Progress(2, 3), coins: 1000);
		Commands.Execute("level 1");
		Assert.Equal(("Level 1", "Highscore: 200"), (TestGame.Text("LevelPopup/Title"), TestGame.Text("LevelPopup/Score")));
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => TestGame.Shown("LevelPopup/Star" + i)));
		Commands.Click("LevelPopup/Close");
		Commands.Execute("level 3");
		Assert.Equal(("Level 3", "Target: 200"), (TestGame.Text("LevelPopup/Title"), TestGame.Text("LevelPopup/Score")));
		Assert.False(TestGame.Shown("LevelPopup/Star1"));
		Assert.Contains("Web", GameObject.Find("LevelPopup/Target").GetComponent<Image>().sprite.name);

		int coins = FieldData.main.coin;
		Commands.Click("Add_1");
		Assert.Equal("MagicBookPopup", UIServer.main.currentPage);
		Commands.Click("MagicBookPopup/Buy");
		Assert.True(FieldData.main.coin < coins);
		Assert.True(DataAssistant.main.boosters[ConstantObj.MagicBook]);
		Commands.Click("N_1");
		Assert.False(DataAssistant.main.boosters[ConstantObj.MagicBook]);
		Commands.Click("N_1");
		int books = FieldData.main.getBooster(ConstantObj.MagicBook);

		Commands.Click("LevelPopup/Play");
		TestGame.RunUntil(() => Commands.SceneName() == "Game" && SessionAssistant.main && SessionAssistant.main.isPlaying);
		Assert.Equal(3, DataAssistant.main.levelProfile.level);
		Assert.Equal(books - 1, FieldData.main.getBooster(ConstantObj.MagicBook));
		Assert.Contains(FieldAssistant.main.slots.Values, s => s.GetChip() && s.GetChip().chipType == "BookBomb");
		TestGame.NoExceptions();
	}

	[Fact]
	public void WithNoLivesPlayOpensMoreLives()
	{
		ToTheMap(TestGame.Progress(1), lives: 0);
		Commands.Execute("level 2");
		Commands.Click("LevelPopup/Play");
		Assert.Equal("MoreLives", UIServer.main.currentPage);
		Host.Run(1f);
		Assert.Equal("Menu", Commands.SceneName());
		TestGame.NoExceptions();
	}
}
