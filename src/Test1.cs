using UnityEngine;

public class Test1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns 5 degrees per frame, so the spin speed follows the frame rate.
        transform.Rotate(new Vector3(0, 0, -5));
    }
}
