/*
 * Drives the Facebook login for a Unity game and reacts to its outcome: `setInit` initializes the
 * SDK if needed, then logs in or goes straight to `afterlogin`, which loads the avatar, scores and
 * invitable friends and connects to GameSparks. Login results are signalled through PlayerPrefs
 * keys ("FBlogout", "failedFB", "flagFB") and the `ibegin`/`ifailed` fields. Coroutines poll these
 * every 0.1 seconds to decide whether to share or pay the login reward. Coin rewards for login,
 * sharing and liking are posted as "SetMoney" notifications, and each is guarded by its own
 * PlayerPrefs flag so it is paid once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FB_Controller : MonoBehaviour
{
	public Sprite DefaultAvt;
	public static FB_Controller main = null;
	public static Sprite saveAvatar;
	public GameObject invitePanel;
	public GameObject publishPanel;
	public GameObject facebookBtn;
	public static bool isGSPLoggedIn;

	/// <summary>
	/// Invitable friend ids are appended here by `IdFriendsCallback`, and it never clears these
	/// lists, so a repeated fetch adds the same ids again.
	/// </summary>
	public List<string> listIdFriends = new List<string> ();
	public List<string> listIdchoose = new List<string> ();
	/// <summary>
	/// Static, so the count of fetched friends is shared across instances; `Sentquestest` sends
	/// nothing while it is zero.
	/// </summary>
	public static int CountInvite;

	string permissions;
	bool isShare;
	bool isShareNormal;
	int numReconect;

	private void Awake ()
	{
		// The static handle points at whichever instance woke last.
		main = this;
	}

	void Start ()
	{
		if (saveAvatar == null) {
			saveAvatar = DefaultAvt;
		}
		if (facebookBtn) {
			// A stored "flagFB" of 1 means an earlier login granted user_friends, so the button is
			// hidden and, in the "Main" scene, login is re-run without user input.
			if (PlayerPrefs.GetInt ("flagFB", 0) == 1) {
				facebookBtn.SetActive (false);
			}
		}
		if (PlayerPrefs.GetInt ("flagFB", 0) == 1) {
			if (SceneManager.GetActiveScene ().name == "Main") {
				main.setInit ();
			}
		}

		if (SceneManager.GetActiveScene ().name == "Game") {
			PlayerPrefs.SetInt ("begin", 1);
		}
	}

	void LoadAvatar ()
	{
		setInit ();
	}
	//Functions start here.

	//Call this function when you want to go online.
	public void setInit ()
	{
		if (!FB.IsInitialized) {
			Debug.Log ("Init");
			//Call FB Init function.
			FB.Init (initCallback, OnHideUnity);
		} else {
			//If already intialized, then go for the Login Function.
			if (!FB.IsLoggedIn) {
				Facebooklogin ();

			} else {
				afterlogin ();
			}
		}
	}

	//Callback functions here.

	//Handle the response after initialization.
	void initCallback ()
	{
		if (FB.IsInitialized) {
			//Signal an app activation App Event
			FB.ActivateApp ();
			//Continue with Facebook SDK
			//Check to see if the user has logined already.
			if (!FB.IsLoggedIn) {
				Facebooklogin ();
			} else {
				afterlogin ();
			}
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	//Pause the game when the game close.
	private void OnHideUnity (bool On)
	{
		//The game does not pauses when opened again.
		if (On) {
			Time.timeScale = 1;
		} else {
			//Pause the Game.
			Time.timeScale = 0f;
		}
	}

	//Facebook Login.
	private void Facebooklogin ()
	{
		Debug.Log ("FB is not login");

		FB.LogInWithReadPermissions (new List<string>() { "user_friends" }, LoginCallback);
	}

	//Processes the response we get from the Login Attempt.
	void LoginCallback (ILoginResult result)
	{
		//If there is not error next chack for LogIn.
		if (result.Error == null) {
			if (FB.IsLoggedIn) {
				Debug.Log ("It's is the halt!");
				afterlogin ();
			} else {
				// A cancelled dialog gives no error and no login: it ends the waiting coroutines as
				// a failure does.
				PlayerPrefs.SetInt ("failedFB", 0);
				ifailed = 0;
			}
		} else {
			Debug.Log ("result: " + result);
			Debug.Log ("It's is the normal");
			PlayerPrefs.SetInt ("failedFB", 0);
			ifailed = 0;
			PlayerPrefs.SetInt ("flagFB", 0);
			PlayerPrefs.SetInt ("rated", 0);
			PlayerPrefs.SetInt ("flagFB0", 0);
		}
	}

	void onShareFacebook ()
	{
		if (FB.IsLoggedIn) {
			// The one-time 20-coin reward below is granted as soon as the dialog is requested,
			// because no share result callback is passed.
			FB.ShareLink (new Uri ("https://play.google.com/store/apps/details?id=" + Application.identifier), "Magic Jewel Legend", "A Great Puzzle Game By Fun Game For Free on Mobile!", new Uri ("http://cdn.example/img/icon_magic.png"));
			if (PlayerPrefs.GetInt ("shared", 0) == 0) {
				Hashtable hash = new Hashtable ();
				hash.Add ("1", 20);
				NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", hash);
				FindObjectOfType<RewardLuckyUI> ().OnGetCoin ();
				FindObjectOfType<FreeCoinUI> ().SetActiveShareBtn (false);
				PlayerPrefs.SetInt ("shared", 1);
			}
		}
	}

	void onShareFacebookNormal ()
	{
		if (FB.IsLoggedIn) {
			FB.ShareLink (new Uri ("https://play.google.com/store/apps/details?id=" + Application.identifier), "Magic Jewel Legend", "A Great Puzzle Game By Fun Game For Free on Mobile!", new Uri ("http://cdn.example/img/icon_magic.png"));

		}
	}

	public void shareGame ()
	{
		if (isShare)
			return;
		if (!Facebook.Unity.FB.IsLoggedIn) {
			isShare = true;
			StartCoroutine (setInitvsShare ());
		} else {
			onShareFacebook ();
		}
	}

	public void ShareGameNormal ()
	{
		if (isShareNormal)
			return;
		if (!Facebook.Unity.FB.IsLoggedIn) {
			isShareNormal = true;
			StartCoroutine (setInitvsShareNormal ());
		} else {
			onShareFacebookNormal ();
		}
	}

	IEnumerator setInitvsShare ()
	{
		setInit ();
		int iBegin = 1;
		int iFailed = 1;
		// Polls every 0.1 seconds until `afterlogin` writes 0 to "FBlogout" or `LoginCallback`
		// writes 0 to "failedFB"; both keys default to 1 when unset.
		while (iBegin == 1 && iFailed == 1) {
			yield return new WaitForSeconds (0.1f);
			iBegin = PlayerPrefs.GetInt ("FBlogout", 1);
			ibegin = 1;
			iFailed = PlayerPrefs.GetInt ("failedFB", 1);
		}
		yield return new WaitForSeconds (0.5f);
		Debug.Log ("iBegin:" + iBegin);
		// Shares only on the login path; `isShare` is then cleared so `shareGame` can start
		// another attempt.
		if (iBegin != 1)
			onShareFacebook ();
		isShare = false;
	}

	IEnumerator setInitvsShareNormal ()
	{
		setInit ();
		int iBegin = 1;
		int iFailed = 1;
		// Same wait as `setInitvsShare`, ending in a share with no reward.
		while (iBegin == 1 && iFailed == 1) {
			yield return new WaitForSeconds (0.1f);
			iBegin = PlayerPrefs.GetInt ("FBlogout", 1);
			ibegin = 1;
			iFailed = PlayerPrefs.GetInt ("failedFB", 1);
		}
		yield return new WaitForSeconds (0.5f);
		Debug.Log ("iBegin:" + iBegin);
		if (iBegin != 1)
			onShareFacebookNormal ();
		isShareNormal = false;
	}

	public void rateGame ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
		PlayerPrefs.SetInt ("rated", 1);
	}

	public void likeGame ()
	{
		Application.OpenURL ("https://www.facebook.com/example-game-page/");
		// The "liked" flag limits the 20-coin reward to the first call; the page is opened every
		// time.
		if (PlayerPrefs.GetInt ("liked", 0) == 0) {
			Hashtable hash = new Hashtable ();
			hash.Add ("1", 20);
			NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", hash);
			FindObjectOfType<RewardLuckyUI> ().OnGetCoin ();
			PlayerPrefs.SetInt ("liked", 1);
		}
	}

	//Actions after login.
	private void afterlogin ()
	{
		Debug.Log ("afterlogin");
		// `permissions` is never reset, so each login appends to the text from earlier logins; the
		// later `Contains` check runs on this joined text.
		foreach (string perm in AccessToken.CurrentAccessToken.Permissions) {
			permissions += " " + perm;
		}
		Debug.LogWarning ("Permission1");
		// These writes release the polling coroutines: `ibegin` 0 marks success for
		// `ILoadAndWaitMoney`, and "FBlogout" 0 lets the share coroutines proceed.
		PlayerPrefs.SetInt ("FBlogout", 0);
		ibegin = 0;
		PlayerPrefs.SetInt ("failedFB", 1);
		ifailed = 1;
		//Load User infomations.
		GetUserInfo ();

		// Without user_friends, "flagFB" stays 0 and "flagFB0" is set to 1, so `Start` will not
		// re-run login automatically.
		if (permissions.Contains ("user_friends")) {
			PlayerPrefs.SetInt ("flagFB", 1);
			if (facebookBtn) {
				facebookBtn.SetActive (false);
			}
			GameSparkslogin ();
			NotificationCenter.DefaultCenter.PostNotification (this, "SetAvatar", null);
			QueryScores ();
			GetFriendsID ();
		} else {
			PlayerPrefs.SetInt ("flagFB", 0);
			PlayerPrefs.SetInt ("flagFB0", 1);
		}

	}

	/// <summary>
	/// Runs the avatar and score part of `afterlogin` only: it writes no PlayerPrefs flags, skips
	/// GameSparks and does not fetch friends.
	/// </summary>
	void loginWithoutSetting ()
	{
		foreach (string perm in AccessToken.CurrentAccessToken.Permissions) {
			permissions += " " + perm;
		}
		//Load User infomations.
		GetUserInfo ();
		if (permissions.Contains ("user_friends")) {
			if (facebookBtn) {
				facebookBtn.SetActive (false);
			}
			NotificationCenter.DefaultCenter.PostNotification (this, "SetAvatar", null);
			QueryScores ();
		}
	}

	public void GetFriendsID ()
	{
		FB.API ("/me/invitable_friends?limit=50", HttpMethod.GET, IdFriendsCallback);  
	}

	void IdFriendsCallback (IGraphResult result)
	{
		Debug.Log ("xxxx");
		Debug.Log (result);
		if (result.Error == null) {
			List<System.Object> Friends = Util.DeserializeScores (result.RawResult);
			FB_Preference.Friends = Friends;
			foreach (System.Object ob in Friends) {
				// Each entry must be a dictionary holding "picture" → "data" and "id"; any other
				// shape makes these casts throw.
				Dictionary<string, System.Object> friend = (Dictionary<string, System.Object>)ob;
				Dictionary<string, System.Object> Picture = (Dictionary<string, System.Object>)friend ["picture"];
				Dictionary<string, System.Object> PictureData = (Dictionary<string, System.Object>)Picture ["data"];
				listIdFriends.Add (friend ["id"].ToString ());
				listIdchoose.Add (friend ["id"].ToString ());
				CountInvite++;
			}
		} else {
			Debug.LogWarning ("Can't get friend");
		}
	}

	public void GetUserInfo ()
	{
		FB.API (Util.GetPictureURL ("me", 64, 64), HttpMethod.GET, FuntionGetProfilePic);
	}

	void FuntionGetProfilePic (IGraphResult result)
	{
		if (result.Error == null) {
			// The sprite covers the whole downloaded texture with a centred pivot; on error
			// `saveAvatar` keeps its previous value, which is `DefaultAvt` if nothing loaded
			// before.
			saveAvatar = Sprite.Create (result.Texture, new Rect (0, 0, result.Texture.width, result.Texture.height), new Vector2 (0.5f, 0.5f));
		}
	}

	public void OnClick_FB ()
	{
		setInit ();
		StartCoroutine (ILoadAndWaitMoney ());

	}

	public void OnClick_BtnFB ()
	{
		// Does nothing while `FieldData.unable` is set.
		if (FieldData.unable)
			return;
		setInit ();
		StartCoroutine (ILoadAndWaitMoney ());
	}

	/// <summary>
	/// -1 means no outcome yet; `afterlogin` sets `ibegin` to 0 and `ifailed` to 1, and a failed or
	/// cancelled login sets `ifailed` to 0.
	/// </summary>
	public int ibegin = -1;
	public int ifailed = -1;

	IEnumerator ILoadAndWaitMoney ()
	{
		int iBegin = -1;
		int iFailed = -1;
		// The wait ends once either field leaves -1. For example, after a successful login
		// `ibegin` is 0, so the 100-coin reward is paid, unless "rewardFB" is already 1.
		while (iBegin == -1 && iFailed == -1) {
			yield return new WaitForSeconds (0.1f);
			iBegin = ibegin;
			iFailed = ifailed;
		}
		if (iBegin == 0) {
			Hashtable hash = new Hashtable ();
			if (PlayerPrefs.GetInt ("rewardFB", 0) == 0) {
				hash.Add ("1", 100);
				NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", hash);
				FindObjectOfType<RewardLuckyUI> ().OnGetCoin ();
				PlayerPrefs.SetInt ("rewardFB", 1);
			}
			if (facebookBtn.activeSelf)
				facebookBtn.SetActive (false);
		} else {
			yield return 0;
		}
	}

	public void SetInActiveBtn ()
	{
		if (facebookBtn) {
			facebookBtn.SetActive (false);
		}
	}


	public void Sentquestest (List<string> listID)
	{
		if (CountInvite > 0) {
			// The request result is ignored.
			FB.AppRequest ("Great game, Join me now!",
				listID, null, null, null, null, "Invite Friends",
				delegate (IAppRequestResult result) {
				});
		}
	}

	public void CancelRate ()
	{
		LevelButtonMap.rateAmount = 0;
		UIServer.main.HideCurrent ();
	}

	public void Logout ()
	{
		// Writing 1 makes the share coroutines treat the next login as still pending until
		// `afterlogin` writes 0 again.
		PlayerPrefs.SetInt ("FBlogout", 1);
		FB.LogOut ();
	}

	public void QueryScores ()
	{
		FB.API (FB.AppId + "/scores", HttpMethod.GET, ScoresCallback);
	}

	void ScoresCallback (IGraphResult result)
	{
		if (result.Error == null) {
			// On error, the previous `FB_Preference.ScoreList` is left as it was.
			FB_Preference.ScoreList = Util.DeserializeScores (result.RawResult);
		}
	}

	public void LoginRead ()
	{
		// With no callback, a login started here writes none of the flags that `afterlogin` sets.
		FB.LogInWithReadPermissions (new List<string>() { "user_friends" }, null); 
	}

	public void HideLoginFB ()
	{
		PlayerPrefs.SetInt ("showagain", 1);
	}

	public void GameSparkslogin ()
	{
		// The counter is never reset, so retries are capped across the object's lifetime. For
		// example, a first session that fails repeatedly sends requests 1 to 5 and stops, because
		// 5 < 5 is false.
		numReconect = numReconect + 1;
		if (Facebook.Unity.FB.IsLoggedIn) {
			new GameSparks.Api.Requests.FacebookConnectRequest ()
				.SetAccessToken (Facebook.Unity.AccessToken.CurrentAccessToken.TokenString)
				.Send ((response) => {
				if (response.HasErrors) {
					Debug.Log ("Something failed with connecting with Facebook");
					if (numReconect < 5)
						GameSparkslogin ();
				} else {
					isGSPLoggedIn = true;
					Debug.Log ("Connecting GameSparks successful " + numReconect.ToString ());
					// After connecting, the current score and the level count are submitted.
					PostScores (FieldLevel.main.getScore (), FieldLevel.main.levels.Count);
				}
			});
		}
	}

	public void PostScores (int score, int level)
	{
		// The two events are sent independently; neither waits for the other, and a failure is
		// only logged.
		new GameSparks.Api.Requests.LogEventRequest ()
			.SetEventKey ("SUBMIT_SCORE")
			.SetEventAttribute ("SCORE", score)
			.Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Failed");
			} else {
				Debug.Log ("Successful");
			}
		});

		new GameSparks.Api.Requests.LogEventRequest ()
			.SetEventKey ("SUBMIT_LEVEL")
			.SetEventAttribute ("LEVEL", level)
			.Send ((response) => {
			if (response.HasErrors) {
				Debug.Log ("Failed");
			} else {
				Debug.Log ("Successful");
			}
		});
	}
}
