/*
 * Holds static friend-id, friend and score lists that all code shares without needing an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class FB_Preference {

	public static List<string> listIdFriends = new List<string> ();
	public static List<object> Friends =new List<object>();
	public static List<object> ScoreList =new List<object>();
	void Start () {
	
	}
	
	void Update () {
	
	}
}
