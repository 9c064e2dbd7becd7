using System;

/// <summary>
/// What one XP level gives: points needed for the next level, length of a store day in seconds,
/// XP shared among the day's customers, the demand cap and the barn capacity.
/// </summary>
public class XPSystemDetail
{
    public const int BARN_BASE = 50, BARN_PER_LEVEL = 5, BARN_PER_UPGRADE = 25;

    public int Level;
    public int SubXP;
    public float Time;
    public int TotalXpForGamePlay;
    public int MaxItemForDemandGeneration;

    public XPSystemDetail(int level, int subXp)
    {
        Level = level;
        SubXP = subXp;
        Time = 90f + 10f * Math.Min(level - 1, 9);
        TotalXpForGamePlay = Math.Max(5, subXp / 3);
        MaxItemForDemandGeneration = 10 + 2 * level;
    }

    /// <summary>
    /// Grows with the level and with each barn upgrade the player has bought.
    /// </summary>
    public int BARN_CAPACITY
    {
        get { return BARN_BASE + (Level - 1) * BARN_PER_LEVEL + XP.BarnUpgradeIndex * BARN_PER_UPGRADE; }
    }
}
