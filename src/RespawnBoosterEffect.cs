/*
 * Flies an effect object to a slot and grants a power-up there when it arrives. Move starts a
 * half-second linear iTween whose completion calls CleanUp. CleanUp plays the heart particles,
 * adds the power-up and destroys the object one second later.
 */
using UnityEngine;

public class RespawnBoosterEffect : MonoBehaviour
{

    public GameObject core;
    public GameObject heart;
    private Vector3 targetPosition;
    private Slot targetSlot;
    private Powerup targetPowerup;

    float lobHeight = 4f;
    float lobTime = 0.5f;

    // Use this for initialization
    void Awake()
    {
        // Stopped at creation so the heart plays only on arrival.
        heart.GetComponent<ParticleSystem>().Stop();
    }

    public void Move(Slot slot, Powerup powerup)
    {
        targetPosition = slot.transform.position;
        targetSlot = slot;
        targetPowerup = powerup;
        iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "time", lobTime, "easeType", iTween.EaseType.linear, "onComplete", "CleanUp"));
    }

    void CleanUp()
    {
        Debug.LogWarning("CleanUp");
        heart.GetComponent<ParticleSystem>().Play();
        FieldAssistant.main.AddPowerup(targetSlot.x, targetSlot.y, targetPowerup);
        Destroy(gameObject, 1f);
    }
}
