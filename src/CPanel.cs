using UnityEngine;

/// <summary>
/// A page or popup that UIServer shows and hides by its GameObject name.
/// </summary>
public class CPanel : MonoBehaviour
{
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
