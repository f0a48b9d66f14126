using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only stores a key; this component does not look it up itself.
/// </summary>
public class LocalizedText : MonoBehaviour
{
    public string key;

    // Use this for initialization
    void Start()
    {
    }
}
