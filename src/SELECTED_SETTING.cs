using System.Collections.Generic;

/// <summary>
/// The store settings chosen for the day: the level's settings in the day's mode, and the pool of
/// customer categories still to come, drawn at random one by one.
/// </summary>
public class SELECTED_SETTING
{
    private GAME_MODE mode;
    private XP_GAME_SETTINGS setting;
    private List<CUSTOMER_CATEGORY> pool = new List<CUSTOMER_CATEGORY>();

    public SELECTED_SETTING(GAME_MODE _mode, XP_GAME_SETTINGS _setting)
    {
        reset(_mode, _setting);
    }

    public void reset(GAME_MODE _mode, XP_GAME_SETTINGS _setting)
    {
        mode = _mode;
        setting = _setting;
        pool.Clear();
        MODE_SETTINGS m = ModeSetting;
        if (m == null || m.categorySettings == null)
        {
            return;
        }
        CUSTOMER_CATEGORY[] categories = { CUSTOMER_CATEGORY.CATEGORY_1, CUSTOMER_CATEGORY.CATEGORY_2, CUSTOMER_CATEGORY.CATEGORY_3, CUSTOMER_CATEGORY.CATEGORY_4 };
        for (int i = 0; i < categories.Length && i < m.categorySettings.Length; i++)
        {
            for (int k = 0; k < m.categorySettings[i]; k++)
            {
                pool.Add(categories[i]);
            }
        }
    }

    public XP_GAME_SETTINGS Setting { get { return setting; } }
    public MODE_SETTINGS ModeSetting { get { return setting != null ? setting.getModeSetting(mode) : null; } }
    public int MaxOrdersToCreate { get { return setting.maxOrdersToDemand; } }
    public int SellingCount { get { return setting.maxSellingCount; } }
    public int MaxOrderPerCusrtomer { get { return setting.maxOrdersPerCustomer; } }

    /// <summary>Takes a random category from those still to come; CATEGORY_NONE once none is left.</summary>
    public CUSTOMER_CATEGORY getCategoryFromPool()
    {
        if (pool.Count == 0)
        {
            return CUSTOMER_CATEGORY.CATEGORY_NONE;
        }
        int index = UnityEngine.Random.Range(0, pool.Count);
        CUSTOMER_CATEGORY c = pool[index];
        pool.RemoveAt(index);
        return c;
    }
}
