/*
 * Listens for updateCombo, tells the scene's LevelInfoUI to disable add object 1, then updates the
 * shown count through the base updateNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateNumberCombo : NumberBoosterUI {

    public override void Awake()
    {
        base.Awake();
		NotificationCenter.DefaultCenter.AddObserver (this, "updateCombo");
    }

	public void updateCombo(Notification receivedData)
	{
        int itemId = 1;
        FindObjectOfType<LevelInfoUI>().DisableAddObject(itemId);
		updateNumber (receivedData);
	}
}
