using System;
using System.Collections.Generic;

/// <summary>
/// A demand of a visitor on the map: the goods wanted, the reward, when it came and which timer
/// (0 short, 1 medium, 2 long) it waits for.
/// </summary>
[Serializable]
public class ActualDemand
{
    public DemandRecieptType type = DemandRecieptType.SINGLE_DEMAND;
    public int timerID;
    public List<int> productIds = new List<int>();
    public List<int> quantities = new List<int>();
    public int xpReward;
    public int coinsReward;
    public long startTime;

    /// <summary>True when the inventory holds every product asked for.</summary>
    public bool canBeFulfilled()
    {
        for (int i = 0; i < productIds.Count; i++)
        {
            ProductInfo info = Inventory.GetProduct(productIds[i]);
            if (info == null || info.Qty < quantities[i])
            {
                return false;
            }
        }
        return true;
    }
}
