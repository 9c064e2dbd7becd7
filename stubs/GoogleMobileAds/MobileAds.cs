// Stand-in for the mobile ad service (GoogleMobileAds.Api), written from AdsManager's calls.
// No ad fills: every load reports "No fill" on the next frame, so the callers' failure branch runs.
// Only a test's own switch MobileAds.TestFill makes loads succeed and Show play an ad to its end.
using System;
using StubSupport;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Test hook: while true, loads fill and a shown ad opens, rewards and closes.</summary>
        public static bool TestFill = false;

        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdRequest
    {
        public readonly string[] TestDevices;
        public readonly bool? ChildDirected;

        private AdRequest(string[] testDevices, bool? childDirected)
        {
            TestDevices = testDevices;
            ChildDirected = childDirected;
        }

        public class Builder
        {
            private readonly System.Collections.Generic.List<string> devices = new System.Collections.Generic.List<string>();
            private bool? childDirected;

            public Builder AddTestDevice(string deviceId)
            {
                devices.Add(deviceId);
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tag)
            {
                childDirected = tag;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(devices.ToArray(), childDirected);
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>What both ad kinds share: a load that fails with no fill unless TestFill is on.</summary>
    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;

        public bool IsLoaded()
        {
            return loaded;
        }

        protected void Load(AdRequest request)
        {
            loaded = false;
            StubRunner.NextFrame(() =>
            {
                if (MobileAds.TestFill)
                {
                    loaded = true;
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Played();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Played() { }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load(request);
        }
    }

    /// <summary>The one rewarded-video ad of the process; a played ad rewards before it closes.</summary>
    public class RewardBasedVideoAd : AdBase
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        /// <summary>Test hook: a fresh instance with no handlers, as at the start of a process.</summary>
        public static void TestReset()
        {
            Instance = new RewardBasedVideoAd();
        }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(request);
        }

        protected override void Played()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
