using System;
using System.Collections.Generic;

/// <summary>
/// The store's special sales (discount offers at XP levels 3, 7 and 17, with the discounts the
/// server's welcome answer sends) and whether the player has ever paid for a purchase; kept in
/// SellerManagement.dat. The first getInstance of a run offers a sale that is due and raises
/// generatedSale, which the map reads to open the shop.
/// </summary>
[Serializable]
public class SellerManagement
{
    public const string FileName = "SellerManagement.dat";
    public static readonly int[] SALE_LEVELS = { 3, 7, 17 };
    /// <summary>Discount percent of the sale at each of SALE_LEVELS.</summary>
    public static int[] SaleDiscounts = { 20, 30, 35 };
    public static bool generatedSale;
    public static bool isShowingSellerHelp;
    public static bool isShowingAfterSellerHelp;
    private static SellerManagement instance;

    public bool HasDoneIAp;
    private List<int> offeredSaleLevels = new List<int>();

    public static SellerManagement getInstance()
    {
        if (instance == null)
        {
            instance = SavedStore.Load<SellerManagement>(FileName) ?? new SellerManagement();
            instance.checkForSale();
        }
        return instance;
    }

    public static void setNull()
    {
        instance = null;
    }

    public static void resetDiscounts(string level3, string level7, string level17)
    {
        string[] values = { level3, level7, level17 };
        for (int i = 0; i < values.Length; i++)
        {
            int v;
            if (int.TryParse(values[i], out v))
            {
                SaleDiscounts[i] = v;
            }
        }
    }

    /// <summary>Offers the sale of the highest level reached that was not offered yet.</summary>
    public bool checkForSale()
    {
        for (int i = SALE_LEVELS.Length - 1; i >= 0; i--)
        {
            if (XP.CurrentXP >= SALE_LEVELS[i] && !offeredSaleLevels.Contains(SALE_LEVELS[i]))
            {
                for (int k = 0; k <= i; k++)
                {
                    if (!offeredSaleLevels.Contains(SALE_LEVELS[k]))
                    {
                        offeredSaleLevels.Add(SALE_LEVELS[k]);
                    }
                }
                generatedSale = true;
                return true;
            }
        }
        return false;
    }

    public void saveData()
    {
        instance = this;
        SavedStore.Save(FileName, this);
    }
}
