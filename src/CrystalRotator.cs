using UnityEngine;

public class CrystalRotator : MonoBehaviour
{

    private float signX = 1f;
    private float signY = 1f;
    private float speed = 10f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Turn rate is sign times speed in degrees per second; deltaTime keeps it frame-rate
        // independent.
        transform.Rotate(new Vector3(signX * speed * Time.deltaTime, signY * speed * Time.deltaTime, 0f));
    }
}
