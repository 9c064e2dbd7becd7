/*
 * Looks up level-based rewards from two inspector-filled lists: the gift for an XP level, and
 * which boosters unlock at or below a level.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
public class GiftManager : Singleton<GiftManager>
{
    [SerializeField]
    public List<GIFT> listOfGift;
    [SerializeField]
    public List<BOOSTER_UNLOCKED> boosterUnlock;

    /// <summary>
    /// Falls back to the gift with XpLevel -1; null when the list has none.
    /// </summary>
    public GIFT getGiftForXpLevel(int xpLEvel)
    {
        for (int i = 0; i < listOfGift.Count; i++)
        {
            if (listOfGift[i].XpLevel == xpLEvel)
            {
                return listOfGift[i];
            }
        }
        return xpLEvel == -1 ? null : getGiftForXpLevel(-1);
    }

    public bool isBoosterUnlocked(int xpLevel)
    {
        // Returns true as soon as any entry unlocks at or below xpLevel, whatever its type; e.g.
        // entries at 5 and 8 give false for 4 and true for 6.
        for (int i = 0; i < boosterUnlock.Count; i++)
        {
            if (boosterUnlock[i].XpLevel<=xpLevel)
            {
                return true;
            }
        }
        return false;
    }

    public bool isBoosterUnlocked(POWERUP_TYPE type,int xpLevel)
    {
        for (int i = 0; i < boosterUnlock.Count; i++)
        {
            if (boosterUnlock[i].XpLevel <= xpLevel)
            {
                if(type == boosterUnlock[i].type)
                return true;
            }
        }
        return false;
    }

    public POWERUP_TYPE getBoosterUnlocked(int xpLEvel)
    {
        // Exact match only, so this reports the booster unlocked at that very level; the first
        // matching entry wins, and TYPE_NONE means none.
        for (int i = 0; i < boosterUnlock.Count; i++)
        {
            if (boosterUnlock[i].XpLevel == xpLEvel)
            {
                return boosterUnlock[i].type;
            }
        }
        return POWERUP_TYPE.TYPE_NONE;
    }
}
