using UnityEngine;

public class EnviromentControl : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
        // The integer range gives 0, 1 or 2, so rain starts one time in three.
        int roll = Random.Range(0, 3);
        if (roll == 2)
        {
            print("rain");
            SendMessage("play");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {

	}
}
