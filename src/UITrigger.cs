/*
 * On a Trigger notification, if the first child Text reads exactly "0", activates triggerObject
 * when set and deactivates this object; otherwise it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITrigger : MonoBehaviour {

    public GameObject triggerObject;

	void Start () 
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "Trigger");
	}

    public void Trigger()
    {
       
        if (GetComponentInChildren<Text>().text != "0")
            return;

        if (triggerObject)
        {
            triggerObject.SetActive(true);
        }
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
