// Stand-in for CC_Interface (the publisher's billing, video-ad, remote-config, analytics, push, achievement and more-games services), written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class CC_Interface : MonoBehaviour
{
	public static CC_Interface Current;

	const int RemoteLoseTimesToWatchVideo = 1;

	public bool cheatIAP;
	public string moreGamesUrl = "https://play.google.com/store/apps/developer?id=Publisher";

	// Remote config: fixed values that let every feature show (the service cannot be reached).
	public bool SaleState = false;
	public float propo_sale = 20f;               // percent added to pack amounts during a sale
	public int LuckyWheel_CoinAmount = 100;
	public int LevelToBeginJuniorPack = 5;
	public int LevelToBeginSeniorPack = 10;
	public int LevelToBeginMasterPack = 15;
	public int AppearPackTimes = 2;
	public int LoseTimesToWatchVideo = RemoteLoseTimesToWatchVideo;
	public int DefaultUser_WatchVidWhenLose_Limit = 2;
	public int DefaultUser_WatchVidWhenLose_Limit_Move = 5;
	public int DefaultUser_WatchVidWhenLose_Limit_Time = 15;
	public int FreeUser_WatchVidWhenLose_Limit = 3;
	public int FreeUser_WatchVidWhenLose_Limit_Move = 5;
	public int FreeUser_WatchVidWhenLose_Limit_Time = 15;
	public int PaidUser_WatchVidWhenLose_Limit = 5;
	public int PaidUser_WatchVidWhenLose_Limit_Move = 5;
	public int PaidUser_WatchVidWhenLose_Limit_Time = 20;
	public int timeToWatchFree = 1440;           // minutes
	public int timeToWatchSpin = 480;
	public int freeuser_timeToWatchFree = 720;
	public int freeuser_timeToWatchSpin = 240;
	public int paiduser_timeToWatchFree = 360;
	public int paiduser_timeToWatchSpin = 120;

	[NonSerialized] public readonly List<int> purchaseRequests = new List<int>();

	void Awake()
	{
		if (Current != null && Current != this)
		{
			Destroy(gameObject);
			return;
		}
		Current = this;
		DontDestroyOnLoad(gameObject);
	}

	// Billing: the request is recorded and answered unpaid; nothing in the game is granted.
	public void PurchaseItem(int id)
	{
		purchaseRequests.Add(id);
		Answer("PurchaseItem " + id + " unpaid");
	}

	public void RestorePurchase()
	{
		Answer("RestorePurchase none");
	}

	// Plays the rewarded video through the ads service and records its outcome. The only caller
	// (ShowRewardvideos) takes no answer: the ad buttons show their own video (UnityAdsButton).
	public void ShowVideoAd(int id)
	{
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = r => Record("ShowVideoAd " + id + " " + r) });
	}

	// The remote values are fixed, so an update brings back the same ones.
	public void HandleRemoteUpdate()
	{
		LoseTimesToWatchVideo = RemoteLoseTimesToWatchVideo;
	}

	public void SpendVirtualCurrency(string itemId) { Record("SpendVirtualCurrency " + itemId); }

	public void unlock_achievement(string id) { Record("unlock_achievement " + id); }

	public void InitializeNotification() { Record("InitializeNotification"); }

	// The more-games icon and its timer are drawn by the service: nothing here.
	public void RandomIconMoregame() { }

	public void StopInvokeMoreGame() { }

	public void clickMoreGame()
	{
		Application.OpenURL(moreGamesUrl);
	}

	// What the game asked of the services goes to the log, e.g. "CC_Interface: PurchaseItem 3 unpaid".
	static void Record(string request) => Debug.Log("CC_Interface: " + request);

	// The store's answers are also printed, as its dialog would show them.
	static void Answer(string request) => Host.Report("CC_Interface: " + request);
}
