using System;
using UnityEngine;

/// <summary>
/// The in-game decorations standing in the store: each bought and switched-on decorative's object
/// is shown; buying one gives its XP. The decorations shop opens from this XP level on.
/// </summary>
public class InGameDecorationsHandler : Singleton<InGameDecorationsHandler>
{
    [Serializable]
    public struct Decoration
    {
        public INGAME_DECORATIVE_TYPE type;
        public GameObject item;
    }

    public static int InGameDecorationsUnlcokLevel = 4;
    public Decoration[] decorations = new Decoration[0];

    void Start()
    {
        foreach (Decoration d in decorations)
        {
            d.item.SetActive(InGameDecoratives.Instance.isAlreadyPurchsed(d.type) && InGameDecoratives.Instance.isDecorativeEnabled(d.type));
        }
    }

    public void EnableDecorativesPurchsed(INGAME_DECORATIVE_TYPE type)
    {
        Show(type, true);
    }

    public void DisableDecorativesPurchsed(INGAME_DECORATIVE_TYPE type)
    {
        Show(type, false);
    }

    void Show(INGAME_DECORATIVE_TYPE type, bool shown)
    {
        foreach (Decoration d in decorations)
        {
            if (d.type == type)
            {
                d.item.SetActive(shown);
                if (shown)
                {
                    Singleton<SupermallEngine>.Instance.showUIEffect(d.item.transform.position, 0);
                }
            }
        }
    }

    /// <summary>The XP a bought decorative gives, flying to the HUD where there is one.</summary>
    public void addXp(int xp, INGAME_DECORATIVE_TYPE type)
    {
        if (xp <= 0)
        {
            return;
        }
        XP.CurrentSubXP += xp;
        if (HudEffect.Insatnce != null)
        {
            Vector3 at = transform.position;
            foreach (Decoration d in decorations)
            {
                if (d.type == type) at = d.item.transform.position;
            }
            HudEffect.Insatnce.Effect(at, EFFECT_TYPE.XP, xp.ToString(), LoadAllAssets.XP);
        }
        else
        {
            UpdateXP.SetXp();
        }
    }
}
