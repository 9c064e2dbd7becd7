using System;
using System.Collections.Generic;

/// <summary>How many units of each product the store has sold; kept in ProductsCount.dat.</summary>
[Serializable]
public class ProductsCountMaintainer
{
    public const string FileName = "ProductsCount.dat";
    private static ProductsCountMaintainer instance;
    private Dictionary<int, int> soldProducts = new Dictionary<int, int>();

    /// <summary>The store, read from its file the first time.</summary>
    public static ProductsCountMaintainer getInstance()
    {
        if (instance == null)
        {
            instance = SavedStore.Load<ProductsCountMaintainer>(FileName) ?? new ProductsCountMaintainer();
        }
        return instance;
    }

    public static void setNull()
    {
        instance = null;
    }

    public void addSoldProductsCount(int count, PRODUCT_IDS id)
    {
        int have;
        soldProducts.TryGetValue((int)id, out have);
        soldProducts[(int)id] = have + count;
    }

    /// <summary>Writes this store to its file; it becomes the current one.</summary>
    public void saveData()
    {
        instance = this;
        SavedStore.Save(FileName, this);
    }
}
