/*
 * Holds the factory types read once from the item tables, reached through a lazily built single
 * instance. The constructor turns each "factories" entry into a FactoryDetails and fills the
 * static apple-cell arrays. Lookups then scan that list in table order. The server's price
 * settings arrive through the set...Price methods, which overwrite the Prices of every entry
 * carrying the matching PriceKey. Placement counts combine each entry's MaxFactories with the
 * inventory's planted counts.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The factory types of the item tables (GameItems.json "factories"), with the prices the server's
/// welcome answer sends ("FarmPrice", "BakeryPrice", ...: comma-separated prices of the first,
/// second, ... factory of a type).
/// </summary>
public class Factory
{
    private static Factory instance;
    /// <summary>Cells tried in turn for a new cowshed, next to the apple trees.</summary>
    public static int[] ROW_ID_FOR_APPLE;
    /// <summary>
    /// Both cell arrays are set by the instance constructor, so they stay null until Instance is
    /// first read.
    /// </summary>
    public static int[] COL_ID_FOR_APPLE;

    private List<FactoryDetails> factories = new List<FactoryDetails>();

    private Factory()
    {
        foreach (JsonElement f in ItemTables.List("factories"))
        {
            FACTORY_TYPE type;
            // An entry whose "type" does not read as a FACTORY_TYPE is skipped, so none of the
            // lookups below can find it.
            if (!ItemTables.TryEnum(f, "type", out type))
            {
                continue;
            }
            FactoryDetails d = new FactoryDetails();
            d.TYPE = type;
            d.Name = ItemTables.Str(f, "name") ?? type.ToString();
            d.PriceKey = ItemTables.Str(f, "priceKey");
            d.UnlockLevel = ItemTables.Int(f, "level", 1);
            int[] products = ItemTables.Ints(f, "products");
            d.FactoryItems = new PRODUCT_IDS[products.Length];
            for (int i = 0; i < products.Length; i++)
            {
                d.FactoryItems[i] = (PRODUCT_IDS)products[i];
            }
            d.Prices = ItemTables.Ints(f, "prices");
            d.UnlockLevels = ItemTables.Ints(f, "unlockLevels");
            // Minutes become milliseconds, so 5 build minutes give 300000; the long literal makes
            // the multiplication run in long.
            d.BuildTime = ItemTables.Int(f, "buildMinutes") * 60000L;
            factories.Add(d);
        }
        // GetProperty throws when the tables lack "appleCells", so the constructor needs that
        // object with its "rows" and "cols".
        JsonElement cells = ItemTables.Root.GetProperty("appleCells");
        ROW_ID_FOR_APPLE = ItemTables.Ints(cells, "rows");
        COL_ID_FOR_APPLE = ItemTables.Ints(cells, "cols");
    }

    public static Factory Instance
    {
        get
        {
            // Built on first use; if the constructor throws, instance stays null and the next read
            // tries again.
            if (instance == null)
            {
                instance = new Factory();
            }
            return instance;
        }
    }

    public List<FactoryDetails> Factories { get { return factories; } }

    /// <summary>The table entry of a factory type; null for types that are no factory (market, decoratives).</summary>
    public static FactoryDetails GetFactory(FACTORY_TYPE type)
    {
        foreach (FactoryDetails d in Instance.factories)
        {
            if (d.TYPE == type)
            {
                return d;
            }
        }
        return null;
    }

    /// <summary>
    /// The cast checks no range; a number that matches no table entry yields null.
    /// </summary>
    public static FactoryDetails GetFactory(int type)
    {
        return GetFactory((FACTORY_TYPE)type);
    }

    public static string getFactoryName(FACTORY_TYPE type)
    {
        FactoryDetails d = GetFactory(type);
        // A type without a table entry falls back to its enum name, with each underscore turned
        // into a space.
        return d != null ? d.Name : type.ToString().Replace('_', ' ');
    }

    public static FactoryDetails GetFactoryThatProduces(int productId)
    {
        foreach (FactoryDetails d in Instance.factories)
        {
            foreach (PRODUCT_IDS p in d.FactoryItems)
            {
                if ((int)p == productId)
                {
                    return d;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Factories the player may place now beyond those on the map: with countEach, every one
    /// that may still be placed; otherwise the number of types with room left.
    /// </summary>
    public int getNewUnlockedFacotryCount(bool countEach)
    {
        Dictionary<FACTORY_TYPE, int> planted = Inventory.Instance.alreadyPlantedFactories;
        int count = 0;
        foreach (FactoryDetails d in factories)
        {
            int have;
            // A type that is not on the map leaves have at 0.
            planted.TryGetValue(d.TYPE, out have);
            // With MaxFactories 3 and 1 placed, room is 2, which adds 2 with countEach and 1
            // without. A type at or over its limit adds nothing.
            int room = d.MaxFactories - have;
            if (room > 0)
            {
                count += countEach ? room : 1;
            }
        }
        return count;
    }

    private void setPrices(string key, string csv)
    {
        int[] prices = ItemTables.ParseCsv(csv);
        // When ParseCsv returns null, the current prices are kept.
        if (prices == null)
        {
            return;
        }
        foreach (FactoryDetails d in factories)
        {
            // Every entry with this key gets the same array, not just the first one.
            if (d.PriceKey == key)
            {
                d.Prices = prices;
            }
        }
    }

    /// <summary>
    /// Each key must equal a table "priceKey" exactly, case included, or the call changes nothing.
    /// </summary>
    public void setFarmPrices(string csv) { setPrices("Farm", csv); }
    public void setAppleTreePrice(string csv) { setPrices("AppleTree", csv); }
    public void setBakeryPrice(string csv) { setPrices("Bakery", csv); }
    public void setDAIRYPrice(string csv) { setPrices("Dairy", csv); }
    public void setCowShedPrice(string csv) { setPrices("CowShed", csv); }
    public void setHenCoopPrice(string csv) { setPrices("Hencoop", csv); }
    public void setIceCreamPrice(string csv) { setPrices("Icecream", csv); }
    public void setPastryPrice(string csv) { setPrices("Pastry", csv); }
    public void setSnacksPrice(string csv) { setPrices("Snack", csv); }
    public void setTailorPrice(string csv) { setPrices("Tailor", csv); }
    public void setTextilePrice(string csv) { setPrices("Textile", csv); }
    public void setCatHousePrices(string csv) { setPrices("Cat", csv); }
    public void setDogHousePrices(string csv) { setPrices("Dog", csv); }
}
