/*
 * Refreshes the wand count through the base updateNumber whenever an updateWand notification
 * arrives, after the base Awake setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateNumberWand : NumberBoosterUI {

    public override void Awake()
    {
        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateWand");
    }

    public void updateWand(Notification receivedData)
    {
        updateNumber(receivedData);
    }
}
