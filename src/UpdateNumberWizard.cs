/*
 * Refreshes the wizard count through the base updateNumber whenever an updateWizard notification
 * arrives, then logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateNumberWizard : NumberBoosterUI {

    public override void Awake()
    {
        base.Awake();
		NotificationCenter.DefaultCenter.AddObserver (this, "updateWizard");
    }

	public void updateWizard(Notification receivedData)
	{
		updateNumber (receivedData);
		Debug.LogWarning ("updateWizard");
	}
}
