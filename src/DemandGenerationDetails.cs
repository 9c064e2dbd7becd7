using System;
using System.Collections.Generic;

/// <summary>
/// Demands of visitors on the map: from XP level SINGLE_DEMAND_LEVEL a visitor comes with one
/// demand at a time (singleDGen) and a new one comes DEMAND_DELAY after the last was met. Kept in
/// DemandGeneration.dat.
/// </summary>
[Serializable]
public class DemandGenerationDetails
{
    public const string FileName = "DemandGeneration.dat";
    public const int SINGLE_DEMAND_LEVEL = 2;
    public const long DEMAND_DELAY = 5 * 60000L;
    private static readonly string[] DEAL_TYPES = { "short", "medium", "long" };
    private static DemandGenerationDetails instance;

    public ActualDemand singleDGen;
    public bool StartedSingleDemand;
    public int fulfilledCount;
    public bool demandHelpShown;
    private long lastFulfilledTime;

    public static DemandGenerationDetails getInstance()
    {
        if (instance == null)
        {
            instance = SavedStore.Load<DemandGenerationDetails>(FileName) ?? new DemandGenerationDetails();
        }
        return instance;
    }

    public static void setNull()
    {
        instance = null;
    }

    /// <summary>The deal type analytics report for a demand: its timer, short, medium or long.</summary>
    public static string getDealTypeForEvent(int timerID, DemandRecieptType type)
    {
        return DEAL_TYPES[Math.Max(0, Math.Min(timerID, DEAL_TYPES.Length - 1))];
    }

    /// <summary>The very first demand is waiting on the map.</summary>
    public bool isFirstCustomerAvailableOnMap()
    {
        return singleDGen != null && fulfilledCount == 0;
    }

    /// <summary>The first demand is there and its help has not been shown yet.</summary>
    public bool isGoingTostartGanaHelp()
    {
        return isFirstCustomerAvailableOnMap() && !demandHelpShown;
    }

    /// <summary>Brings a new demand when the level allows it, none is waiting and the delay has passed.</summary>
    public void checkAndStartManaDemandUnit()
    {
        if (XP.CurrentXP < SINGLE_DEMAND_LEVEL || singleDGen != null)
        {
            return;
        }
        long now = Util.getCurrentMillis(true);
        if (StartedSingleDemand && now - lastFulfilledTime < DEMAND_DELAY)
        {
            return;
        }
        List<ProductInfo> unlocked = new List<ProductInfo>();
        foreach (ProductInfo p in Inventory.Instance.ProductInfo)
        {
            if (p.LevelForUnlock <= XP.CurrentXP && p.Category != 3)
            {
                unlocked.Add(p);
            }
        }
        if (unlocked.Count == 0)
        {
            return;
        }
        ActualDemand demand = new ActualDemand();
        demand.startTime = now;
        demand.timerID = UnityEngine.Random.Range(0, DEAL_TYPES.Length);
        int lines = Math.Min(unlocked.Count, UnityEngine.Random.Range(1, 4));
        for (int i = 0; i < lines; i++)
        {
            ProductInfo p = unlocked[UnityEngine.Random.Range(0, unlocked.Count)];
            unlocked.Remove(p);
            int qty = UnityEngine.Random.Range(1, 4);
            demand.productIds.Add(p.Id);
            demand.quantities.Add(qty);
            demand.coinsReward += (int)(p.SellingCost * qty * 1.5f);
            demand.xpReward += qty;
        }
        singleDGen = demand;
        StartedSingleDemand = true;
    }

    /// <summary>
    /// Hands the goods of the waiting demand over and pays its reward; false when goods are missing.
    /// </summary>
    public bool fulfillSingleDemand()
    {
        if (singleDGen == null || !singleDGen.canBeFulfilled())
        {
            return false;
        }
        for (int i = 0; i < singleDGen.productIds.Count; i++)
        {
            Inventory.GetProduct(singleDGen.productIds[i]).RemoveCount(singleDGen.quantities[i]);
        }
        XP.Coins += singleDGen.coinsReward;
        XP.CurrentSubXP += singleDGen.xpReward;
        singleDGen = null;
        fulfilledCount++;
        lastFulfilledTime = Util.getCurrentMillis(true);
        return true;
    }

    public void saveData()
    {
        instance = this;
        SavedStore.Save(FileName, this);
    }
}
