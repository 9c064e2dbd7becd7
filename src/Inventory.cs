using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's goods: every product of the item tables with the counts held, the pets, the farm
/// XP total and the store decoratives. GameData saves it under "inv" (getJsonData) and reads it back
/// product by product in table order.
/// </summary>
public class Inventory
{
    private static Inventory instance;
    public static float totalFarmXp;
    /// <summary>Gem prices of one blade and one block, the tools for clearing tree sets (server settings).</summary>
    public static int BladeCost = 5;
    public static int BlocksCost = 5;

    private ProductInfo[] productInfo;
    private Dictionary<int, ProductInfo> byId = new Dictionary<int, ProductInfo>();
    public List<PetData> pets = new List<PetData>();

    private Inventory()
    {
        List<ProductInfo> list = new List<ProductInfo>();
        foreach (JsonElement p in ItemTables.List("products"))
        {
            ProductInfo info = new ProductInfo(ItemTables.Int(p, "id"), ItemTables.Str(p, "name"), ItemTables.Int(p, "category"),
                ItemTables.Int(p, "minutes") * 60000L, ItemTables.Int(p, "unit", 1), ItemTables.Int(p, "cost"), ItemTables.Int(p, "level"));
            list.Add(info);
            byId[info.Id] = info;
        }
        productInfo = list.ToArray();
        if (BladeCost > 0 && byId.ContainsKey(49)) byId[49].SellingCost = BladeCost;
        if (BlocksCost > 0 && byId.ContainsKey(50)) byId[50].SellingCost = BlocksCost;
    }

