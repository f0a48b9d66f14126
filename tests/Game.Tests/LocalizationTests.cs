using UnityEngine;
using Xunit;

public class LocalizationTests
{
	/// <summary>The title's Play label shows the table's text in the system language.</summary>
	[Fact]
	public void MainSceneShowsTheLabelsInTheSystemLanguage()
	{
		TestGame.Start(SystemLanguage.Japanese);
		Host.Run(0.2f);
		Assert.Equal("プレイ", TestGame.Text("Title/Play/Text"));

		TestGame.Start();
		Host.Run(0.2f);
		Assert.Equal("Play", TestGame.Text("Title/Play/Text"));
		Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("no such id"));
	}
}
