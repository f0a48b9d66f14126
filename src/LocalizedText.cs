using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the localised text of its key on the Text of its object.
/// </summary>
public class LocalizedText : MonoBehaviour
{
    public string key;

    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().text = LocalizationManager.instance.GetLocalizedValue(key);
    }
}
