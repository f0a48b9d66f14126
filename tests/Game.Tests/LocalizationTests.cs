using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void MainSceneLoadsTheTableInTheSystemLanguage()
	{
		TestGame.Start(SystemLanguage.Japanese);
		Host.Run(0.2f);
		Assert.Equal("プレイ", LocalizationManager.instance.GetLocalizedValue("play"));

		TestGame.Start();
		Host.Run(0.2f);
		Assert.True(LocalizationManager.instance.GetIsReady());
		Assert.Equal("Play", LocalizationManager.instance.GetLocalizedValue("play"));
		Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("no such id"));
	}
}
