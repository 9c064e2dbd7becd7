/*
 * Builds the list of things one XP level unlocks. It takes factory types whose unlockLevels
 * contain the level, with one count per matching entry, then inventory products unlocking there
 * that no seller provides, then decoratives whose table level equals it. ItemUnlcoked gives the
 * entries an order for sorting.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// What reaching an XP level unlocks: factories (with how many more may be placed), products and
/// decoratives, read from the item tables and the inventory. ToDoHandler turns them into tasks.
/// </summary>
public class LevelUp
{
    public class ItemUnlcoked : IComparable<ItemUnlcoked>
    {
        public ITEM_UNLOCK_TYPE Type;
        public int ItemId;
        public int CountUnlocked;

        public ItemUnlcoked(ITEM_UNLOCK_TYPE type, int itemId, int countUnlocked)
        {
            Type = type;
            ItemId = itemId;
            CountUnlocked = countUnlocked;
        }

        /// <summary>
        /// Factories first, then products, then decoratives; by id within each.
        /// </summary>
        public int CompareTo(ItemUnlcoked other)
        {
            // Compares enum values, so the order across types follows ITEM_UNLOCK_TYPE's
            // underlying numbers.
            int byType = Type.CompareTo(other.Type);
            return byType != 0 ? byType : ItemId.CompareTo(other.ItemId);
        }
    }

    public int Level;
    public List<ItemUnlcoked> ItemsUnlocked = new List<ItemUnlcoked>();

    public LevelUp(int level)
    {
        Level = level;
        foreach (JsonElement f in ItemTables.List("factories"))
        {
            FACTORY_TYPE type;
            // Rows whose type names no FACTORY_TYPE member are skipped rather than failing.
            if (!ItemTables.TryEnum<FACTORY_TYPE>(f, "type", out type))
            {
                continue;
            }
            int count = 0;
            // A type listed with unlockLevels [3, 3, 7] gives level 3 a count of 2 and level 7 a
            // count of 1.
            foreach (int unlockLevel in ItemTables.Ints(f, "unlockLevels"))
            {
                if (unlockLevel == level)
                {
                    count++;
                }
            }
            if (count > 0)
            {
                ItemsUnlocked.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY, (int)type, count));
            }
        }
        ProductInfo[] products = Inventory.Instance.ProductInfo;
        for (int i = 0; i < products.Length; i++)
        {
            // Seller products are left out even when their level matches.
            if (products[i].LevelForUnlock == level && !products[i].BFromSeller)
            {
                ItemsUnlocked.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_PRODUCTS, products[i].Id, 1));
            }
        }
        foreach (JsonElement d in ItemTables.List("decoratives"))
        {
            Decorative_type type;
            if (ItemTables.Int(d, "level") == level && ItemTables.TryEnum<Decorative_type>(d, "type", out type))
            {
                ItemsUnlocked.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_Decorative, (int)type, 1));
            }
        }
    }
}
