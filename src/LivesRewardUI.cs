using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only the empty Unity callbacks are here.
/// </summary>
public class LivesRewardUI : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


}
