/*
 * Keeps one persistent object that sets up Facebook, Google Play Games, Unity Monetization and
 * AdMob, and offers static calls that show full-screen and rewarded ads. Awake keeps the first
 * instance across scene loads and destroys later copies. Start then initializes the two ad
 * networks and wires up AdMob rewarded-video events. Each show method tries one network, falls
 * back to the other, and then requests the next ad. A finished rewarded ad from either network
 * shows a popup and calls a success method chosen by the static typeAds value, which callers set
 * before showing the ad.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Monetization;

public class AdsVideoController : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to wake. Later instances find it non-null and destroy themselves,
    /// so SDK setup in Awake runs only once.
    /// </summary>
    static AdsVideoController singleton = null;

    private string gameId = "YOUR_UNITY_GAME_ID";

    /// <summary>
    /// These static fields are shared by all callers. interstitial is replaced by each
    /// RequestInterstitial call, and rewardBasedVideo stays null until InitFullAds runs from Start.
    /// </summary>
    public static InterstitialAd interstitial;
    public static AssetBundle _loadingAssetBundle;
    /// <summary>
    /// Chooses what a finished rewarded ad grants: 1 calls
    /// UIGamePlayController.WatchVideoDoubleSuccess, 0 calls WatchVideoDialog.WatchVideoSuccess,
    /// and any other value only shows the popup. Callers set it before calling ShowRewardedVideo.
    /// </summary>
    public static int typeAds;
    public static RewardBasedVideoAd rewardBasedVideo;

    private void Awake()
    {
        if (singleton != null)
        {
            Destroy(gameObject);
        }
        else
        {
            singleton = this;
            // Keeps this object alive across scene loads, so the AdMob event handlers stay
            // attached to a live component.
            DontDestroyOnLoad(gameObject);
            
            // FB.Init completes asynchronously and InitCallback sends the activation event
            // afterwards, so ActivateApp is called directly here only when the SDK is already up.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }

            // Builds a default configuration with no extra options. DebugLogEnabled turns on the
            // plugin's log output, and Activate makes Play Games the platform behind Unity's
            // Social API.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }
    }

    private void OnHideUnity(bool isGameShown) { }
    /// <summary>
    /// Runs when FB.Init finishes. On failure it only logs, so the rest of startup goes on.
    /// </summary>
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void Start()
    {
        // The second argument, false, turns off Unity test mode.
        Monetization.Initialize(gameId, false);

        string appId = "YOUR_ADMOB_APP_ID";
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);

        this.InitFullAds();
    }

    /// <summary>
    /// RewardBasedVideoAd.Instance is one shared object, so the handlers attached here receive
    /// events for every rewarded load and show.
    /// </summary>
    private void InitFullAds()
    {
        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Each call builds a new InterstitialAd and overwrites the static field, so only the latest
    /// request is tracked. The load finishes later, and IsLoaded returns false until it does.
    /// </summary>
    public static void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
    /// <summary>
    /// Needs rewardBasedVideo set by InitFullAds; before Start has run nothing is requested.
    /// </summary>
    public static void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        if (rewardBasedVideo != null)
            rewardBasedVideo.LoadAd(request, adUnitId);
    }

    /// <summary>
    /// Shows the AdMob interstitial if one has loaded, otherwise the Unity "video" placement if it
    /// is ready; if neither is ready, nothing is shown. On the first call interstitial is still
    /// null, so only the Unity path can show.
    /// </summary>
    public static void ShowAdFull()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            if (Monetization.IsReady("video"))
            {
                ShowAdPlacementContent ad = Monetization.GetPlacementContent("video") as ShowAdPlacementContent;

                if (ad != null)
                {
                    ad.Show();
                }
            }
        }

        // Runs whether or not an ad was shown, so a fresh interstitial is loading for the next
        // call.
        RequestInterstitial();
    }
    /// <summary>
    /// Tries the Unity "rewardedVideo" placement first, then a loaded AdMob rewarded video. If
    /// neither can show, an error popup appears, in Vietnamese when the system language is
    /// Vietnamese and in English otherwise.
    /// </summary>
    public static void ShowRewardedVideo()
    {
        if (Monetization.IsReady("rewardedVideo"))
        {
            ShowAdPlacementContent ad = Monetization.GetPlacementContent("rewardedVideo") as ShowAdPlacementContent;

            if (ad != null)
            {
                // AdCallbackhandler grants the reward only when the video was watched to the end.
                ad.Show((result) =>
                {
                    AdCallbackhandler(result);
                });
            }
        }
        else
        {
            // Null here means Start has not yet run InitFullAds.
            if (rewardBasedVideo != null)
            {
                if (rewardBasedVideo.IsLoaded())
                    rewardBasedVideo.Show();
                else
                {
                    if (Application.systemLanguage == SystemLanguage.Vietnamese)
                    {
                        var popup = new MNPopup("Lỗi", "Không thể nhận video. Xin quay lại sau!");
                        popup.AddAction("Ok", () => { });
                        popup.AddDismissListener(() => { });
                        popup.Show();
                    }
                    else
                    {
                        var popup = new MNPopup("Opps", "Faild to load ads! Please try again later!");
                        popup.AddAction("Ok", () => { });
                        popup.AddDismissListener(() => { });
                        popup.Show();
                    }
                }
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    var popup = new MNPopup("Lỗi", "Không thể nhận video. Xin quay lại sau!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
                else
                {
                    var popup = new MNPopup("Opps", "Faild to load ads! Please try again later!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
            }
        }
        // Runs on every call, even after a Unity ad was shown, so an AdMob video is loading for
        // the next fallback.
        RequestRewardBasedVideo();
    }
    /// <summary>
    /// Grants the same reward as a finished Unity ad, but does not check the result value.
    /// </summary>
    public static void AdFinished(ShowResult result)
    {
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            var popup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }
        else
        {
            var popup = new MNPopup("Congratulations", "The Gift has been received successfully!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }

        if (typeAds == 1)
        {
            if (FindObjectOfType<UIGamePlayController>() != null)
                FindObjectOfType<UIGamePlayController>().WatchVideoDoubleSuccess();
        }
        else if (typeAds == 0)
        {
            if (FindObjectOfType<WatchVideoDialog>() != null)
            { 
                FindObjectOfType<WatchVideoDialog>().WatchVideoSuccess();
            }
        }
    }

    /// <summary>
    /// Only logs. ShowRewardedVideo relies on IsLoaded, not on this event, before showing.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    /// <summary>
    /// This is AdMob's reward path. The Reward amount and type are ignored; typeAds alone decides
    /// what is granted.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {


        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            var popup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }
        else
        {
            var popup = new MNPopup("Congratulations", "The Gift has been received successfully!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }

        if (typeAds == 1)
        {
            if (FindObjectOfType<UIGamePlayController>() != null)
                FindObjectOfType<UIGamePlayController>().WatchVideoDoubleSuccess();
        }
        else if (typeAds == 0)
        {
            if (FindObjectOfType<WatchVideoDialog>() != null)
            {
                FindObjectOfType<WatchVideoDialog>().WatchVideoSuccess();
            }
        }
    }

    /// <summary>
    /// Handles results from Unity rewarded placements. Only Finished shows the success popup and
    /// grants the typeAds reward. Skipped only logs and Failed does nothing, so neither of them
    /// grants anything.
    /// </summary>
    public static void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    var popup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
                else
                {
                    var popup = new MNPopup("Congratulations", "The Gift has been received successfully!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }

                // FindObjectOfType returns null when no such active component is in the scene, and
                // then the reward call is skipped.
                if (typeAds == 1)
                {
                    if (FindObjectOfType<UIGamePlayController>() != null)
                        FindObjectOfType<UIGamePlayController>().WatchVideoDoubleSuccess();
                }
                else if (typeAds == 0)
                {
                    if (FindObjectOfType<WatchVideoDialog>() != null)
                    {
                        FindObjectOfType<WatchVideoDialog>().WatchVideoSuccess();
                    }
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
