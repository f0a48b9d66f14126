using UnityEngine;
using UnityEngine.UI;


public class FBButton : MonoBehaviour
{
	public GameObject moneyObject;
	// Use this for initialization
	void Awake ()
	{
		// The flag value 1 hides the coin reward object, and any other value shows it.
		if (PlayerPrefs.GetInt("flagFB",0) == 1)
		{
			moneyObject.SetActive(false);
		}
		else
		{
			moneyObject.SetActive(true);
		}
	} 
	
	public void ConnectAddMoney ()
	{
	}

	public void ConnectNormal()
	{
	}

		void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
