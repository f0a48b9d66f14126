/*
 * On enable, shows sale-raised prices for the two packs when a sale is active, then posts
 * ClearMaster and ClearSenior notifications whether or not a sale is on.
 */
using UnityEngine;
using UnityEngine.UI;
public class ComboSaleOff : MonoBehaviour
{
	public GameObject senior_object;
	public GameObject master_object;
	void OnEnable(){
		if (CC_Interface.Current.SaleState) {
			int x = (int)CC_Interface.Current.propo_sale;
			// Integer math: with x = 20, 1200*120/100 = 1440, and N0 adds group separators, for
			// example 1,440 in an English culture.
			senior_object.GetComponent<Text>().text = (1200*(100+x)/100).ToString("N0");
			master_object.GetComponent<Text>().text = (2500*(100+x)/100).ToString("N0");
		}
		NotificationCenter.DefaultCenter.PostNotification(this,"ClearMaster", null);
		NotificationCenter.DefaultCenter.PostNotification(this,"ClearSenior", null);
	}
	void Update(){
	}
}
