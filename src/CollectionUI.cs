using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The collection target's counters: one copy of counterPrefab (named after its item type) per type
/// the level collects, showing how many are left; "UpdateChips" sets a type's count.
/// </summary>
public class CollectionUI : MonoBehaviour {

	public GameObject counterPrefab;
	Dictionary<ItemType, Text> counters = new Dictionary<ItemType, Text>();

	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateChips");
	}

	void Start () {
		foreach (KeyValuePair<ItemType, int> item in FieldAssistant.main.levelInfo.GetListItemType()) {
			GameObject counter = Instantiate(counterPrefab, transform.position, Quaternion.identity, transform);
			counter.name = item.Key.ToString();
			counter.SetActive(true);
			counters.Add(item.Key, counter.GetComponent<Text>());
			counters[item.Key].text = item.Value.ToString();
		}
	}

	/// <summary>
	/// Keys "0" and "1" hold the item type and its remaining count.
	/// </summary>
	void UpdateChips (Notification receivedData) {
		ItemType type = (ItemType)receivedData.data["0"];
		if (counters.ContainsKey(type)) counters[type].text = receivedData.data["1"].ToString();
	}
}
