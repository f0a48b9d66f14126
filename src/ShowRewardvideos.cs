/*
 * Forwards a video-ad id to CC_Interface.Current.ShowVideoAd.
 */
using UnityEngine;

public class ShowRewardvideos : MonoBehaviour
{
    public void ShowVideos(int id)
    {
        CC_Interface.Current.ShowVideoAd(id);
    }
}
