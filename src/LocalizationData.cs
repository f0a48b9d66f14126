/// <summary>
/// JsonUtility shape of localization entries: an ID with English and Japanese text.
/// </summary>
[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string ID;
    public string en;
    public string japan;
}