    public static Inventory Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Inventory();
            }
            return instance;
        }
    }

    public static void SetInstanceToNull()
    {
        instance = null;
        totalFarmXp = 0;
    }

    /// <summary>All products, in table order (the order of the saved "pdts" list).</summary>
    public ProductInfo[] ProductInfo { get { return productInfo; } }

    public static ProductInfo GetProduct(int id)
    {
        ProductInfo info;
        Instance.byId.TryGetValue(id, out info);
        return info;
    }

    public static ProductInfo GetProduct(PRODUCT_IDS id)
    {
        return GetProduct((int)id);
    }

    /// <summary>
    /// Collecting one finished production run: adds the product's production unit as organic goods, and counts
    /// it for the collect task and achievements; crops of the farm count as harvested too.
    /// </summary>
    public static void AddProductUnitQty(PRODUCT_IDS id)
    {
        ProductInfo info = GetProduct(id);
        if (info != null)
        {
            info.AddCount(info.ProductionUnit, true, true);
            info.Locked = false;
            ToDoHandler todo = ToDoHandler.getInstance();
            todo.updateTask((int)id, TaskType.Collect_Product, 1);
            todo.updateAchivement((int)id, TaskType.Collect_Product, info.ProductionUnit);
            FactoryDetails factory = Factory.GetFactoryThatProduces((int)id);
            if (factory != null && factory.TYPE == FACTORY_TYPE.FARM)
            {
                todo.updateAchivement((int)id, TaskType.HARVEST_PRODUCTS, info.ProductionUnit);
                todo.updateAchivement(-1, TaskType.HARVEST_PRODUCTS, info.ProductionUnit);
            }
        }
    }

    public static void AddProductUnitQtyOrganic(PRODUCT_IDS id, int qty)
    {
        ProductInfo info = GetProduct(id);
        if (info != null)
        {
            info.AddCount(qty, true, false);
        }
    }

    public static List<ProductInfo> GetAllAvailableOrganinProduct()
    {
        List<ProductInfo> list = new List<ProductInfo>();
        foreach (ProductInfo info in Instance.productInfo)
        {
            if (info.OrganicCount > 0)
            {
                list.Add(info);
            }
        }
        return list;
    }

    public static string getProductNameLocalised(int id)
    {
        ProductInfo info = GetProduct(id);
        return info == null ? string.Empty : info.Name.Replace('_', ' ');
    }

    public static void resetBladeBlocksCost(string bladeCost, string blocksCost)
    {
        int value;
        if (int.TryParse(bladeCost, out value)) BladeCost = value;
        if (int.TryParse(blocksCost, out value)) BlocksCost = value;
        if (instance != null)
        {
            if (instance.byId.ContainsKey(49)) instance.byId[49].SellingCost = BladeCost;
            if (instance.byId.ContainsKey(50)) instance.byId[50].SellingCost = BlocksCost;
        }
    }

    /// <summary>How many factories of each type stand on the map.</summary>
    public Dictionary<FACTORY_TYPE, int> alreadyPlantedFactories
    {
        get
        {
            Dictionary<FACTORY_TYPE, int> counts = new Dictionary<FACTORY_TYPE, int>();
            foreach (MapItem item in MapInfo.Instance.ItemsOnMap)
            {
                FACTORY_TYPE type = (FACTORY_TYPE)item.ItemId;
                int c;
                counts.TryGetValue(type, out c);
                counts[type] = c + 1;
            }
            return counts;
        }
    }

    public const int NEW_PRODUCT_QTY = 5;
    /// <summary>
    /// Unlocks the products reached at this XP level that are still locked and gives each a
    /// starting stock of NEW_PRODUCT_QTY bought units, so the store can sell them at once.
    /// </summary>
    public void AddQtyForNewProduct(int xpLevel)
    {
        foreach (ProductInfo info in productInfo)
        {
            if (info.Locked && info.LevelForUnlock <= xpLevel && info.Category != 3)
            {
                info.Locked = false;
                info.AddCount(NEW_PRODUCT_QTY, false, false);
            }
        }
    }

    /// <summary>A seller's product that the player's level has not unlocked yet.</summary>
    public bool isNewSamProduct(ProductInfo info)
    {
        return info != null && info.BFromSeller && info.LevelForUnlock > XP.CurrentXP;
    }

    /// <summary>Units held of the products placed on the store's shelves.</summary>
    public int totalItemAssignShelf()
    {
        int total = 0;
        foreach (int id in Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall)
        {
            ProductInfo info = GetProduct(id);
            if (info != null)
            {
                total += info.Qty;
            }
        }
        return total;
    }

    /// <summary>Organic units in the barn.</summary>
    public int totalItemsOrganic()
    {
        int total = 0;
        foreach (ProductInfo info in productInfo)
        {
            total += info.OrganicCount;
        }
        return total;
    }

    public SimpleJSON.JSONObject getJsonData()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        SimpleJSON.JSONArray pdts = new SimpleJSON.JSONArray();
        foreach (ProductInfo info in productInfo)
        {
            SimpleJSON.JSONObject p = new SimpleJSON.JSONObject();
            p.Add("id", new SimpleJSON.JSONNumber(info.Id));
            p.Add("pcnt", new SimpleJSON.JSONNumber(info.OrganicCount));
            p.Add("cnt", new SimpleJSON.JSONNumber(info.NonOrganic));
            p.Add("Lkd", new SimpleJSON.JSONNumber(info.Locked ? 1 : 0));
            p.Add("OCreated", new SimpleJSON.JSONNumber(info.OrganicCreated ? 1 : 0));
            p.Add("bFS", new SimpleJSON.JSONNumber(info.BFromSeller ? 1 : 0));
            pdts.Add(p);
        }
        n.Add("pdts", pdts);
        SimpleJSON.JSONArray petArray = new SimpleJSON.JSONArray();
        foreach (PetData pet in pets)
        {
            petArray.Add(pet.getJson());
        }
        n.Add("pets", petArray);
        n.Add("t_fXp", new SimpleJSON.JSONNumber(totalFarmXp));
        n.Add("iGDec", InGameDecoratives.Instance.getJson());
        return n;
    }
}
