/*
 * Each enable writes the Hourglass booster count, unless getBooster returns -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfTimeUI : MonoBehaviour {

	
	void OnEnable(){
		
		int number = FieldData.main.getBooster(ConstantObj.Hourglass);
		
		if(number != -1){
			GetComponent<UnityEngine.UI.Text>().text = number.ToString();
		}
		
	}
	
}
