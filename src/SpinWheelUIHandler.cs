using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lucky wheel page: a free spin once the hold time is over, or a spin for a rewarded video
/// (given when the ad service rewards one, AdsManager); it shows the time left and the reward won.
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

    /// <summary>The page starts hidden; Instance, taken while it is still shown, keeps it for the map's wheel and the ads reward.</summary>
    void Awake()
    {
        if (Instance == this)
        {
            gameObject.SetActive(false);
        }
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
        if (spinButton != null)
        {
            spinButton.interactable = free;
        }
        if (watchVideoButton != null)
        {
            watchVideoButton.SetActive(SpinWheelHandler.IsAdSpinAllowed);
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
        if (isSpinWheelAvaible() && spin())
        {
            SpinWheelHandler.LastSpinTime = Util.getCurrentMillis(true);
            Singleton<CustomAnalytics>.Instance.SpinWheelClicked("Free spin");
        }
    }

    public void spinFromRewardedAds()
    {
        if (spin())
        {
            Singleton<CustomAnalytics>.Instance.SpinWheelClicked("Rewarded video spin");
        }
    }

    bool spin()
    {
        SpinWheelHandler.Segment s = wheel != null ? wheel.Spin() : null;
        if (s != null && rewardText != null)
        {
            rewardText.text = Util.AppendString("+", s.amount.ToString());
        }
        return s != null;
    }
}
