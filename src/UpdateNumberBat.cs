/*
 * Listens for updateBat, tells the scene's LevelInfoUI to disable add object 2, then updates the
 * shown count through the base updateNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateNumberBat : NumberBoosterUI {

    public override void Awake()
    {
        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateBat");
    }

    public void updateBat(Notification receivedData)
    {
        int itemId = 2;
        FindObjectOfType<LevelInfoUI>().DisableAddObject(itemId);
        updateNumber(receivedData);
    }


}
