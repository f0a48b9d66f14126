/*
 * Downloads a remote XML list at start and keeps the status, name, icon and link of its last
 * pushgame entry. It counts launches in the PlayerPrefs key "countpush". When the stored count is
 * 5, it opens PushGamePopup and loads the icon, provided the push and begin flags and the map flag
 * allow it. download opens the link, sets push to 1, grants 80 money and hides all pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System;


public class JalvarexPush : MonoBehaviour
{
	private string linkPush;
	private string namePush;
	private string linkicon;
	private string IdGame;
	private int status;
	public Image icon;
	public Text Gamename;
	private int countpush;
	// Use this for initialization
	void Start ()
	{
		countpush = PlayerPrefs.GetInt ("countpush", 0);
		StartCoroutine (LoadXML ());
	}

	IEnumerator LoadXML ()
	{
		IdGame = Application.identifier;
		WWW w = new WWW ("http://promo.example/more_game/files/android.xml");
		yield return w;
		if (w.text != "Page not found" && w.text != string.Empty) { //Is the link out right.
			XmlDocument doc = new XmlDocument ();
			// Stops the parser from fetching external DTDs or entities referenced by the
			// downloaded text.
			doc.XmlResolver = null;
			doc.LoadXml (w.text);
			XmlNodeList nodes = doc.SelectNodes ("/moregames/pushgame");
			if (nodes != null) {
				// Each node overwrites the fields, so only the last node's values remain.
				foreach (XmlNode node in nodes) { //Find out  a segment of data hashtag Children
					
					// A node missing any of these children throws, and a non-numeric status makes
					// int.Parse throw.
					status = int.Parse (node ["status"].InnerText);
					namePush = node ["name"].InnerText; 
					linkicon = node ["icon"].InnerText;
					linkPush = node ["link"].InnerText;


				}

				// Entries whose link contains this app's identifier are ignored. With no nodes,
				// status stays 0 and this else branch runs.
				if (status == 1 && !linkPush.Contains (IdGame)) {
					countpush++;
					// Checks the stored count, not the incremented one. If the popup conditions
					// fail, nothing is saved, so the stored count stays 5 and the check repeats on
					// the next launch.
					if (PlayerPrefs.GetInt ("countpush", 0) == 5) {
						if (PlayerPrefs.GetInt ("push") == 0 && PlayerPrefs.GetInt ("begin", 0) == 1) {
							if (!LevelButtonMap.reachMapFlag) {
								FieldData.unable = true;
								UIServer.main.ShowPage ("PushGamePopup");
								countpush = 0;
								PlayerPrefs.SetInt ("countpush", countpush);
								StartCoroutine (initpush ());
							} 
						}
					} else {
						PlayerPrefs.SetInt ("countpush", countpush);
						yield break;
					}
				} else {
					// An inactive or self-linking entry resets the push flag to 0.
					PlayerPrefs.SetInt ("push", 0);
				}
			} else {
				Debug.Log (" something else!");
			} 
		} else {
			Debug.Log ("don't load!");
		}
	}

	IEnumerator initpush ()
	{
		// Runs after the popup is shown and fills its icon and name once the download finishes.
		WWW w = new WWW (linkicon);
		yield return w;
		if (w.texture != null) {
			icon.sprite = Sprite.Create (w.texture, new Rect (0, 0, w.texture.width, w.texture.height), new Vector2 (0.5f, 0.5f));
		}
		Gamename.text = namePush;
	}

	
	// Update is called once per frame
	void Update ()
	{
	}

	public void download ()
	{
		PlayerPrefs.SetInt ("push", 1);
		Application.OpenURL (linkPush);
		Hashtable data = new Hashtable ();
		data.Add ("1", 80);
		NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", data);

		FindObjectOfType<RewardLuckyUI> ().OnGetCoin ();
		UIServer.main.HideAll();
		FieldData.unable = false;
	}
}
