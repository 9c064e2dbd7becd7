using System;
using System.Collections.Generic;

/// <summary>
/// The player's level, points towards the next level, coins, gems, day and name. GameData saves
/// and restores the static values; the instance holds the level table and raises the level.
/// </summary>
public class XP
{
    public static string Name = "Name";
    public static int CurrentXP = 1;
    public static float CurrentSubXP;
    public static float Coins = 200;
    public static int Gems = 10;
    public static int CurrentDAY = 1;
    public static int BarnUpgradeIndex;

    private static XP instance;

    /// <summary>
    /// Points needed at each level to reach the next one: entry 0 is for level 1. Levels past the
    /// table need the last entry plus LEVEL_STEP for each further level.
    /// </summary>
    private List<int> subXpForLevel = new List<int> { 10, 25, 45, 70, 100, 140, 190, 250, 320, 400, 490, 590, 700, 820, 950 };
    private const int LEVEL_STEP = 150;

    public static XP Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XP();
            }
            return instance;
        }
    }

    public int SubXpForLevel(int level)
    {
        if (level < 1)
        {
            level = 1;
        }
        if (level <= subXpForLevel.Count)
        {
            return subXpForLevel[level - 1];
        }
        return subXpForLevel[subXpForLevel.Count - 1] + (level - subXpForLevel.Count) * LEVEL_STEP;
    }

    public XPSystemDetail GetXPDetails(int level)
    {
        if (level < 1)
        {
            level = 1;
        }
        return new XPSystemDetail(level, SubXpForLevel(level));
    }

    /// <summary>
    /// Replaces the level table with the server's comma separated list of points per level, e.g.
    /// "10,25,45". A list with a value that is not a positive number is ignored.
    /// </summary>
    public void updateXpDetails(string subXp)
    {
        if (string.IsNullOrEmpty(subXp))
        {
            return;
        }
        List<int> table = new List<int>();
        foreach (string part in subXp.Split(','))
        {
            int value;
            if (!int.TryParse(part.Trim(), out value) || value <= 0)
            {
                return;
            }
            table.Add(value);
        }
        subXpForLevel = table;
        if (GameEngine.xpDetails != null)
        {
            GameEngine.xpDetails = GetXPDetails(CurrentXP);
        }
    }

    /// <summary>
    /// Raises the level while the points reach what the current level needs; the points needed are
    /// taken off at each step. Each new level adds the to-do tasks of what it unlocks and is
    /// reported to analytics; then the HUD shows the new level, new products get their starting stock, the
    /// barn counter shows the new capacity and the server is told.
    /// </summary>
    public void UpgradeXP()
    {
        if (GameEngine.xpDetails == null || GameEngine.xpDetails.Level != CurrentXP)
        {
            GameEngine.xpDetails = GetXPDetails(CurrentXP);
        }
        int levels = 0;
        while (CurrentSubXP >= GameEngine.xpDetails.SubXP)
        {
            CurrentSubXP -= GameEngine.xpDetails.SubXP;
            CurrentXP++;
            levels++;
            GameEngine.xpDetails = GetXPDetails(CurrentXP);
            ToDoHandler.getInstance().addTask(new LevelUp(CurrentXP).ItemsUnlocked);
            Singleton<CustomAnalytics>.Instance.logXpRechedEvent();
        }
        if (levels > 0)
        {
            UpdateXP.SetXp();
            Inventory.Instance.AddQtyForNewProduct(CurrentXP);
            UpdateBarn.SetBarnCount();
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_XP_IN_PROFILE);
        }
    }
}
