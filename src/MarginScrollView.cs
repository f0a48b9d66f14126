/*
 * Whenever this object is enabled or disabled, resets its ScrollRect to 0.87 of the vertical
 * range, where 1 is the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarginScrollView : MonoBehaviour {
	private void OnEnable()
	{
		this.Margin();
	}
	
	private void OnDisable()
	{
		this.Margin();
	}
	
	public void Margin()
	{
		GetComponent<ScrollRect>().verticalNormalizedPosition = 0.87f;
	}
}
