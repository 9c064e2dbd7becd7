/*
 * Manages Google Mobile Ads rewarded videos and optional interstitials, and sets daily limits on
 * how many rewarded videos a player may watch. Gem videos and coin videos are counted separately.
 * Each has its own counter, limit and last-shown time, and these are saved in PlayerPrefs. A
 * counter counts as zero once 24 hours have passed since its last-shown time. Remote config can
 * change the limits, the gap between videos and the reward amounts. Before a video is shown,
 * Reward must be set. The SDK rewarded callback then pays out whatever Reward holds at that
 * moment. After a load fails, the manager retries until ten failures in a row. After each close,
 * it requests a new ad.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Replaced in Awake with the app's persistent data path plus a trailing slash.
    /// </summary>
    public static string FilePath = "F:\\SuperMarket\\SuperMarketFiles\\";
    private static AdsManager instance;
    private ADS_REWARD reward;
    /// <summary>
    /// Each entry pairs a reward type with a percentage. The struct is serializable, so the list
    /// can be filled from the Inspector.
    /// </summary>
    public List<RewardPriority> rewardPriorities;
    private int adsShowCoinsCount = 0;
    private int adsShownCount = 0;
    private long lastVideoAdsShownTime = Util.getCurrentMillis(false);
    private long lastVideoAdsShownTimeCoins = Util.getCurrentMillis(false);

    public static int GEM_REWARD = 1;
    public static int COINS_REWARD = 50;
    public static int maxAdsWithinDay = 5;
    public static int maxAdsWithinDayCoins = 50;
    /// <summary>
    /// Minimum time between two videos of the same kind, in milliseconds. resetAdsConstraints can
    /// overwrite it.
    /// </summary>
    private long TIME_GAP_BETWEEN_ADS = 120000;//2 minutes
    public string appId = string.Empty;
    public string Rewarded_Video_Ad_Unit_Id = string.Empty;
    public string Interestial_ad_Unit_id = string.Empty;
    /// <summary>
    /// Loaded from PlayerPrefs in Awake. The stored value wins over this default.
    /// </summary>
    public static int timeIncrementer = 0;
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    /// <summary>
    /// Rewarded-video load failures in a row. A successful load or a close resets it to zero.
    /// </summary>
    private int failedCount = 0;
    private int failedInterestialCount = 0;
    private int daysToConsideForInterestials = 3;
    /// <summary>
    /// Stays false unless initInterestialAds enables it. While false, interstitial is never
    /// created.
    /// </summary>
    private bool enableInterestialAds = false;

    [Serializable]
    public struct RewardPriority
    {
        public ADS_REWARD type;

        public int percentage;
    }

    public ADS_REWARD Reward
    {
        get
        {
            return reward;
        }

        set
        {
            reward = value;
        }
    }

    public static AdsManager Instance
    {
        get
        {
            return instance;
        }

    }

   

    public long LastVideoAdsShownTime
    {
        get
        {
            return lastVideoAdsShownTime;
        }

        set
        {
            lastVideoAdsShownTime = value;
        }
    }

    public long LastVideoAdsShownTimeCoins
    {
        get
        {
            return lastVideoAdsShownTimeCoins;
        }

        set
        {
            lastVideoAdsShownTimeCoins = value;
        }
    }

    public int AdsShownCount
    {
        get
        {
            return adsShownCount;
        }

        set
        {
            adsShownCount = value;
        }
    }

    public int AdsCoinsShownCount
    {
        get
        {
            return adsShowCoinsCount;
        }

        set
        {
            adsShowCoinsCount = value;
        }
    }

    /// <summary>
    /// Same effect as the Reward setter. The next rewarded callback pays out this type.
    /// </summary>
    public void generateRewardType(ADS_REWARD _reward)
    {
        reward = _reward;
    }

    /// <summary>
    /// PlayerPrefs has no long setter, so the two timestamps are stored as strings and parsed back
    /// in reset and canUserPlayVideo.
    /// </summary>
    public void savePrefs()
    {
        PlayerPrefs.SetInt("AdsShownCount", AdsShownCount);
        PlayerPrefs.SetInt("AdsCoinsShownCount", AdsCoinsShownCount);
        PlayerPrefs.SetString("LastVideoAdsShownTime", LastVideoAdsShownTime.ToString());
        PlayerPrefs.SetString("LastVideoAdsShownTimeCoins", LastVideoAdsShownTimeCoins.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Remote config strings. int.TryParse writes 0 to its target on a parse failure, so bad input
    /// zeroes that limit or reward; the time gap then stays at 2 minutes.
    /// </summary>
    public void resetAdsConstraints(string maxAds, string timegap, string gemsReward, string coinsReward, string maxAdsCoins)
    {
        int.TryParse(maxAds, out maxAdsWithinDay);
        int.TryParse(maxAdsCoins, out maxAdsWithinDayCoins);
        // TryParse writes 0 into timeGap when parsing fails, so the fallback line restores 2. For
        // input "5", the gap becomes 5 × MINUTES_TO_MILLISECEOND.
        int timeGap = 2;
        if (!int.TryParse(timegap, out timeGap)) timeGap = 2;
        TIME_GAP_BETWEEN_ADS = timeGap * Util.MINUTES_TO_MILLISECEOND;//convert to minutes
        int.TryParse(gemsReward, out GEM_REWARD);
        int.TryParse(coinsReward, out COINS_REWARD);
    }

    /// <summary>
    /// Overrides only the gem-video limit, and only when country is exactly "India". In that case,
    /// text that fails to parse sets the limit to 0.
    /// </summary>
    public void resetAdsPerCountry(string country, string maxAdsPerdayIndia)
    {
        if ("India".Equals(country)) {
            int.TryParse(maxAdsPerdayIndia, out maxAdsWithinDay);
        }
    }

    void Awake()
    {
        // Sets the static instance before any Start runs. Start then relies on AdsManager.Instance
        // already being set.
        Application.targetFrameRate = 60;
        timeIncrementer = PlayerPrefs.GetInt("timeIncrementer", timeIncrementer);
        instance = this;
        FilePath = Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Loads the counters and timestamps from PlayerPrefs and zeroes any counter older than 24
    /// hours. If the gem timestamp fails to parse, TryParse leaves it at 0, and savePrefs stores
    /// that 0. The 24-hour check then sees a large gap and resets the gem counter.
    /// </summary>
    public void reset()
    {
        adsShownCount = PlayerPrefs.GetInt("AdsShownCount", 0);
        adsShowCoinsCount = PlayerPrefs.GetInt("AdsCoinsShownCount", 0);
        if (!long.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTime", lastVideoAdsShownTime.ToString()), out lastVideoAdsShownTime))
        {
            savePrefs();
        }
        long.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTimeCoins", lastVideoAdsShownTimeCoins.ToString()), out lastVideoAdsShownTimeCoins);
        // 86400000 ms is 24 hours. After that much time since the last gem video, the gem counter
        // starts again from zero.
        if (Util.getCurrentMillis(true) - lastVideoAdsShownTime >= 86400000L)
        {
            adsShownCount = 0;
        }

        if (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins >= 86400000L)
        {
            adsShowCoinsCount = 0;
        }
    }

    /// <summary>
    /// Reads saved state fresh each time and applies the same 24-hour reset as reset(). It returns
    /// true if either kind still has room. For example, with limits of 5 gem videos and 50 coin
    /// videos, 5 gem videos and 10 coin videos seen still returns true.
    /// </summary>
    public bool canUserPlayVideo()
    {
        adsShownCount = PlayerPrefs.GetInt("AdsShownCount", 0);
        adsShowCoinsCount = PlayerPrefs.GetInt("AdsCoinsShownCount", 0);
        long.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTime", lastVideoAdsShownTime.ToString()), out lastVideoAdsShownTime);
        long.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTimeCoins", lastVideoAdsShownTimeCoins.ToString()), out lastVideoAdsShownTimeCoins);
        if (Util.getCurrentMillis(true) - lastVideoAdsShownTime >= 86400000L)
        {
            adsShownCount = 0;
        }

        if (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins >= 86400000L)
        {
            adsShowCoinsCount = 0;
        }
        // Uses the counters just loaded, through their properties, so both kinds are checked
        // against the same fresh data.
        if (AdsShownCount < maxAdsWithinDay || AdsCoinsShownCount < maxAdsWithinDayCoins)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Under the limit, the wait is the gap minus the time since the last gem video. For example, a
    /// 120000 ms gap with 45000 ms passed leaves 75000 ms. At the limit, the wait is what remains
    /// of the 24-hour window. A negative wait returns the literal "Not".
    /// </summary>
    public string getNextAdTimeGemsString() {
        long timeToShow = 0;
        if (adsShownCount < maxAdsWithinDay)
        {
            timeToShow = TIME_GAP_BETWEEN_ADS - (Util.getCurrentMillis(true) - lastVideoAdsShownTime);
        }
        else
        {
            timeToShow = 86400000L - (Util.getCurrentMillis(true) - lastVideoAdsShownTime);
        }
        if (timeToShow < 0) {
            return "Not";
        }
        return Util.GetTimeStringfromMilliseconnds(timeToShow);
    }

    /// <summary>
    /// Same calculation as the gem version, using the coin counter, coin limit and coin timestamp.
    /// </summary>
    public string getNextAdTimeForCoinsString()
    {
        long timeToShow = 0;
        if (AdsCoinsShownCount < maxAdsWithinDayCoins)
        {
            timeToShow = TIME_GAP_BETWEEN_ADS - (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins);
        }
        else
        {
            timeToShow = 86400000L - (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins);
        }
        if (timeToShow < 0)
        {
            return "Not";
        }
        return Util.GetTimeStringfromMilliseconnds(timeToShow);
    }

    public int FailedCount
    {
        get
        {
            return failedCount;
        }
    }

    void Start()
    {

        // Initialize the Google Mobile Ads SDK.
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);
        
        // Get singleton reward based video ad reference.
        AdsManager.Instance.rewardBasedVideo = RewardBasedVideoAd.Instance;
        // RewardBasedVideoAd is a singleton, so handlers should be added only once.
        AdsManager.Instance.rewardBasedVideo.OnAdLoaded += AdsManager.Instance.HandleRewardBasedVideoLoaded;
        AdsManager.Instance.rewardBasedVideo.OnAdFailedToLoad += AdsManager.Instance.HandleRewardBasedVideoFailedToLoad;
        AdsManager.Instance.rewardBasedVideo.OnAdOpening += AdsManager.Instance.HandleRewardBasedVideoOpened;
        AdsManager.Instance.rewardBasedVideo.OnAdStarted += AdsManager.Instance.HandleRewardBasedVideoStarted;
        AdsManager.Instance.rewardBasedVideo.OnAdRewarded += AdsManager.Instance.HandleRewardBasedVideoRewarded;
        AdsManager.Instance.rewardBasedVideo.OnAdClosed += AdsManager.Instance.HandleRewardBasedVideoClosed;
        AdsManager.Instance.rewardBasedVideo.OnAdLeavingApplication += AdsManager.Instance.HandleRewardBasedVideoLeftApplication;

        RequestRewardBasedVideo();
    }

    public int DaysToConsideForInterestials
    {
        get
        {
            return daysToConsideForInterestials;
        }
    }

    /// <summary>
    /// Stores the day setting even when disabled. The interstitial object and its handlers exist
    /// only when enable is true, and a first load is requested right away.
    /// </summary>
    public void initInterestialAds(bool enable, int _daysToConsideForInterestials)
    {
        daysToConsideForInterestials = _daysToConsideForInterestials;
        enableInterestialAds = enable;
        
        Debug.Log("Interestial this.enableInterestialAds " + enableInterestialAds);
        Debug.Log("Interestial this.daysToConsideForInterestials " + daysToConsideForInterestials);
        
        if (enableInterestialAds)
        {
            this.interstitial = new InterstitialAd(Interestial_ad_Unit_id);
            this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;
            this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
            this.interstitial.OnAdOpening += this.HandleOnAdOpened;
            this.interstitial.OnAdClosed += this.HandleOnAdClosed;
            this.interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
            RequestInterstitial();
        }
    }


    /// <summary>
    /// location is only logged. Invoke finds the method by its string name, so renaming
    /// ShowInterestialAd stops this call from reaching it.
    /// </summary>
    public void ShowAddOnDelay(int location)
    {
        Debug.Log("Location===========" + location);
        Invoke("ShowInterestialAd",0.85f);
    }
    public void ShowInterestialAd()
    {
        // The && checks the flag first, so interstitial is never touched when it was not created.
        if (enableInterestialAds && interstitial.IsLoaded())
        {
            Singleton<CustomAnalytics>.Instance.InterestialAdShown();
            interstitial.Show();
            Debug.Log("Interestial ad shown ");
        }
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        failedInterestialCount = 0;
        Debug.Log("Interestial load ad failed ");
    }

    /// <summary>
    /// Retries right away after each failure. On the tenth failure in a row it stops, until a load
    /// succeeds or an ad closes.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        failedInterestialCount++;
        if (failedInterestialCount < 10)
        {
            RequestInterstitial();
        }
        Debug.Log("Interestial load ad failed " + args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        Debug.Log("Interestial load ad opned ");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        failedInterestialCount = 0;
        // Resets the failure count and queues the next interstitial load one second later.
        Invoke("RequestInterstitial",1f);
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        
    }

    private void RequestInterstitial()
    {
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }


    // Returns an ad request with custom ad targeting.
    private AdRequest CreateAdRequest()
    {
        // Marks the simulator as a test device and does not tag the request as child-directed.
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .TagForChildDirectedTreatment(false)
            .Build();
    }

    // Loads the ads
    public void RequestRewardBasedVideo()
    {
        // Exceptions from the load call are caught and dropped, so a failed request is not
        // reported to the caller.
        try
        {
            AdsManager.Instance.rewardBasedVideo.LoadAd(this.CreateAdRequest(), Rewarded_Video_Ad_Unit_Id);
        }
        catch (Exception) {

        }
    }
    // Use this for checking is ad is available or not
    public bool isAdLoaded()
    {
        // Returns false before SDK setup only when no instance exists yet. Otherwise it asks the
        // shared rewarded-video object.
        if (AdsManager.Instance == null)
        {
            return false;
        }
        else {
            return AdsManager.Instance.rewardBasedVideo.IsLoaded();
        }
    }

    // Use this for show advertisement
    public void ShowRewardBasedVideo()
    {
        try
        {
            // Shows nothing if no video is loaded, and does not report this back.
            if (AdsManager.Instance.rewardBasedVideo.IsLoaded())
            {
                AdsManager.Instance.rewardBasedVideo.Show();
            }
        }
        catch (Exception) {

        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        failedCount = 0;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        failedCount++;
        // Same retry rule as interstitials: nine retries, then it stops until a load succeeds or a
        // video closes.
        if (failedCount < 10)
        {
            RequestRewardBasedVideo();
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        failedCount = 0;
        // Resets the failure count and requests the next rewarded video after 0.1 seconds, by
        // method name through Invoke.
        Invoke("RequestRewardBasedVideo", 0.1f);
    }

    /// <summary>
    /// Grants whatever reward was last set: GEM_REWARD gems or COINS_REWARD coins.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        switch (reward)
        {
            case ADS_REWARD.GEM:
                XP.Gems += GEM_REWARD;
                // Adds to the lifetime gem total as well as the balance. The HUD effect then
                // starts at the rewarded-video unit's position.
                Game.GameData.GemsMadeCount += GEM_REWARD;

                HudEffect.Insatnce.Effect(RewardedVideoAdsUnit.Instance.transform.position, EFFECT_TYPE.GEMS, GEM_REWARD.ToString(), null, false);
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, GEM_REWARD, "Rewrded Ads");
                break;
            case ADS_REWARD.Coins:
                XP.Coins += COINS_REWARD;
                Game.GameData.CoinsMadeCount += COINS_REWARD;
                HudEffect.Insatnce.Effect(RewardedVideoAdsUnit.Instance.transform.position, EFFECT_TYPE.COINS, COINS_REWARD.ToString(), null, false);
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, COINS_REWARD, "Rewrded Ads");
                break;
            case ADS_REWARD.SPIN:
                // Hands the payout to the spin wheel, which runs a spin. Any other reward value
                // pays nothing.
                Singleton<SpinWheelUIHandler>.Instance.spinFromRewardedAds();
                break;
            default:

                break;
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
}
