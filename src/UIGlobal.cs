using UnityEngine;

public class UIGlobal : MonoBehaviour {

    public GameObject MapEditor;

    public static UIGlobal main;
	// Use this for initialization
	void Awake ()
	{
	    // The last UIGlobal to wake becomes the static instance.
	    main = this;
        // In scene 0, the Canvas is hidden while the map editor is active.
        if (DataAssistant.SceneNumber == 0)
        {
            if (MapEditor.activeSelf)
            {
                GameObject.Find("Canvas").SetActive(false);
            }
        }
	}

	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
