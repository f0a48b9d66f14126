/*
 * Fills leaderboard rows from friend data. GetListFriends walks FB_Preference.Friends, casting
 * each entry to nested dictionaries under the "picture" and "data" keys. LoadInfo is a coroutine
 * that downloads an avatar and writes avatar, name, rank and level into one row object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LeaderboardFB : MonoBehaviour {

	public GameObject prefFriends;
	public Transform parent;
	public GameObject loading;

	void GetListFriends(){
		foreach (var item in FB_Preference.Friends) {
			Dictionary<string, object> dict = (Dictionary<string, object>)item;
			// A friend entry without these keys or shapes throws KeyNotFoundException or
			// InvalidCastException.
			Dictionary<string, object> picture = (Dictionary<string, object>)(dict["picture"]);
			Dictionary<string, object> data = (Dictionary<string, object>)(picture["data"]);
		}
	}

	IEnumerator LoadInfo(string url, GameObject go, string name, int order, int level) {
		WWW www = new WWW (url);
		yield return www;
		Texture2D texture = www.texture;
		// The sprite covers the whole downloaded texture and is pivoted at its centre.
		Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));

		go.transform.Find ("Avatar").GetComponent<Image> ().sprite = sprite;
		go.transform.Find ("Name").GetComponent<Text> ().text = name;
		// Rank is shown as "N. ", e.g. 3 becomes "3. "; the child named "score" gets the level
		// number.
		go.transform.Find ("Order").GetComponent<Text> ().text = order.ToString () + ". ";
		go.transform.Find ("score").GetComponent<Text> ().text = level.ToString ();
	}

}
