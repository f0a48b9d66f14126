using UnityEngine;

public class Item : MonoBehaviour {

	
    public Item() { }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// OnMouseDown needs a collider on this object, and clicks go to MapEditor.main.
    /// </summary>
    void OnMouseDown() {
        MapEditor.main.OnClick(gameObject);
    }
}
