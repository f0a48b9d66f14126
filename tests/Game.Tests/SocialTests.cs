/*
 * Covers social sign-in and invites, the leaderboard, achievement counters and claims, and the
 * more-games and pushed-game popups. It drives the game through clicks and reads the results from
 * UIServer's page tree, from the Host's log and opened URLs, and from saved counters. Swipe
 * repeats TestGame.Swap until a condition holds, so a test can win level 1 or clear webs and
 * spiders without knowing the board. LocalSite runs an HttpListener on a loopback port and points
 * the game at it through GAME_HOSTS, so the pushed game's XML and icon come from the test. It must
 * be disposed to clear the variable and stop the listener.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 19 to 22: Facebook connect and invite, leaderboard, achievements, more games and the pushed game.</summary>
public class SocialTests
{
	/// <summary>
	/// Transform.Find also reaches inactive children, unlike GameObject.Find, so hidden pages can
	/// be checked with activeSelf.
	/// </summary>
	static Transform Page(string path) => UIServer.main.transform.Find(path);
	/// <summary>
	/// This throws if the child or its Text component is missing, which fails the test.
	/// </summary>
	static string Text(Transform t, string path) => t.Find(path).GetComponent<Text>().text;

	/// <summary>Swipes the first pair of chips that makes a line, again and again, until done holds.</summary>
	static void Swipe(Func<bool> done)
	{
		TestGame.RunUntil(() => {
			// The condition is tested before each swap, so no extra swap is made once it holds;
			// the run stops at 300.
			if (done()) return true;
			TestGame.Swap();
			return false;
		}, 300);
	}

	/// <summary>A first run: Play opens level 1, which is played until won.</summary>
	static void WinFirstLevel()
	{
		Commands.Click("Play");
		TestGame.RunUntil(() => Commands.SceneName() == "Game" && SessionAssistant.main && SessionAssistant.main.isPlaying, 20);
		// Winning is detected by the win popup turning active.
		Swipe(() => UIServer.main.winPopup.activeSelf);
	}

	[Fact]
	public void FacebookConnectSignsInPaysOneHundredOnceAndHidesTheButton()
	{
		string data = TestGame.Start();
		int coins = FieldData.main.coin;

		Commands.Click("FB");
		// The payout comes some time after the click, so the test waits up to 5 for the coins to
		// change.
		TestGame.RunUntil(() => FieldData.main.coin != coins, 5);

		Assert.Equal(coins + 100, FieldData.main.coin);
		Assert.Null(GameObject.Find("FB"));
		Assert.Equal(1, PlayerPrefs.GetInt("flagFB"));
		// The next launch signs in by itself: the button stays hidden and nothing more is paid.
		TestGame.Restart(data);
		Host.Run(1);
		Assert.Equal(0, FB_Controller.main.ibegin);
		Assert.Null(GameObject.Find("FB"));
		Assert.Equal(coins + 100, FieldData.main.coin);
	}

	[Fact]
	public void InviteListsTheFriendsWithPicturesAndSendsToTheCheckedOnes()
	{
		TestGame.Start();
		TestGame.Menu();

		// Not signed in yet: Invite signs in, then opens the friends page.
		Commands.Click("Btn_Invite");
		Transform list = Page("Friends/List");
		// The rows appear before their names are filled in, so the wait also needs the last row's
		// name.
		TestGame.RunUntil(() => list.gameObject.activeInHierarchy && list.childCount == 3 && Text(list.GetChild(2), "Name") != "", 5);

		Transform[] rows = Enumerable.Range(0, 3).Select(list.GetChild).ToArray();
		Assert.Equal(new[] { "Alex Rivera", "Jordan Lee", "Morgan Chen" }, rows.Select(r => Text(r, "Name")));
		// Each row's object name is the friend's id, and the avatar texture is named after that
		// id's picture URL.
		Assert.All(rows, r => Assert.Equal("https://graph.facebook.com/" + r.name + "/picture", r.Find("Avatar").GetComponent<Image>().sprite.texture.name));
		Assert.All(rows, r => Assert.True(r.GetComponent<Toggle>().isOn));
		// Clicking row 10003 unchecks it, so the request goes to the other two friends.
		Commands.Click("10003");
		Commands.Click("Send");
		Assert.Contains(Host.log, l => l.StartsWith("FB.AppRequest") && l.Contains("\"to\":[\"10002\",\"10004\"]"));
		// Issue 19, slip 2: Select All off unchecks every friend and Send shows the notice instead; on again, Send asks for all.
		Commands.Click("SelectAll");
		Assert.All(rows, r => Assert.False(r.GetComponent<Toggle>().isOn));
		Commands.Click("Send");
		// With nobody checked, Send logs no new request, so the log still holds a single one.
		Assert.Single(Host.log, l => l.StartsWith("FB.AppRequest"));
		Assert.True(Page("Notify").gameObject.activeSelf);
		Assert.Equal("You don't select any friends!", Text(Page("Notify"), "Text"));
		Commands.Click("Notify/OK");
		Commands.Click("SelectAll");
		Commands.Click("Send");
		// Turned back on, Select All checks all three rows again.
		Assert.Contains(Host.log, l => l.StartsWith("FB.AppRequest") && l.Contains("\"to\":[\"10002\",\"10003\",\"10004\"]"));
	}

	[Fact]
	public void LeaderboardRanksTheScoreAndLevelSubmittedAfterPlay()
	{
		string data = TestGame.Start();
		// The game server already holds two friends' bests.
		File.WriteAllText(Path.Combine(data, "gamesparks-server.json"), "{\"players\":{"
			+ "\"10004\":{\"userId\":\"p4\",\"userName\":\"Morgan Chen\",\"SCORE\":31075,\"LEVEL\":40},"
			+ "\"10002\":{\"userId\":\"p2\",\"userName\":\"Alex Rivera\",\"SCORE\":250,\"LEVEL\":2}}}");
		WinFirstLevel();
		int score = SessionAssistant.main.score;
		Commands.Click("WinPopup/Close");
		TestGame.RunUntil(() => Commands.SceneName() == "Menu" && UIServer.main, 10);

		Commands.Click("Btn_Leaderboard");
		Commands.Click("Connect");
		Transform board = Page("Leaderboard");
		TestGame.RunUntil(() => board.Find("List").childCount == 3 && board.Find("Me").gameObject.activeSelf, 5);

		// The rows are in score order, so the player ranks second between 31,075 and 250. The list
		// groups thousands through Utils.PointToFormat.
		Assert.Equal(new[] { "Morgan Chen 31,075 40 1", "Sam Player " + Utils.PointToFormat(score) + " 1 2", "Alex Rivera 250 2 3" },
			Enumerable.Range(0, 3).Select(i => board.Find("List").GetChild(i)).Select(r => string.Join(" ", Text(r, "Name"), Text(r, "Text"), Text(r, "Level"), Text(r, "Order/Rank"))));
		Transform me = board.Find("Me");
		// Unlike the list, the player's own row shows the raw score.
		Assert.Equal("Sam Player " + score + " 1 2", string.Join(" ", Text(me, "Name"), Text(me, "Text"), Text(me, "Level"), Text(me, "Order")));
		Assert.False(board.Find("Loading").gameObject.activeSelf);
	}

	[Fact]
	public void WinningMovesTheCountersUnlocksWithAToastAndClaimPaysOnce()
	{
		TestGame.Start();
		FieldAchievement.main.acvStar = 44;
		// The star counter is saved so that the win loads it; the win's stars then unlock the
		// stars achievement, as the toast checks.
		FieldAchievement.main.SaveGameAchievement();

		WinFirstLevel();

		FieldAchievement a = FieldAchievement.main;
		Assert.Equal(1, a.acvLevel);
		Assert.Equal(SessionAssistant.main.score, a.acvPoint);
		Assert.Equal(44 + FieldLevel.main.levels[0].star, a.acvStar);
		Assert.True(UIServer.main.achievePopup.activeSelf);
		Assert.Equal("The stars collector 1 ", Text(UIServer.main.achievePopup.transform, "Title"));
		Commands.Click("WinPopup/Close");
		TestGame.RunUntil(() => Commands.SceneName() == "Menu" && UIServer.main, 10);
		Commands.Click("Btn_Achievement");
		Transform stars = Page("Achievement/List/10");
		// Level 1 brings the level counter to "1/".
		Assert.Equal("1/", Text(Page("Achievement/List/1"), "Amount"));
		Assert.True(stars.Find("achieve_btn").gameObject.activeSelf);
		int coins = FieldData.main.coin;
		Commands.Click("10/achieve_btn");
		// The claim pays FieldAchievement.REWARD_45_STAR once; the balance is checked again after
		// the page is reopened.
		Assert.Equal(coins + FieldAchievement.REWARD_45_STAR, FieldData.main.coin);
		// Claimed: the page no longer offers it and marks it achieved (issue 19, slip 3), also when opened again.
		Assert.False(stars.Find("achieve_btn").gameObject.activeSelf);
		Commands.Click("Achievement/Close");
		Commands.Click("Btn_Achievement");
		Assert.False(stars.Find("achieve_btn").gameObject.activeSelf);
		Assert.True(stars.Find("achieved").gameObject.activeSelf);
		Assert.Equal(coins + FieldAchievement.REWARD_45_STAR, FieldData.main.coin);
	}

	[Fact]
	public void SpinAndBookAchievementsUnlockOnTheThirtiethSpinAndHundredthBook()
	{
		TestGame.Start();
		FieldAchievement.main.acvSpin = 29;
		// The spin counter is set one short of 30 and the book counter one short of 100.
		FieldAchievement.main.acvCreatedBook = 99;
		FieldAchievement.main.SaveGameAchievement();
		TestGame.Menu();
		Commands.Click("Btn_Achievement");
		// The page is opened once before the unlocks, so the later reopening tests a page that was
		// already built.
		Commands.Click("Achievement/Close");

		Commands.Click("Btn_Lucky");
		// One free spin takes the spin counter to 30.
		Commands.Click("Spin");
		Assert.Equal(30, FieldAchievement.main.acvSpin);
		Assert.Contains(FieldAchievement.ACV_ID_SPIN, FieldAchievement.main.completes);
		Assert.Equal("God of Spin", Text(UIServer.main.achievePopup.transform, "Title"));
		// Issue 19, slip 3: the page opened again on the same map offers the claim.
		Commands.Click("LuckyWheel/Close");
		Commands.Click("Btn_Achievement");
		Transform spin = Page("Achievement/List/" + FieldAchievement.ACV_ID_SPIN);
		Assert.Equal(("30/", true), (Text(spin, "Amount"), spin.Find("achieve_btn").gameObject.activeSelf));
		// Level 7's board holds a magic book.
		TestGame.PlayLevel(7);
		// Loading level 7 alone counts its book as created.
		Assert.Equal(100, FieldAchievement.main.acvCreatedBook);
		Assert.Contains(FieldAchievement.ACV_ID_BOOK, FieldAchievement.main.completes);
	}

	[Fact]
	public void WebAndSpiderCountersFollowWhatPlayClears()
	{
		TestGame.Start();
		TestGame.PlayLevel(3);
		int webs = FieldAssistant.main.field.getWebNumber();
		Swipe(() => FieldAchievement.main.acvDestroyedWeb > 0);
		// The counter must equal the webs removed from the field, measured from the level's start.
		Assert.Equal(webs - FieldAssistant.main.field.getWebNumber(), FieldAchievement.main.acvDestroyedWeb);

		// The game is started afresh so that the spider count begins on level 6's own board.
		TestGame.Start();
		TestGame.PlayLevel(6);
		int spiders = SessionAssistant.main.spider;
		Swipe(() => FieldAchievement.main.acvDestroyedSpider > 0);
		Assert.Equal(spiders - SessionAssistant.main.spider, FieldAchievement.main.acvDestroyedSpider);
	}

	[Fact]
	public void MoreGamesOpensTheStoreAndThePushedGamePaysEightyOnce()
	{
		const string link = "https://play.google.com/store/apps/details?id=com.example.stargarden";
		string xml = "<moregames><pushgame><status>1</status><name>Star Garden</name><icon>http://promo.example/icons/star.png</icon><link>" + link + "</link></pushgame></moregames>";
		// A PNG's signature and header: 96 x 64.
		byte[] png = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 96, 0, 0, 0, 64 };
		using (new LocalSite("promo.example", ("/more_game/files/android.xml", Encoding.UTF8.GetBytes(xml)), ("/icons/star.png", png))) {
			string data = TestGame.Start();
			// These prefs are set so that the pushed-game popup comes up after Play, as the wait
			// below expects.
			PlayerPrefs.SetInt("countpush", 5);
			PlayerPrefs.SetInt("begin", 1);
			Commands.Click("Play");
			TestGame.RunUntil(() => UIServer.main && Page("PushGamePopup").gameObject.activeSelf && Text(Page("PushGamePopup"), "Name") != "", 10);
			Transform popup = Page("PushGamePopup");

			Assert.Equal("Star Garden", Text(popup, "Name"));
			// The icon's width comes from the served bytes, so the image must have been downloaded
			// from the local site.
			Assert.Equal(96, popup.Find("Icon").GetComponent<Image>().sprite.texture.width);
			int coins = FieldData.main.coin;
			Commands.Click("Download");
			// Download pays 80 and opens the game's link.
			Assert.Equal(coins + 80, FieldData.main.coin);
			Assert.Contains(link, Host.openedUrls);
			Host.Run(1);
			Assert.False(popup.gameObject.activeSelf);
			Commands.Click("Btn_MoreGame");
			// More Games opens the link that CC_Interface holds.
			Assert.Equal(CC_Interface.Current.moreGamesUrl, Host.openedUrls.Last());
			// When the count comes round again, the downloaded game is not pushed again.
			TestGame.Restart(data, () => PlayerPrefs.SetInt("countpush", 5));
			TestGame.Menu();
			Host.Run(1);
			Assert.False(Page("PushGamePopup").gameObject.activeSelf);
			Assert.Equal(coins + 80, FieldData.main.coin);
		}
	}

	/// <summary>Serves files on a free loopback port while the test runs and maps host to it (GAME_HOSTS).</summary>
	sealed class LocalSite : IDisposable
	{
		readonly HttpListener listener = new HttpListener();

		public LocalSite(string host, params (string path, byte[] body)[] files)
		{
			// Binding to port 0 makes the system pick a free port, which is read and then released
			// for the HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// A background loop answers each request until the listener closes.
			Task.Run(() => {
				while (listener.IsListening) {
					try {
						HttpListenerContext c = listener.GetContext();
						// Paths must match AbsolutePath exactly, so a query string is ignored.
						// With no match, FirstOrDefault returns a default tuple whose body is
						// null.
						byte[] body = files.FirstOrDefault(f => f.path == c.Request.Url.AbsolutePath).body;
						// A null body gives a 404 with an empty response.
						c.Response.StatusCode = body == null ? 404 : 200;
						if (body != null) c.Response.OutputStream.Write(body, 0, body.Length);
						c.Response.Close();
					} catch (HttpListenerException) { } catch (ObjectDisposedException) { }
				}
			});
			Environment.SetEnvironmentVariable("GAME_HOSTS", host + "=127.0.0.1:" + port);
		}

		public void Dispose()
		{
			// The mapping is cleared first, so later tests are no longer sent to the closed port.
			Environment.SetEnvironmentVariable("GAME_HOSTS", null);
			listener.Close();
		}
	}
}
