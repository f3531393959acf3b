using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Keeps one rewarded video loaded and passes its rewarded and closed events on to listeners.
/// Lives on the ad manager object (tag AdMobManager), which is kept across scenes.
/// </summary>
public class GoogleRewardAdController : MonoBehaviour {
    public static GoogleRewardAdController instance;

    [SerializeField] private string adUnitId = "reward-video";

    public Action<object, EventArgs> actRewarded;
    public Action<object, EventArgs> actClose;

    private RewardBasedVideoAd rewardBasedVideo;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewarded;
        rewardBasedVideo.OnAdClosed += HandleClosed;
        rewardBasedVideo.OnAdFailedToLoad += HandleFailedToLoad;
        RequestRewardBasedVideo();
    }

    void OnDestroy() {
        rewardBasedVideo.OnAdRewarded -= HandleRewarded;
        rewardBasedVideo.OnAdClosed -= HandleClosed;
        rewardBasedVideo.OnAdFailedToLoad -= HandleFailedToLoad;
    }

    private void HandleRewarded(object sender, Reward args) {
        if (actRewarded != null) actRewarded(sender, args);
    }

    // The next video is asked for as soon as one closes.
    private void HandleClosed(object sender, EventArgs args) {
        if (actClose != null) actClose(sender, args);
        RequestRewardBasedVideo();
    }

    private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        Debug.Log("Reward video failed to load: " + args.Message);
    }

    private void RequestRewardBasedVideo() {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    /// <summary>
    /// Shows the video when one is loaded; otherwise asks for another and returns false.
    /// </summary>
    public bool ShowRewardBasedVideo() {
        if (!rewardBasedVideo.IsLoaded()) {
            RequestRewardBasedVideo();
            return false;
        }
        rewardBasedVideo.Show();
        return true;
    }
}
