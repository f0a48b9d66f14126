using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void MainSceneLoadsTheEnglishTable()
	{
		TestGame.Start();
		Host.Run(0.2f);
		Assert.True(LocalizationManager.instance.GetIsReady());
		Assert.Equal("Play", LocalizationManager.instance.GetLocalizedValue("play"));
		Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("no such id"));
	}

	[Fact]
	public void JapaneseSystemLanguageReadsTheJapaneseColumn()
	{
		TestGame.Start(SystemLanguage.Japanese);
		Host.Run(0.2f);
		Assert.Equal("プレイ", LocalizationManager.instance.GetLocalizedValue("play"));
	}
}
