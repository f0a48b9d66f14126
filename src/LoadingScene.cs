/*
 * Loads the scene named in the static CURRENT_SCENE asynchronously, optionally showing a loading
 * UI and a fill bar that a repeating timer advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    public static string CURRENT_SCENE = "Main";
    public static bool isLoading = false;
    public GameObject loading;
    public GameObject uiloading;
    public GameObject default_uiloading;
    Image loadingBar;
    AsyncOperation Async;
	void Awake(){
		isLoading = false;
	}
    public void LoadScene() {
		if (!uiloading.activeSelf) {
			uiloading.SetActive (true);
		}
        LoadLevelAddLoading();
    }
    public void LoadSceneDirect() {
		if (!uiloading.activeSelf) {
			uiloading.SetActive (true);
		}
        AudioAssistant.main.PlayLoadingMusic();
        StartCoroutine(WaitForLoading());
    }
    public void LoadSceneDefault() {
        LoadLevelAddLoading();
    }
    private void LoadLevelAddLoading() {
        if (loading)
            loadingBar = loading.GetComponent<Image>();
        isLoading = true;
        if (default_uiloading)
            default_uiloading.SetActive(true);
        // Run adds 0.1 every 0.1 seconds, so an empty bar fills in about one second; loading must
        // be set, since Run reads loadingBar.
        InvokeRepeating("Run", 0.1f, 0.1f);
        StartCoroutine(WaitForLoading());
    }
    private void Run() {
        if (loadingBar.fillAmount < 1)
            loadingBar.fillAmount += 0.1f;
    }

    IEnumerator WaitForLoading() {
        // The operation is started and not awaited; the coroutine ends after one frame.
        SceneManager.LoadSceneAsync(CURRENT_SCENE);
        yield return null;
    }
}
