/*
 * Refreshes the broom count through the base updateNumber whenever an updateBroom notification
 * arrives, after the base Awake setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateNumberBroom : NumberBoosterUI {


    public override void Awake()
    {
        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateBroom");
    }

	public void updateBroom(Notification receivedData)
	{
		updateNumber (receivedData);
	}
}
