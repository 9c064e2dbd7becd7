/*
 * Saves only a seller's play state: the "seen" flag as 1 or 0 and, under "pkgs", each package's
 * restock job in package order. Product, quantity and price are never saved, so they always come
 * from the package definitions.
 */
using System.Collections.Generic;

/// <summary>A market seller (GameItems.json "sellers"): unlocked at an XP level, offering packages.</summary>
public class Seller
{
    public string Name;
    public int UnlockLevel;
    public SellerProduct[] Packages = new SellerProduct[0];
    /// <summary>Set once the player has opened this seller's shop.</summary>
    public bool Seen;

    public bool IsUnlocked { get { return XP.CurrentXP >= UnlockLevel; } }

    public SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        n.Add("seen", new SimpleJSON.JSONNumber(Seen ? 1 : 0));
        SimpleJSON.JSONArray packages = new SimpleJSON.JSONArray();
        foreach (SellerProduct p in Packages)
        {
            packages.Add(p.getJson());
        }
        n.Add("pkgs", packages);
        return n;
    }

    public void setJson(SimpleJSON.JSONNode node)
    {
        Seen = node["seen"].AsInt == 1;
        SimpleJSON.JSONArray packages = node["pkgs"].AsArray;
        // Saved entries pair with Packages by position, and the extra items of whichever list is
        // longer are skipped.
        for (int i = 0; i < Packages.Length && packages != null && i < packages.Count; i++)
        {
            Packages[i].setJson(packages[i]);
        }
    }
}
