/*
 * Refreshes the free-move count through the base updateNumber whenever an updateFreeMove
 * notification arrives, after base Awake setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateNumberFreeMove : NumberBoosterUI {

    public override void Awake()
    {
        base.Awake();
		NotificationCenter.DefaultCenter.AddObserver (this, "updateFreeMove");
    }

	public void updateFreeMove(Notification receivedData)
	{
		updateNumber (receivedData);
	}
}
