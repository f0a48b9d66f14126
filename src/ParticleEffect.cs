/*
 * Puts the particle renderer on the configured sorting layer and order. When killAfterLifetime is
 * set, it destroys the object once the last particles have expired.
 */
using UnityEngine;
using System.Collections;

public class ParticleEffect : MonoBehaviour
{
    private ParticleSystem ps;
    public string sortingLayer = "SlotFront";
    public int sortingOrder = 10;
    public bool killAfterLifetime = true;

    // Use this for initialization
    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        ps.GetComponent< Renderer >().sortingLayerName = sortingLayer;
        ps.GetComponent< Renderer >().sortingOrder = sortingOrder;
        if (killAfterLifetime)
        {
            StartCoroutine("Kill");
        }
    }

    IEnumerator Kill()
    {
        // Duration plus start lifetime also covers a particle emitted at the very end of the run.
        yield return new WaitForSeconds(ps.duration + ps.startLifetime);
        Destroy(gameObject);
    }
}
