using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The booster list of the shop; opened for one booster it scrolls that booster's entry into view.
/// </summary>
public class BoosterPane : MonoBehaviour
{
	public ScrollRect scrollRect;
	// Booster ids of the entries, top to bottom.
	public int[] ids = { 1, 2, 3, 4, 5, 6, 7, 10, 11 };

	public void CenterToItem(int id)
	{
		int index = Array.IndexOf(ids, id);
		if (index < 0)
		{
			return;
		}
		// 1 is the top of the list and 0 the bottom.
		if (scrollRect)
			scrollRect.verticalNormalizedPosition = ids.Length > 1 ? 1f - (float)index / (ids.Length - 1) : 1f;
	}
}
