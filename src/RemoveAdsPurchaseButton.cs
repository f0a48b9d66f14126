/*
 * Hides its parent when PlayerPrefs "blockRemoveAds" is "yes". Otherwise it takes the integer
 * after the first underscore in the object's name as the product id and sends clicks to
 * CC_Interface.Current.PurchaseItem.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable
public class RemoveAdsPurchaseButton : MonoBehaviour
{
    [HideInInspector]
    public int id;
    private bool wait;
    protected Button m_Button;

    // Use this for initialization
    public void Start()
    {
		// A missing key defaults to "no", so the button is shown.
		if (PlayerPrefs.GetString ("blockRemoveAds", "no") == "yes") {
			transform.parent.gameObject.SetActive (false);
		} else {
	        m_Button = GetComponent<Button>();
	        string str = gameObject.name;
	        string[] substr = str.Split('_');	
	        // A name such as "RemoveAds_8" gives id 8; a name without an underscore throws.
	        id = int.Parse(substr[1]);
	        if (m_Button)
	        {
	            m_Button.onClick.AddListener(() => ShowPurchaseProgress());
	        }
		}
    }

    public void SetInActive()
    {
        transform.parent.gameObject.SetActive(false);
    }

    void ShowPurchaseProgress()
    {
        CC_Interface.Current.PurchaseItem(id);
    }
}
