using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lucky wheel page: a free spin once the hold time is over, or a spin for a rewarded video
/// (granted only when the ad service rewards one); it shows the time left and the reward won.
/// </summary>
public class SpinWheelUIHandler : Singleton<SpinWheelUIHandler>
{
    public SpinWheelHandler wheel;
    public Button spinButton;
    public GameObject watchVideoButton;
    public Text timerText;
    public Text rewardText;

    public static bool isSpinWheelAvaible()
    {
        return SpinWheelHandler.IsFreeSpinReady;
    }

    void OnEnable()
    {
        if (rewardText != null)
        {
            rewardText.text = string.Empty;
        }
        refresh();
    }

    void Update()
    {
        refresh();
    }

    void refresh()
    {
        bool free = SpinWheelHandler.IsFreeSpinReady;
        bool spinning = wheel != null && wheel.IsSpinning;
        if (spinButton != null)
        {
            spinButton.interactable = free && !spinning;
        }
        if (watchVideoButton != null)
        {
            watchVideoButton.SetActive(!spinning && SpinWheelHandler.IsAdSpinAllowed);
        }
        if (timerText != null)
        {
            timerText.text = free ? string.Empty : Util.GetTimeStringfromMilliseconnds(SpinWheelHandler.RemainingHoldTime);
        }
    }

    /// <summary>The free spin; the hold time starts again from now.</summary>
    public void Spin()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (isSpinWheelAvaible() && wheel != null && wheel.Spin(showReward))
        {
            SpinWheelHandler.LastSpinTime = Util.getCurrentMillis(true);
            Singleton<CustomAnalytics>.Instance.SpinWheelClicked("Free spin");
        }
    }

    /// <summary>Asks the ad service for a rewarded video; its reward calls spinFromRewardedAds.</summary>
    public void WatchVideoForSpin()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (!SpinWheelHandler.IsAdSpinAllowed)
        {
            return;
        }
        if (AdsManager.Instance == null || !AdsManager.Instance.isAdLoaded())
        {
            if (rewardText != null)
            {
                rewardText.text = LocalizationManager.Localize("ADS_NO_AVAILABLE");
            }
            return;
        }
        AdsManager.Instance.generateRewardType(ADS_REWARD.SPIN);
        AdsManager.Instance.ShowRewardBasedVideo();
    }

    public void spinFromRewardedAds()
    {
        if (wheel != null && wheel.Spin(showReward))
        {
            Singleton<CustomAnalytics>.Instance.SpinWheelClicked("Rewarded video spin");
        }
    }

    void showReward(SpinWheelHandler.Segment s)
    {
        if (rewardText != null)
        {
            rewardText.text = Util.AppendString("+", s.amount.ToString());
        }
    }
}
