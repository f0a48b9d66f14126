/*
 * Shows the player's stock of each booster and the coin total. Awake maps each child of parent to
 * a booster ID parsed from the child's name, and OnEnable refreshes every label from FieldData.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StorageItem : MonoBehaviour {

    public Transform parent;
    Dictionary<int,GameObject> list = new Dictionary<int, GameObject>();

    public Text text;
    void Awake()
    {
        
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            // Child names must be numeric, fit a short and be distinct, or Parse or Add throws.
            int ID = short.Parse(go.name);
            list.Add(ID, go);
        }
        
    }

    void OnEnable()
    {
        UpdateItemStorages();
    }
	
	public void UpdateItemStorages () 
    {
        foreach(KeyValuePair<int,GameObject> pair in list)
        {
            int ID = pair.Key;
            int storage = FieldData.main.getBooster(ID);
            // A stock of -1 from getBooster is shown as "0".
            if (storage != -1)
                pair.Value.transform.Find("Text").GetComponent<Text>().text = storage.ToString();
            else
                pair.Value.transform.Find("Text").GetComponent<Text>().text = "0";
        }
        text.text = FieldData.main.coin.ToString();

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
