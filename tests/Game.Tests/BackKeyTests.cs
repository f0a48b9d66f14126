/*
 * Drives the game only through console commands: "key escape" stands for the back key, and clicks
 * go to named buttons. Each test starts a fresh game and reads the open page from
 * UIServer.main.currentPage, where an empty string means no page or popup is open. On the title
 * the key opens QuitPopup and closes it again; on menus, help pages, the shop and a level popup it
 * closes them; in a level it opens WarningPopup and closes it on a second press.
 */
using UnityEngine;
using Xunit;

public class BackKeyTests
{
	static string Page => UIServer.main.currentPage;

	static void Escape() => Commands.Execute("key escape");

	[Fact]
	public void BackKeyOnTheTitleOffersToQuitAndQuitEndsThePlayer()
	{
		TestGame.Start();
		Escape();
		Assert.Equal("QuitPopup", Page);
		Escape();
		Assert.Equal("", Page);
		Escape();
		// The quit popup is opened again, so the Quit button on it can be clicked.
		Commands.Click("Quit");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void BackKeyClosesMenuPagesPopupsAndNoticesAndHelpPagesTurnBothWays()
	{
		TestGame.Start();
		TestGame.Menu();
		Commands.Click("Btn_Setting");
		Commands.Click("Help");
		Commands.Click("Next");
		Assert.Equal("HelpPopup1", Page);
		Commands.Click("Back");
		Commands.Click("Back");
		// Help opens on the page before HelpPopup1, so Next and then two Backs have wrapped round
		// to HelpPopup5.
		Assert.Equal("HelpPopup5", Page);
		// Issue 19, slip 4: the sixth help page closes on the back key too.
		Escape();
		Assert.Equal("", Page);

		Commands.Click("Btn_Shop");
		Assert.Equal("ShopPanel", Page);
		Escape();
		Assert.Equal("", Page);

		// The level popup's notice (ShowNotify) closes on the same key as the popup under it.
		Commands.Execute("level 1");
		Commands.Click("Mode");
		GameObject notice = UIServer.main.notifyPopup.gameObject;
		Assert.True(notice.activeSelf);
		Escape();
		// A second of frames gives the notice time to close before its active state is checked.
		Host.Run(1f);
		Assert.False(notice.activeSelf);
		Assert.Equal("", Page);

		Escape();
		Assert.Equal("QuitPopup", Page);
		TestGame.NoExceptions();
	}

	[Fact]
	public void BackKeyInALevelAsksToLeaveAndAgainReturnsToPlay()
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		Escape();
		Assert.Equal("WarningPopup", Page);
		Escape();
		Assert.Equal("", Page);
		// After the warning closes, input must not be left locked, and the game scene must still
		// be loaded.
		Assert.False(FieldData.unable);
		Assert.Equal("Game", Commands.SceneName());
	}
}
