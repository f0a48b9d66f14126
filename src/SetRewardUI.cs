/*
 * SetReward prefixes the amount with a plus, so "50" shows as "+50".
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRewardUI : MonoBehaviour {
	public Text textCoin;
	public void SetReward(string str)
	{
		textCoin.text = "+" + str;
	}
}
