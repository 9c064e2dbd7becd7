/*
 * Keeps the single shared trolley's item count and capacity; the capacity comes from the trolley
 * upgrade level through SupermallDesigner.getTrolleyLimit. fillTrolley loads the trolley from the
 * items assigned to shelves in the inventory, and fillFromTrolley works out how much one shelf can
 * take. RemoveFromTrolley takes items out without letting the count drop below zero.
 */
using UnityEngine;

public class Trolley
{


    private static Trolley instance = null;

    private int currentItemsCount = 0;
    private int trolleyLimit = 0;
    private Trolley()
    {
        trolleyLimit =SupermallDesigner.getTrolleyLimit(Singleton<FtueManager>.Instance.TrolyUpgradeIndex);
    }

    /// <summary>
    /// Rereads the capacity from the upgrade level; the instance's limit changes only through this
    /// call or the setter.
    /// </summary>
    public void resetLimit()
    {
        trolleyLimit = SupermallDesigner.getTrolleyLimit(Singleton<FtueManager>.Instance.TrolyUpgradeIndex);
    }
    public static Trolley getInstance()
    {
        if (instance == null)
        {
            instance = new Trolley();
        }
        return instance;
    }


    public int CurrentItemsCount
    {
        get { return currentItemsCount; }
        set { currentItemsCount = value; }
    }

    public int TrolleyLimit
    {
        get { return trolleyLimit; }
        set { trolleyLimit = value; }
    }
    /// <summary>
    /// When more items are assigned than fit, the trolley is filled to its limit and the limit is
    /// returned. Otherwise the count becomes the assigned total and the return value is that total
    /// minus the limit, which is zero or less: with 7 assigned and a limit of 12, the count is 7
    /// and -5 is returned.
    /// </summary>
    public int fillTrolley()
    {
        int quantityRemaning = 0;
        if (Inventory.Instance.totalItemAssignShelf() > trolleyLimit)
        {
            currentItemsCount = trolleyLimit;
            quantityRemaning = trolleyLimit;
        }
        else
        {
            quantityRemaning = Inventory.Instance.totalItemAssignShelf() - trolleyLimit;
            currentItemsCount = (trolleyLimit + quantityRemaning);
        }

        return quantityRemaning;
    }

    /// <summary>
    /// Same calculation as fillTrolley, but it leaves the count unchanged.
    /// </summary>
    public int intemsTofillTrolley()
    {
        int quantityRemaning = 0;
        if (Inventory.Instance.totalItemAssignShelf() > trolleyLimit)
        {

            quantityRemaning = trolleyLimit;
        }
        else
        {
            quantityRemaning = Inventory.Instance.totalItemAssignShelf() - trolleyLimit;
        }
        return quantityRemaning;
    }
    /// <summary>
    /// Caps the request first at the product's stock and then at the trolley's count, since x + (y
    /// - x) is just y. Asking for 10 with 6 in stock and 4 in the trolley gives 4. Nothing is
    /// removed here.
    /// </summary>
    public int fillFromTrolley(int _requestedItemCount, int itemId)
    {
       
        ProductInfo itemInfoItemInventory = Inventory.GetProduct(itemId);
        if ((itemInfoItemInventory.Qty - _requestedItemCount) < 0)
        {
            int itemsCountWHLeft = _requestedItemCount + (itemInfoItemInventory.Qty - _requestedItemCount);
            _requestedItemCount = itemsCountWHLeft;
        }

        if ((currentItemsCount - _requestedItemCount) < 0)
        {
            int itemsCountWHLeft = _requestedItemCount + (currentItemsCount - _requestedItemCount);
            return itemsCountWHLeft;

        }
        return _requestedItemCount;

    }
    public void RemoveFromTrolley(int count)
    {
        currentItemsCount = (currentItemsCount - count);
        if (currentItemsCount <= 0)
        {
            currentItemsCount = 0;
        }
    }
}
