/*
 * Keeps a name-to-prefab table and returns new instances of those prefabs. Awake fills the table
 * from every prefab array and from bookBombPref. The GetItem overloads look up the key,
 * instantiate the prefab and, depending on the overload, set its position and rotation or return
 * one of its components.
 */
using UnityEngine;
using System.Collections.Generic;

//*
//* ContainAssistant is a singleton class that handles all initialize gameobjects in the game. 
//* ** Attach to the GameManager. **
//*

public class ContainAssistant : MonoBehaviour {
	//*
	//*  Global variables
	//*
	public static ContainAssistant main;
	/// <summary>
	/// Keys are prefab names. Dictionary.Add throws on a repeated key, so names must be unique
	/// across all the arrays together.
	/// </summary>
	Dictionary<string, GameObject> content=new Dictionary<string, GameObject>();
	//*
	//*  Initialize variables
	//*
	public GameObject bookBombPref;
	public GameObject[] items;
	public GameObject[] effects;
	public GameObject[] crystalBombPref;
	public GameObject[] fireBombPref;
	public GameObject[] chipSimplePref;
	public GameObject[] mixEffectPref;
	public GameObject[] enemyPref;
	public GameObject[] EffectPref;
	//*
	//*  Local variables
	//*
	Transform front;
	Transform quarantine;
	//*
	//*  Temporary variables
	//*
	GameObject zObj;

	/// <summary>
	/// The table is cleared before it is filled, so main always points to the newest instance and
	/// its own prefabs.
	/// </summary>
	void Awake () {
		main=this;
		content.Clear();
		foreach(GameObject g in items) {
			content.Add(g.name, g);
		}
		foreach(GameObject g in effects) {
			content.Add(g.name, g);
		}
		foreach (GameObject g in crystalBombPref) {
			content.Add(g.name, g);
		}
		foreach (GameObject g in fireBombPref) {
			content.Add(g.name, g);
		}
		foreach (GameObject g in chipSimplePref) {
			content.Add(g.name, g);
		}
		foreach (GameObject g in mixEffectPref) {
			content.Add(g.name, g);
		}
		foreach (GameObject g in enemyPref) {
			content.Add(g.name, g);
		}
		foreach (GameObject g in EffectPref) {
			content.Add(g.name, g);
		}
		content.Add(bookBombPref.name, bookBombPref);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Forces a full garbage collection once every 3000 frames.
        if (Time.frameCount % 3000 == 0)
        {
            System.GC.Collect();
        }
	}
	
	public T GetItem<T>(string key) where T : Component {
		// An unknown key throws KeyNotFoundException from the dictionary indexer.
		return Instantiate(content[key]).GetComponent<T>();
	}

	public GameObject GetItem(string key) {
		return Instantiate(content[key]);
	}

	public T GetItem<T>(string key, Vector3 position) where T : Component {
		// zObj is a shared scratch field, so each call overwrites it.
		zObj=GetItem(key);
		zObj.transform.position=position;
		return zObj.GetComponent<T>();
	}

	public GameObject GetItem(string key, Vector3 position) {
		zObj=GetItem(key);
		zObj.transform.position=position;
		return zObj;
	}
	
	public GameObject GetItem(string key, Vector3 position, Quaternion rotation) {
		zObj=GetItem(key, position);
		zObj.transform.rotation=rotation;
		// Renaming to the key drops the "(Clone)" suffix that Instantiate adds.
		zObj.name=key;
		return zObj;
	}
}
