using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The lucky wheel. Statically it keeps how long the free spin is held after a free spin (the
/// welcome answer's "spinHoldTimeInHours") and when the last free spin was; with
/// "spinHoldTimeconsiderHalf" a spin for a rewarded video opens only once half the hold has
/// passed, otherwise at any time during the hold. A spin of the component draws one of its
/// segments at random and grants that segment's coins or gems.
/// </summary>
public class SpinWheelHandler : MonoBehaviour
{
    [Serializable]
    public class Segment
    {
        public PRICE_TYPE type;
        public int amount;

        public Segment(PRICE_TYPE _type, int _amount)
        {
            type = _type;
            amount = _amount;
        }
    }

    const string LAST_SPIN_KEY = "spinWheelLastSpin";

    public static long HoldTime = Util.HOURS_TO_MILLISECEOND;
    public static bool ConsiderHalf = true;

    public Segment[] segments = new Segment[]
    {
        new Segment(PRICE_TYPE.COINS, 50), new Segment(PRICE_TYPE.GEMS, 1), new Segment(PRICE_TYPE.COINS, 100),
        new Segment(PRICE_TYPE.COINS, 200), new Segment(PRICE_TYPE.GEMS, 2), new Segment(PRICE_TYPE.COINS, 500),
        new Segment(PRICE_TYPE.COINS, 150), new Segment(PRICE_TYPE.GEMS, 5)
    };

    /// <summary>Hours may be fractional ("0.5"); an unreadable value keeps the current hold.</summary>
    public static void resetHoldTime(string hours, bool considerHalf)
    {
        double h;
        if (double.TryParse(hours, NumberStyles.Float, CultureInfo.InvariantCulture, out h) && h >= 0)
        {
            HoldTime = (long)(h * Util.HOURS_TO_MILLISECEOND);
        }
        ConsiderHalf = considerHalf;
    }

    public static long LastSpinTime
    {
        get
        {
            long value;
            return long.TryParse(PlayerPrefs.GetString(LAST_SPIN_KEY, "0"), out value) ? value : 0;
        }
        set
        {
            PlayerPrefs.SetString(LAST_SPIN_KEY, value.ToString());
            PlayerPrefs.Save();
        }
    }

    public static long RemainingHoldTime
    {
        get { return Math.Max(0, LastSpinTime + HoldTime - Util.getCurrentMillis(true)); }
    }

    public static bool IsFreeSpinReady
    {
        get { return RemainingHoldTime <= 0; }
    }

    public static bool IsAdSpinAllowed
    {
        get { return !IsFreeSpinReady && (!ConsiderHalf || RemainingHoldTime * 2 <= HoldTime); }
    }

    /// <summary>Draws a segment, turns the wheel to it and grants it; null when there are no segments.</summary>
    public Segment Spin()
    {
        if (segments.Length == 0)
        {
            return null;
        }
        int index = UnityEngine.Random.Range(0, segments.Length);
        Segment drawn = segments[index];
        transform.eulerAngles = new Vector3(0f, 0f, -360f * index / segments.Length);
        grant(drawn);
        return drawn;
    }

    void grant(Segment s)
    {
        EFFECT_TYPE effect;
        if (s.type == PRICE_TYPE.COINS)
        {
            XP.Coins += s.amount;
            Game.GameData.CoinsMadeCount += s.amount;
            Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, s.amount, "Spin Wheel");
            effect = EFFECT_TYPE.COINS;
        }
        else
        {
            XP.Gems += s.amount;
            Game.GameData.GemsMadeCount += s.amount;
            Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, s.amount, "Spin Wheel");
            effect = EFFECT_TYPE.GEMS;
        }
        Singleton<CustomAnalytics>.Instance.SpinWheelUsed(s.type.ToString(), s.amount);
        if (HudEffect.Insatnce != null)
        {
            HudEffect.Insatnce.Effect(transform.position, effect, s.amount.ToString(), null);
        }
    }
}
