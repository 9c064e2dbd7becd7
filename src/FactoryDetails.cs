using System;

/// <summary>
/// One factory type of the item tables: what it makes, how many may stand on the map at each XP
/// level, what each one costs (the server's price settings replace the table prices) and how long
/// it takes to build.
/// </summary>
public class FactoryDetails
{
    public FACTORY_TYPE TYPE;
    public string Name;
    /// <summary>Name of the server price setting, e.g. "Bakery" for "BakeryPrice".</summary>
    public string PriceKey;
    public int UnlockLevel;
    public PRODUCT_IDS[] FactoryItems = new PRODUCT_IDS[0];
    /// <summary>Price of the first, second, ... factory of this type; the last repeats.</summary>
    public int[] Prices = new int[] { 0 };
    /// <summary>XP level from which the first, second, ... factory may be placed.</summary>
    public int[] UnlockLevels = new int[] { 1 };
    /// <summary>Build time in milliseconds.</summary>
    public long BuildTime;

    /// <summary>How many of this type may stand on the map at the current XP level.</summary>
    public int MaxFactories
    {
        get
        {
            int count = 0;
            for (int i = 0; i < UnlockLevels.Length; i++)
            {
                if (UnlockLevels[i] <= XP.CurrentXP)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int PlantedCount
    {
        get
        {
            int count;
            Inventory.Instance.alreadyPlantedFactories.TryGetValue(TYPE, out count);
            return count;
        }
    }

    public int getPrice(int index)
    {
        if (Prices.Length == 0)
        {
            return 0;
        }
        return Prices[Math.Max(0, Math.Min(index, Prices.Length - 1))];
    }

    /// <summary>Price of the next factory of this type.</summary>
    public int getFactoryPrice()
    {
        return getPrice(PlantedCount);
    }

    /// <summary>Price of the factory just placed, which is already counted on the map.</summary>
    public int getFactoryPriceAtConfirm()
    {
        return getPrice(PlantedCount - 1);
    }
}
