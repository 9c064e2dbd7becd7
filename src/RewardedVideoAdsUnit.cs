using UnityEngine;

/// <summary>
/// The rewarded video offer (UI_PAGES_ID.RewardedAdPopUP). Watching sets the reward the ads service
/// grants once a video is seen through (AdsManager); with no video to show, or that reward's daily quota
/// used up, it says so and grants nothing. Each video shown counts against its reward's quota.
/// The reward effects start from this page's position.
/// </summary>
public class RewardedVideoAdsUnit : MonoBehaviour
{

    public static RewardedVideoAdsUnit Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }


    /// <summary>A watch button; reward is an ADS_REWARD number.</summary>
    public void watchVideo(int reward)
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        AdsManager ads = AdsManager.Instance;
        bool coins = (ADS_REWARD)reward == ADS_REWARD.Coins;
        if (ads == null || !ads.isAdLoaded() || !ads.canUserPlayVideo()
            || (coins ? ads.AdsCoinsShownCount >= AdsManager.maxAdsWithinDayCoins : ads.AdsShownCount >= AdsManager.maxAdsWithinDay))
        {
            Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.ADS_NO_AVAILABLE, string.Empty, false, -1);
            return;
        }
        ads.generateRewardType((ADS_REWARD)reward);
        ads.ShowRewardBasedVideo();
        if (coins)
        {
            ads.AdsCoinsShownCount++;
            ads.LastVideoAdsShownTimeCoins = Util.getCurrentMillis(true);
        }
        else
        {
            ads.AdsShownCount++;
            ads.LastVideoAdsShownTime = Util.getCurrentMillis(true);
        }
        ads.savePrefs();
        UIManager.HidePage(UI_PAGES_ID.RewardedAdPopUP);
    }

    public void close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.RewardedAdPopUP);
    }
}
