/*
 * Adds boosters to the player's stock in FieldData and shows the matching reward UI: one sprite
 * for a single booster, or a panel for a set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class RewardUI : MonoBehaviour
{
	public RewardC object_reward; 
	public ShowPurchase showPurchase;
	/// <summary>
	/// Notification name posted for each booster id; ids not listed are still added but post
	/// nothing.
	/// </summary>
	private Dictionary<int,string> messages = new Dictionary<int, string> {
		{ConstantObj.MagicBook,"updateBook"},
		{ConstantObj.MagicCombo,"updateCombo"},
		{ConstantObj.MagicBat,"updateBat"},
		{ConstantObj.MagicWand,"updateWand"},
		{ConstantObj.MagicBroom,"updateBroom"},
		{ConstantObj.FreeMove,"updateFreeMove"},
		{ConstantObj.MagicWizard,"updateWizard"}
	};
    public void RewardBooster(BoosterObj booster){
    	FieldData.main.AddBooster(booster);
        ShowUIReward(booster.id,booster.number);    		
    }

    public void RewardBoosters(BoosterObj[] boosters,int type_reward){         
        for (int i = 0; i < boosters.Length; i++) {             
             FieldData.main.AddBooster (boosters[i]);  
            Hashtable hash_ = new Hashtable ();
            // Reads the total after adding, so key "1" holds the full count, not the amount just
            // won.
            int number = FieldData.main.boosters.Find (b => b.id == boosters[i].id).number;
            hash_.Add ("1", number);
            if (messages.ContainsKey(boosters[i].id)) {
                NotificationCenter.DefaultCenter.PostNotification (new Notification (this, messages[boosters[i].id], hash_));
            }
        }   
            // The panel is shown once, after every booster has been added.
            ShowUIRewardMultiBooster(boosters,type_reward);    
    }

	private void ShowUIRewardMultiBooster(BoosterObj[] boosters,int type_reward){
		object_reward.SetActive(boosters,type_reward);
	}

	private void ShowUIReward(int index, int number) {
		showPurchase.SetActive (true);
		showPurchase.SetSprite (index.ToString(), number);		
	} 
}
