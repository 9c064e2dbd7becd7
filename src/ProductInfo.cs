using System;

/// <summary>
/// One product of the inventory: its table data (name, category, production time and unit,
/// selling cost, unlock level) and the counts held, split into organic units (made by the
/// player's factories) and non-organic units (bought or given).
/// </summary>
[Serializable]
public class ProductInfo : IComparable<ProductInfo>
{
    private int id;
    private string name;
    private int category;
    private long time;
    private int productionUnit = 1;
    private float sellingCost;
    private int levelForUnlock;
    private int organicCount;
    private int nonOrganic;
    private bool locked = true;
    private bool organicCreated;
    private bool bFromSeller;

    public ProductInfo(int _id, string _name, int _category, long _time, int _productionUnit, float _sellingCost, int _levelForUnlock)
    {
        id = _id;
        name = _name;
        category = _category;
        time = _time;
        productionUnit = _productionUnit < 1 ? 1 : _productionUnit;
        sellingCost = _sellingCost;
        levelForUnlock = _levelForUnlock;
    }

    /// <summary>
    /// A working copy holding qty units, as the order generation splits the store's stock.
    /// </summary>
    public ProductInfo(int _id, int qty, string _name, bool _bFromSeller)
    {
        id = _id;
        name = _name;
        nonOrganic = qty;
        bFromSeller = _bFromSeller;
        ProductInfo source = Inventory.GetProduct(_id);
        if (source != null)
        {
            category = source.category;
            time = source.time;
            productionUnit = source.productionUnit;
            sellingCost = source.sellingCost;
            levelForUnlock = source.levelForUnlock;
            locked = source.locked;
        }
    }

    public int Id { get { return id; } }
    public string Name { get { return name; } }
    public int Category { get { return category; } }
    /// <summary>Production time in milliseconds.</summary>
    public long Time { get { return time; } }
    /// <summary>Units one production run gives.</summary>
    public int ProductionUnit { get { return productionUnit; } }
    public float SellingCost { get { return sellingCost; } set { sellingCost = value; } }
    public int LevelForUnlock { get { return levelForUnlock; } }
    public int OrganicCount { get { return organicCount; } set { organicCount = value < 0 ? 0 : value; } }
    public int NonOrganic { get { return nonOrganic; } set { nonOrganic = value < 0 ? 0 : value; } }
    public int Qty { get { return organicCount + nonOrganic; } }
    public bool Locked { get { return locked; } set { locked = value; } }
    /// <summary>Set once the player's own factory has made this product.</summary>
    public bool OrganicCreated { get { return organicCreated; } set { organicCreated = value; } }
    public bool BFromSeller { get { return bFromSeller; } set { bFromSeller = value; } }
    public string OrganincProductIconName { get { return name.ToLower() + "_o"; } }

    /// <summary>
    /// Adds count units, organic or not; markCreated also records that the player made it.
    /// </summary>
    public void AddCount(int count, bool organic, bool markCreated)
    {
        if (count <= 0)
        {
            return;
        }
        if (organic)
        {
            organicCount += count;
            if (markCreated)
            {
                organicCreated = true;
            }
        }
        else
        {
            nonOrganic += count;
        }
    }

    /// <summary>
    /// Takes up to count units, organic ones first, and returns {organic taken, non-organic taken}.
    /// </summary>
    public int[] RemoveCount(int count)
    {
        int[] removed = new int[2];
        if (count <= 0)
        {
            return removed;
        }
        removed[0] = Math.Min(count, organicCount);
        organicCount -= removed[0];
        removed[1] = Math.Min(count - removed[0], nonOrganic);
        nonOrganic -= removed[1];
        return removed;
    }

    public void ResetCount()
    {
        organicCount = 0;
        nonOrganic = 0;
    }

    /// <summary>Orders by quantity held, smallest first.</summary>
    public int CompareTo(ProductInfo other)
    {
        if (other == null)
        {
            return 1;
        }
        return Qty.CompareTo(other.Qty);
    }
}
