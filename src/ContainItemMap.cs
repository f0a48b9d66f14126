/*
 * Builds a name-to-prefab lookup once in Awake, exposes itself through the static main, and spawns
 * copies of those prefabs by name, optionally placing, rotating and renaming them. Keys are the
 * prefabs' GameObject names, so callers must pass the exact prefab name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContainItemMap : MonoBehaviour
{
    /// <summary>
    /// Keyed by prefab name; Dictionary.Add in Awake throws if two listed prefabs share a name.
    /// </summary>
    Dictionary<string, GameObject> content = new Dictionary<string, GameObject>();
    public static ContainItemMap main;
    public GameObject bookBombPref;
    public GameObject[] items;
    public GameObject crystalBombPref;
    public GameObject fireBombPref;
    public GameObject chipSimplePref; 
    public GameObject enemyPref;

    Transform front;
    Transform quarantine;
    /// <summary>
    /// Scratch holder for the latest spawned instance, overwritten by each positioned GetItem call.
    /// </summary>
    GameObject zObj;

    public ContainItemMap() { }
    void Awake() {
        main = this;
        content.Clear();
        foreach (var prefab in items)
            content.Add(prefab.name, prefab);

        content.Add(chipSimplePref.name, chipSimplePref);
        content.Add(bookBombPref.name, bookBombPref);
        content.Add(crystalBombPref.name, crystalBombPref);
        content.Add(fireBombPref.name, fireBombPref);
        content.Add(enemyPref.name, enemyPref);
    }

    void Start () {
	}
	
    void Update() {	
    }

    public T GetItem<T>(string key) where T : Component {
        // An unknown key throws KeyNotFoundException; a prefab without a T component yields null,
        // though the instance is still created.
        return Instantiate(content[key]).GetComponent<T>();
    }

    public GameObject GetItem(string key) {
        return Instantiate(content[key]);
    }

    public T GetItem<T>(string key, Vector3 position) where T : Component {
        zObj = GetItem(key);
        zObj.transform.position = position;
        return zObj.GetComponent<T>();
    }

    public GameObject GetItem(string key, Vector3 position) {
        zObj = GetItem(key);
        zObj.transform.position = position;
        return zObj;
    }

    public GameObject GetItem(string key, Vector3 position, Quaternion rotation) {
        zObj = GetItem(key, position);
        zObj.transform.rotation = rotation;
        zObj.name = key;
        return zObj;
    }
}
