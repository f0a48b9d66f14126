/*
 * Requires a Button on the same object and, once awake, routes that button's clicks to OnClick.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BerryStorePurchaser : MonoBehaviour
{
	public string id;

	
	private Button button;


	
	void Awake()
	{
		button = GetComponent<Button>();
		button.onClick.AddListener(() => OnClick());
	}
	
	void OnClick()
	{
	}
	
	public static void Succeed(string sku)
	{
	}
}
