using UnityEngine;

/// <summary>
/// The rewarded video offer (UI_PAGES_ID.RewardedAdPopUP). Watching sets the reward the ads service
/// grants once a video is seen through (AdsManager); with no video to show, it says so and grants nothing.
/// The reward effects start from this page's position.
/// </summary>
public class RewardedVideoAdsUnit : MonoBehaviour
{
    private static RewardedVideoAdsUnit instance;

    public static RewardedVideoAdsUnit Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>A watch button; reward is an ADS_REWARD number.</summary>
    public void watchVideo(int reward)
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (AdsManager.Instance == null || !AdsManager.Instance.isAdLoaded())
        {
            Singleton<TextManager>.Instance.addText(gameObject, TextManager.TEXTS.ADS_NO_AVAILABLE, string.Empty, false, -1);
            return;
        }
        AdsManager.Instance.generateRewardType((ADS_REWARD)reward);
        AdsManager.Instance.ShowRewardBasedVideo();
        UIManager.HidePage(UI_PAGES_ID.RewardedAdPopUP);
    }

    public void close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.RewardedAdPopUP);
    }
}
