/*
 * Runs the lucky-wheel panel: it starts a spin on the disc, either free or paid with coins, and
 * turns the landed segment into a reward. Reward maps the segment index to a coin amount or to
 * nothing, posts the amount through the "SetMoney" notification, and after a delay shows the
 * result page or a notice. isPlaying blocks closing from the start of a spin until the coin or
 * nothing result is shown. spinForCoins keeps paid spins out of the free-spin bookkeeping in
 * FreeCoinLuckyUtils.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class LuckyWheel : MonoBehaviour
{
	public DiscScript discScript;
	public GameObject[] items;
	public GameObject play_Btn;
	private bool isPlaying;
	private GameObject highlightObject;
	private bool spinForCoins = false;
	// Use this for initialization

	void OnEnable ()
	{
		PlayAnimationAround ("normal");   
	}

	void Update ()
	{
		// Escape uses the same close path, so it is also ignored mid-spin.
		if (Input.GetKeyDown (KeyCode.Escape))
			Close_OnClick ();
	}



	public void Play_LuckyWheel ()
	{
		isPlaying = true;
		PlayAnimationAround ("run");
		discScript.SpinWheel ();
		FreeCoinLuckyUtils.main.spin = 0;

	}

	public void Play_LuckyWheelByBuyCoin ()
	{
		OnBuyLuckyWheel ();
	}

	void OnBuyLuckyWheel ()
	{
		// Without enough coins, only the coin shop opens and no spin starts; otherwise the price
		// is deducted and saved right after the spin begins.
		if (FieldData.main.coin < CC_Interface.Current.LuckyWheel_CoinAmount) {
			UIServer.main.ShowCoinShopPopup ();    
		} else {
			spinForCoins = true;   
			isPlaying = true;
			PlayAnimationAround ("run"); 
			discScript.SpinWheel ();   
			FieldData.main.coin -= CC_Interface.Current.LuckyWheel_CoinAmount;
			FieldData.main.SaveGameData ();
			UnityEngine.Object.FindObjectOfType<RewardLuckyUI> ().OnLostCoin ();    
		}
	}

	void Play_LuckyDirect ()
	{
		isPlaying = true;
		PlayAnimationAround ("run");
		discScript.SpinWheel ();
		FreeCoinLuckyUtils.main.ActiveFreeLuckyNone ();

	}

	public void Play ()
	{
		Play_LuckyDirect ();
	}



	/// <summary>
	/// Index must be a valid position in items, since it is read before the switch; 0 to 6 pay 100,
	/// 250, 50, 500, 150, 200 and 300 coins, and 7 pays nothing.
	/// </summary>
	public void Reward (int Index)
	{
		highlightObject = items [Index];          
		PlayAnimationAround ("finish");
		int coin = 0;         
		switch (Index) {
		case 0:                      
			coin = 100; 
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
			Enter_Coin (coin);
			break;               
		case 1:                  
			coin = 250;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");                                 
			Enter_Coin (coin);   
			break;
		case 2:
			coin = 50; 
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
			Enter_Coin (coin);  
			break;
		case 3:
			coin = 500;        
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
			Enter_Coin (coin);   
			break;
		case 4:
			coin = 150;        
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
			Enter_Coin (coin); 
			break;
		case 5:
			coin = 200;     
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
			Enter_Coin (coin);    
			break;
		case 6:
			coin = 300;    
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
			Enter_Coin (coin);    
			break;
		case 7:
			highlightObject.GetComponent<Animation> ().Play ("LuckyNothing");
			Enter_Nothing ();   
			break;
		}          

	}

	void Enter_Coin (int coin)
	{
		AudioAssistant.Shot ("win");
		Hashtable hash = new Hashtable ();
		// Key "1" carries the amount that RewardLuckyUI.SetMoney stores for its collect button.
		hash.Add ("1", coin);


		NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", hash);

		StartCoroutine (ShowRewardLucky (coin));   
	}

	void Enter_SpinAgain ()

	{
		StartCoroutine (ShowAddTurn ());       
	}

	void Enter_Nothing ()
	{
		AudioAssistant.Shot ("nothing");
		StartCoroutine (ShowNothing ());         
	}

	public void Close_OnClick ()
	{
		if (isPlaying)
			return;

		discScript.CloseWheel ();       
		PlayAnimationAround ("normal");
		AudioAssistant.main.PlayMusic ();
		isPlaying = false;
		UIServer.main.HideCurrent ();   
	}

	IEnumerator ShowAddTurn ()
	{
		yield return new WaitForSeconds (1f);         
		// Grants one more spin before the notice appears, then resets the play button and item
		// animations.
		FreeCoinLuckyUtils.main.ActiveSpin ();  
		Hashtable hash = new Hashtable ();
		hash ["1"] = "Congratulation";
		hash ["2"] = "You will be rewarded 1 lucky wheel more! \n Good Luck!";
		hash ["3"] = false;
		AudioAssistant.Shot ("addTurn");   
		UIServer.main.ShowNotify (hash);
		Reset ();
	}
	IEnumerator ShowNothing ()
	{       
		Debug.Log ("Spin" + FreeCoinLuckyUtils.main.spin);
			
		// For a free spin, a spin value of 0 turns the free lucky wheel off; any other value is
		// cleared to 0 and the free wheel is made available again.
		if (!spinForCoins) {
			if (FreeCoinLuckyUtils.main.spin == 0)
				FreeCoinLuckyUtils.main.DeActiveLucky ();
			else {
				FreeCoinLuckyUtils.main.spin = 0;
				FreeCoinLuckyUtils.main.ActiveFreeLucky ();
			}
		}
		yield return new WaitForSeconds (1f);
		Reset ();  
		Hashtable hash = new Hashtable ();
		hash ["1"] = "Lucky Wheel";
		hash ["2"] = "You've nothing. Please watch \n video to get more lucky wheel turns";
		hash ["3"] = false;
		// Clearing isPlaying here lets the panel close again once the notice is up.
		isPlaying = false;

		UIServer.main.ShowNotify (hash);
		UnityEngine.Object.FindObjectOfType<LuckyWheelUtils> ().Initialize ();  
		spinForCoins = false;
	}


	IEnumerator ShowRewardLucky (int coin_)
	{
		yield return new WaitForSeconds (2f);          
		Reset ();
		Debug.Log ("Spin" + FreeCoinLuckyUtils.main.spin);

		if (!spinForCoins) {
			if (FreeCoinLuckyUtils.main.spin == 0)
				FreeCoinLuckyUtils.main.DeActiveLucky ();
			else {
				FreeCoinLuckyUtils.main.spin = 0;
				FreeCoinLuckyUtils.main.ActiveFreeLucky ();
			}
		}
		spinForCoins = false;
		UIServer.main.ShowUniquePage ("RewardLucky");           
		UnityEngine.Object.FindObjectOfType<SetRewardUI> ().SetReward (coin_.ToString ());  
		// Coins are not added here; the reward page's collect action credits the amount posted by
		// Enter_Coin.
		isPlaying = false;
		yield return new WaitForSeconds (2f);
		AudioAssistant.Shot ("coinPickup");                       
	}

	void PlayAnimationAround (string name)
	{
	}

	void Reset ()
	{ 
		// Re-enables the play button and returns every item to its Normal animation.
		play_Btn.GetComponent<Button> ().interactable = true;        
		for (int i = 0; i < items.Length; i++) {
			GameObject item = items [i];
			item.GetComponent<Animation> ().Play ("Normal");                            

		}      
	}

}
