/*
 * Starts a rewarded video with type 0; WatchVideoSuccess notifies the main controller, then hides
 * the dialog.
 */
using UnityEngine;

public class WatchVideoDialog : MonoBehaviour
{
    public MainControl _main;

    public void WatchVideo()
    {
        AdsVideoController.typeAds = 0;
        AdsVideoController.ShowRewardedVideo();
    }

    public void CloseDialog()
    {
        gameObject.SetActive(false);
    }

    public void WatchVideoSuccess()
    {
        _main.WatchVideoSuccess();
        CloseDialog();
    }
}
