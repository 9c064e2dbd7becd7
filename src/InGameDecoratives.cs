/*
 * Holds the decorations' table entries and the player's state, built once on first access to
 * Instance from the "ingameDecoratives" table. GetDecorative searches the entries in order and,
 * for a type the tables lack, adds a new entry, so later lookups and price updates reach the same
 * object. setDecorativePrices changes entries in place. setJosn and getJson store types as their
 * enum numbers, so a saved list reads back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The store's decorations (GameItems.json "ingameDecoratives"): which are bought, which are
/// switched on and how many extra baskets were bought. Saved inside the inventory as "iGDec":
/// {"iDeco": bought, "ABkt": baskets, "iEDeco": switched on}. The server's welcome answer may
/// replace prices ("InGameDecorativePrice": [{"type": ..., "price": ..., "buyType": "COIN"}]).
/// </summary>
public class InGameDecoratives
{
    private static InGameDecoratives instance;
    private List<IngameDecorativeDeatails> decoratives = new List<IngameDecorativeDeatails>();
    public List<INGAME_DECORATIVE_TYPE> alreadyPurchasedDecoratives = new List<INGAME_DECORATIVE_TYPE>();
    public List<INGAME_DECORATIVE_TYPE> enabledDecoratives = new List<INGAME_DECORATIVE_TYPE>();
    public int AdditionalBaskets;

    private InGameDecoratives()
    {
        // Entries with no type, or a type that does not parse, are skipped. buyType keeps its
        // default when the entry has none.
        foreach (JsonElement e in ItemTables.List("ingameDecoratives"))
        {
            INGAME_DECORATIVE_TYPE type;
            if (!ItemTables.TryEnum(e, "type", out type))
            {
                continue;
            }
            IngameDecorativeDeatails d = new IngameDecorativeDeatails();
            d.TYPE = type;
            d.Name = ItemTables.Str(e, "name") ?? type.ToString();
            BUY_TYPE buyType;
            if (ItemTables.TryEnum(e, "buyType", out buyType))
            {
                d.buyType = buyType;
            }
            d.PricePerDecorative = ItemTables.Int(e, "price");
            d.XpToReward = ItemTables.Int(e, "xp");
            decoratives.Add(d);
        }
    }

    public static InGameDecoratives Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InGameDecoratives();
            }
            return instance;
        }
    }

    /// <summary>The table entry; a type missing from the tables gets a free entry of its own.</summary>
    public static IngameDecorativeDeatails GetDecorative(INGAME_DECORATIVE_TYPE type)
    {
        // A linear search; if the tables list a type twice, the first entry wins.
        foreach (IngameDecorativeDeatails d in Instance.decoratives)
        {
            if (d.TYPE == type)
            {
                return d;
            }
        }
        IngameDecorativeDeatails added = new IngameDecorativeDeatails();
        added.TYPE = type;
        // The name comes from the enum, e.g. a type A_B is named "A B". Other fields keep their
        // defaults until prices arrive.
        added.Name = type.ToString().Replace('_', ' ');
        Instance.decoratives.Add(added);
        return added;
    }

    public static string getDecorativeName(INGAME_DECORATIVE_TYPE type)
    {
        return GetDecorative(type).Name;
    }

    public bool isAlreadyPurchsed(INGAME_DECORATIVE_TYPE type)
    {
        return alreadyPurchasedDecoratives.Contains(type);
    }

    public bool isDecorativeEnabled(INGAME_DECORATIVE_TYPE type)
    {
        return enabledDecoratives.Contains(type);
    }

    public void enableDecorative(INGAME_DECORATIVE_TYPE type)
    {
        // Keeps the list free of repeats, so one disableDecorative call switches a decoration off.
        if (!enabledDecoratives.Contains(type))
        {
            enabledDecoratives.Add(type);
        }
    }

    public void disableDecorative(INGAME_DECORATIVE_TYPE type)
    {
        enabledDecoratives.Remove(type);
    }

    public void setDecorativePrices(SimpleJSON.JSONArray prices)
    {
        if (prices == null)
        {
            return;
        }
        for (int i = 0; i < prices.Count; i++)
        {
            INGAME_DECORATIVE_TYPE type;
            // Price entries whose type does not parse are skipped. A parsed type missing from the
            // tables gets a new entry through GetDecorative.
            if (!Enum.TryParse<INGAME_DECORATIVE_TYPE>((string)prices[i]["type"], out type))
            {
                continue;
            }
            IngameDecorativeDeatails d = GetDecorative(type);
            // A missing "price" or "buyType" leaves the current value. buyType is matched by enum
            // name, e.g. "COIN".
            if (prices[i]["price"] != null)
            {
                d.PricePerDecorative = prices[i]["price"].AsInt;
            }
            BUY_TYPE buyType;
            if (prices[i]["buyType"] != null && Enum.TryParse<BUY_TYPE>((string)prices[i]["buyType"], out buyType))
            {
                d.buyType = buyType;
            }
        }
    }

    /// <summary>Replaces the saved state with what GameData read.</summary>
    public void setJosn(SimpleJSON.JSONArray purchased, int additionalBaskets, SimpleJSON.JSONArray enabled)
    {
        // Both lists are cleared first, so loading replaces the state rather than merging into it.
        // A null array leaves its list empty.
        alreadyPurchasedDecoratives.Clear();
        enabledDecoratives.Clear();
        AdditionalBaskets = additionalBaskets;
        for (int i = 0; purchased != null && i < purchased.Count; i++)
        {
            // Each stored number is cast straight to the enum, the reverse of getJson's (int)
            // cast.
            alreadyPurchasedDecoratives.Add((INGAME_DECORATIVE_TYPE)purchased[i].AsInt);
        }
        for (int i = 0; enabled != null && i < enabled.Count; i++)
        {
            enabledDecoratives.Add((INGAME_DECORATIVE_TYPE)enabled[i].AsInt);
        }
    }

    public SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        SimpleJSON.JSONArray purchased = new SimpleJSON.JSONArray();
        foreach (INGAME_DECORATIVE_TYPE t in alreadyPurchasedDecoratives)
        {
            purchased.Add(new SimpleJSON.JSONNumber((int)t));
        }
        SimpleJSON.JSONArray enabled = new SimpleJSON.JSONArray();
        foreach (INGAME_DECORATIVE_TYPE t in enabledDecoratives)
        {
            enabled.Add(new SimpleJSON.JSONNumber((int)t));
        }
        // The keys match the "iGDec" layout, with bought and switched-on types each in list order.
        n.Add("iDeco", purchased);
        n.Add("ABkt", new SimpleJSON.JSONNumber(AdditionalBaskets));
        n.Add("iEDeco", enabled);
        return n;
    }
}
