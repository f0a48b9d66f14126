using UnityEngine;

[System.Serializable]
public class MouseFollow : MonoBehaviour
{
    /// <summary>
    /// With the largest float as default, the Lerp factor clamps to 1 and the object jumps straight
    /// to the pointer; while time stands still the factor is 0 and the object stays.
    /// </summary>
    public float speed = float.MaxValue;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        Vector3 mousePosition = Input.mousePosition;

        // Place the point at the camera's distance from the scene plane
        mousePosition.z = -Camera.main.transform.localPosition.z;

        transform.position = Vector3.Lerp(transform.position, Camera.main.ScreenToWorldPoint(mousePosition), Time.deltaTime * speed);
    }
}
