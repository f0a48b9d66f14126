/*
 * Sets this camera's field of view once at startup from its aspect ratio.
 */
using UnityEngine;

public class SubCamera : MonoBehaviour
{

    float defaultFOV = 60.0f;

    // Use this for initialization
    void Start()
    {
        GetComponent<Camera>().fieldOfView = calcVertivalFOV(defaultFOV, getAspectRatio());
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    float calcVertivalFOV(float hFOVInDeg, float aspectRatio)
    {
        Debug.Log (aspectRatio);
        // Aspects of 5:8 (0.625) or wider keep 60 degrees; only narrower screens are recalculated.
        if (aspectRatio >= (5.0f/8.0f)) {

            return 60.0f;
        }
        // Example with aspect 0.5: tan(30°)=0.577, /0.5=1.155, atan=49.1°, doubled 98.2°, times
        // 66/90 gives about 72.0°.
        float fFOV = hFOVInDeg * Mathf.Deg2Rad;
        float vFOV = 2.0f * Mathf.Atan(Mathf.Tan(fFOV / 2.0f) / aspectRatio);
        float res = vFOV * Mathf.Rad2Deg;
        return res*66.0f/90.0f;
    }

    float getAspectRatio()
    {
        return GetComponent<Camera>().aspect;
    }
}
