using System;

/// <summary>
/// One shelf of the store: which product it holds and how many units (organic ones among them).
/// Saved with ShelvesInfo; its view in the scene is not saved.
/// </summary>
[Serializable]
public class Shelf
{
    public int ShelfID;
    public int CurrentItemId = (int)PRODUCT_IDS.NONE;
    public bool Locked;
    /// <summary>Capacity level, read by SupermallEngine.GetShelfCapacity.</summary>
    public int UpgradeId;
    [NonSerialized] public bool ShelfBusy;
    [NonSerialized] public ShelfView ShelfView;
    int currentItemsCount;
    int organicProductCount;

    public int CurrentItemsCount { get { return currentItemsCount; } }
    public int OrganicProductCount { get { return organicProductCount; } }

    /// <summary>Adds (or with a negative count takes) units; never below zero.</summary>
    public void AddCurrentItemsCount(int count)
    {
        currentItemsCount = Math.Max(0, currentItemsCount + count);
        organicProductCount = Math.Min(organicProductCount, currentItemsCount);
    }

    /// <summary>Organic units among the shelf's units, kept between zero and the units held.</summary>
    public void addOrganicProductCount(int count)
    {
        organicProductCount = Math.Max(0, Math.Min(currentItemsCount, organicProductCount + count));
    }
}
