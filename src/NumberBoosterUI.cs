/*
 * updateNumber reads an int under key "1" of a notification's data and shows label with that
 * number when positive, hiding it at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NumberBoosterUI : MonoBehaviour {

	public GameObject label;
	Text labelUI;

	public virtual void Awake(){
		
		labelUI = label.GetComponentInChildren<Text>();
		
	}

	public void updateNumber(Notification receivedData){
		
		
		
		Hashtable hash = receivedData.data;
		

		int number = (int)hash["1"];
		
		if(number > 0){
			
			label.SetActive( true );
			
			labelUI.text = number.ToString();
			
		}
		else{
			
			label.SetActive( false );
			
		}
		
	}

}
