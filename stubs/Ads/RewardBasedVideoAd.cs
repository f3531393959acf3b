// Stands in for GoogleMobileAds.Api's reward video: no ad is ever loaded here; only a test's LoadForTest makes one ready.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded, loading;

        RewardBasedVideoAd() { }

        // Fails at once (no ad network here); a reload asked from the failure handler is ignored.
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (loading || loaded) return;
            loading = true;
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad is available here" });
            loading = false;
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        // For tests: makes one ad ready, so the next Show plays it.
        public void LoadForTest() { loaded = true; }
    }
}
