/*
 * Shows the subscription coin amount, which is 300 scaled up by the current sale percentage.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable
public class SubScriptionUtil : MonoBehaviour
{
    public Text coinText;
	
    // Use this for initialization
    void Start()
    {
        // Example: a propo_sale of 50 gives 300 × 1.5 = 450, shown as "+450"; the cast truncates
        // any fraction.
        int amount = (int)(300 * ((100f + CC_Interface.Current.propo_sale) / 100f));
        coinText.text = "+" + amount;
    }
}
