/*
 * Its Start is empty, so the component does nothing when added.
 */
using UnityEngine;

public class RemoveAdsConfigUI : MonoBehaviour {

	void Start () {

	}
}
