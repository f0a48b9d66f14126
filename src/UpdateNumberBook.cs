/*
 * Listens for updateBook, tells the scene's LevelInfoUI to disable add object 0, then updates the
 * shown count through updateNumber and logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateNumberBook : NumberBoosterUI {

    public override void Awake()
    {
        base.Awake();
		NotificationCenter.DefaultCenter.AddObserver (this, "updateBook");
    }

	public void updateBook(Notification receivedData)
	{
        int itemId = 0;
        FindObjectOfType<LevelInfoUI>().DisableAddObject(itemId);
		updateNumber (receivedData);
		Debug.LogWarning ("updateBook");
	}
}
