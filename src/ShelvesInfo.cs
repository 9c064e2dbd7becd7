using System;
using System.Collections.Generic;

/// <summary>
/// The shelves of a store scene with the goods on them; written with BinaryFormatter to
/// AdsManager.FilePath + the scene name when the store closes, and sent to the server.
/// </summary>
[Serializable]
public class ShelvesInfo
{
    /// <summary>Running number handed to shelves and orders during a store day; 0 when a day starts.</summary>
    public static int pid;

    public List<Shelf> Shelves = new List<Shelf>();

    public List<Shelf> GetShelvesForProductId(int id)
    {
        List<Shelf> list = new List<Shelf>();
        foreach (Shelf shelf in Shelves)
        {
            if ((int)shelf.CurrentItemId == id)
            {
                list.Add(shelf);
            }
        }
        return list;
    }

    /// <summary>Puts every unit left on the shelves back into the inventory, organic ones as organic.</summary>
    public void AddShelfProductToInventory()
    {
        foreach (Shelf shelf in Shelves)
        {
            int count = shelf.CurrentItemsCount;
            if (count <= 0)
            {
                continue;
            }
            ProductInfo info = Inventory.GetProduct((int)shelf.CurrentItemId);
            int organic = Math.Max(0, Math.Min(shelf.OrganicProductCount, count));
            if (info != null)
            {
                info.AddCount(organic, true, false);
                info.AddCount(count - organic, false, false);
            }
            shelf.AddCurrentItemsCount(-count);
            shelf.addOrganicProductCount(-organic);
        }
    }
}
