using System.Collections.Generic;

/// <summary>
/// Store settings from an XP level on: orders per customer and per day, the day's selling cap and
/// the settings of each day mode. Filled in the scene (CustomerGenerationLogic.settings) or from
/// the server's "InGameSettings".
/// </summary>
[System.Serializable]
public class XP_GAME_SETTINGS
{
    public int xp;
    public int maxOrdersPerCustomer;
    public int maxOrdersToDemand;
    public int maxSellingCount;
    public List<MODE_SETTINGS> gameSetings = new List<MODE_SETTINGS>();

    /// <summary>The settings of a mode; null when this level has none for it.</summary>
    public MODE_SETTINGS getModeSetting(GAME_MODE mode)
    {
        if (gameSetings == null)
        {
            return null;
        }
        foreach (MODE_SETTINGS m in gameSetings)
        {
            if (m.mode == mode)
            {
                return m;
            }
        }
        return null;
    }
}
