/*
 * Loads the decorative rows of the item tables once into a lazily built shared list and answers
 * lookups, name queries and unlock counts from it. Server price overrides change those same
 * entries in place, so any caller holding a DecorativeDetails sees the new price.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The map decoratives of the item tables (GameItems.json "decoratives"); the server's welcome
/// answer may replace their prices ("DecorativePrice": [{"type": "FENCE", "price": 10,
/// "priceType": "COINS"}, ...]).
/// </summary>
public class Decoratives
{
    private static Decoratives instance;
    private List<DecorativeDetails> decoratives = new List<DecorativeDetails>();

    private Decoratives()
    {
        foreach (JsonElement e in ItemTables.List("decoratives"))
        {
            Decorative_type type;
            // Rows with a missing or unknown type are skipped, so All can hold fewer entries than
            // the table.
            if (!ItemTables.TryEnum(e, "type", out type))
            {
                continue;
            }
            DecorativeDetails d = new DecorativeDetails();
            d.TYPE = type;
            // Without a "name" the enum name is used; without "level" the item unlocks at level 1.
            d.Name = ItemTables.Str(e, "name") ?? type.ToString();
            d.UnlockLevel = ItemTables.Int(e, "level", 1);
            PRICE_TYPE priceType;
            if (ItemTables.TryEnum(e, "priceType", out priceType))
            {
                d.PriceType = priceType;
            }
            d.PricePerDecorative = ItemTables.Int(e, "price");
            d.XpToReward = ItemTables.Int(e, "xp");
            decoratives.Add(d);
        }
    }

    public static Decoratives Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Decoratives();
            }
            return instance;
        }
    }

    public List<DecorativeDetails> All { get { return decoratives; } }

    /// <summary>
    /// Linear scan that returns the first match, or null. If a type appears twice in the table,
    /// lookups and price overrides only ever reach the first entry.
    /// </summary>
    public static DecorativeDetails GetDecorative(Decorative_type type)
    {
        foreach (DecorativeDetails d in Instance.decoratives)
        {
            if (d.TYPE == type)
            {
                return d;
            }
        }
        return null;
    }

    public static string getDecorativeName(Decorative_type type)
    {
        DecorativeDetails d = GetDecorative(type);
        // A type missing from the table gets a name from its enum, for example ROAD_1 becomes
        // "ROAD 1".
        return d != null ? d.Name : type.ToString().Replace('_', ' ');
    }

    /// <summary>
    /// Unlocked decoratives of which none is on the map or in storage yet: only those unlocked at
    /// the current XP level, or with includeEarlier those of every level reached.
    /// </summary>
    public int getNewUnlockedFacotryCount(bool includeEarlier)
    {
        // A type counts as used as soon as one copy is placed or stored, whatever the count.
        HashSet<Decorative_type> used = new HashSet<Decorative_type>();
        foreach (MapItem item in MapInfo.Instance.ItemsOnMap)
        {
            used.Add(item.DecorativeID);
        }
        foreach (StoredItem s in MapInfo.Instance.StoredItems)
        {
            used.Add(s.decorativeType);
        }
        int count = 0;
        foreach (DecorativeDetails d in decoratives)
        {
            // At XP 4, includeEarlier false counts only level-4 entries, while true counts levels
            // 1 to 4.
            bool reached = includeEarlier ? d.UnlockLevel <= XP.CurrentXP : d.UnlockLevel == XP.CurrentXP;
            if (reached && !used.Contains(d.TYPE))
            {
                count++;
            }
        }
        return count;
    }

    public void setDecorativePrices(SimpleJSON.JSONArray prices)
    {
        if (prices == null)
        {
            return;
        }
        for (int i = 0; i < prices.Count; i++)
        {
            Decorative_type type;
            // Entries whose type does not parse or is not in the list are ignored. "price" and
            // "priceType" are optional on their own, so an entry may change only one of them.
            if (!Enum.TryParse<Decorative_type>((string)prices[i]["type"], out type))
            {
                continue;
            }
            DecorativeDetails d = GetDecorative(type);
            if (d == null)
            {
                continue;
            }
            if (prices[i]["price"] != null)
            {
                d.PricePerDecorative = prices[i]["price"].AsInt;
            }
            PRICE_TYPE priceType;
            if (prices[i]["priceType"] != null && Enum.TryParse<PRICE_TYPE>((string)prices[i]["priceType"], out priceType))
            {
                d.PriceType = priceType;
            }
        }
    }
}
