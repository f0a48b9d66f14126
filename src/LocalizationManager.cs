/*
 * Keeps one persistent instance that loads a JSON table from StreamingAssets into an ID-to-text
 * map for the system language, Japanese or else English, and serves lookups with a fallback
 * message. isReady is raised after loading so other code can wait for it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    private Dictionary<string, string> localizedText;
    private bool isReady = false;
    private string missingTextString = "Localized text not found";
    bool flag_lang;

    void Awake()
    {
        // Singleton pattern
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        LoadLocalizedText("csvjson.json");
    }

    public void LoadLocalizedText(string fileName)
    {
        // The language is chosen once per load; every other system language uses the en column.
        flag_lang = Application.systemLanguage == SystemLanguage.Japanese;
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);

        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            for (int i = 0; i < loadedData.items.Length; i++)
            {
                // Dictionary.Add throws on a repeated ID.
                if(flag_lang == true)
                    localizedText.Add(loadedData.items[i].ID, loadedData.items[i].japan);
                else
                    localizedText.Add(loadedData.items[i].ID, loadedData.items[i].en);
            }

            Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
        }
        else
        {
            Debug.LogError("Cannot find file!");
        }

        // Set even when the file is missing, leaving an empty map so every lookup returns
        // missingTextString.
        isReady = true;
    }

    public string GetLocalizedValue(string key)
    {
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
