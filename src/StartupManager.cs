/*
 * Start runs as a coroutine that checks once per frame until LocalizationManager reports ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartupManager : MonoBehaviour
{
    public StartupManager()
    {
    }

    // Use this for initialization
    IEnumerator Start()
    {
        while (LocalizationManager.instance.GetIsReady() == false)
        {
            yield return null;
        }
    }
}
