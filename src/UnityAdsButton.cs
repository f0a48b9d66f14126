using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

#if UNITY_PURCHASING || UNITY_ADS

[RequireComponent(typeof(Button))]
public abstract class UnityAdsButton : MonoBehaviour {
    [SerializeField]
    public string zoneId = "video";
    [HideInInspector]
    public string text;

    protected Button m_Button;
    public virtual void Start() {

        m_Button = GetComponent<Button>();
        m_Button.onClick.AddListener(ShowAdPlacement);
    }
    protected void UpdateUnityAds(){
        if (m_Button && string.IsNullOrEmpty(zoneId))
        {
            zoneId = null;
        }
        

    }
    void ShowAdPlacement()
    {
        Advertisement.Show(zoneId, new ShowOptions { resultCallback = r => { if (r == ShowResult.Finished) VideoComplete(); else if (r == ShowResult.Skipped) VideoSkip(); else VideoFailed(); } });
    }

    public abstract void ShowVideoEffect();
    public abstract void ShowVideoSkip();
    public abstract void ShowVideoFailed();

    void VideoComplete() {
        ShowVideoEffect ();
    }
    void VideoSkip () {
        ShowVideoSkip ();
    }
    void VideoFailed () {
        ShowVideoFailed ();
    }
}

#endif
