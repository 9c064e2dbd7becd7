using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The market's sellers (GameItems.json "sellers") and what is saved of them: GameData keeps
/// getJson() under "markt" ({"sellers": [...]}) and gives the list back to setJson.
/// </summary>
public static class Market
{
    private static List<Seller> sellers;

    public static List<Seller> Sellers
    {
        get
        {
            if (sellers == null)
            {
                sellers = new List<Seller>();
                foreach (JsonElement e in ItemTables.List("sellers"))
                {
                    Seller s = new Seller();
                    s.Name = ItemTables.Str(e, "name");
                    s.UnlockLevel = ItemTables.Int(e, "level", 1);
                    List<SellerProduct> packages = new List<SellerProduct>();
                    foreach (JsonElement p in e.GetProperty("packages").EnumerateArray())
                    {
                        packages.Add(new SellerProduct(packages.Count, (PRODUCT_IDS)ItemTables.Int(p, "product"), ItemTables.Int(p, "qty"),
                            ItemTables.Int(p, "price"), ItemTables.Int(p, "minutes") * 60000L));
                    }
                    s.Packages = packages.ToArray();
                    sellers.Add(s);
                }
            }
            return sellers;
        }
    }

    /// <summary>Sam, the first seller of the tables.</summary>
    public static Seller getSamSeller()
    {
        return Sellers.Count > 0 ? Sellers[0] : null;
    }

    /// <summary>Sellers the player's level has unlocked whose shop was not opened yet.</summary>
    public static int getNewSellerUnlockedCount()
    {
        int count = 0;
        foreach (Seller s in Sellers)
        {
            if (s.IsUnlocked && !s.Seen)
            {
                count++;
            }
        }
        return count;
    }

    public static SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        SimpleJSON.JSONArray list = new SimpleJSON.JSONArray();
        foreach (Seller s in Sellers)
        {
            list.Add(s.getJson());
        }
        n.Add("sellers", list);
        return n;
    }

    public static void setJson(SimpleJSON.JSONArray saved)
    {
        for (int i = 0; saved != null && i < saved.Count && i < Sellers.Count; i++)
        {
            Sellers[i].setJson(saved[i]);
        }
    }
}
