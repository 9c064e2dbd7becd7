using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One roadside sale slot: the product on sale (-1 when empty), its quantity and price, and
/// whether a buyer took it. A player's slots travel as the "Wallet" JSON object.
/// </summary>
[Serializable]
public class SaleSlot
{
    public int ItemToBeSold = -1;
    public int Qty;
    public int price;
    public bool IsSold;

    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    public bool IsEmpty
    {
        get { return ItemToBeSold == -1; }
    }

    public JSONObject getJson()
    {
        JSONObject jc = new JSONObject();
        jc.Add("pid", new JSONNumber(ItemToBeSold));
        jc.Add("qty", new JSONNumber(Qty));
        jc.Add("prc", new JSONNumber(price));
        jc.Add("sld", new JSONNumber(IsSold ? 1 : 0));
        return jc;
    }

    public static SaleSlot fromJson(JSONNode n)
    {
        SaleSlot slot = new SaleSlot();
        slot.ItemToBeSold = n["pid"] == null ? -1 : n["pid"].AsInt;
        slot.Qty = n["qty"].AsInt;
        slot.price = n["prc"].AsInt;
        slot.IsSold = n["sld"].AsInt == 1;
        return slot;
    }

    /// <summary>
    /// The wallet object: {"slots":[...]}.
    /// </summary>
    public static JSONObject toWallet(List<SaleSlot> slots)
    {
        JSONObject wallet = new JSONObject();
        JSONArray arr = new JSONArray();
        for (int i = 0; i < slots.Count; i++)
        {
            arr.Add(slots[i].getJson());
        }
        wallet.Add("slots", arr);
        return wallet;
    }

    /// <summary>
    /// Reads a wallet object, or a string holding one. Returns null when there is no wallet.
    /// </summary>
    public static List<SaleSlot> fromWallet(JSONNode wallet)
    {
        if (wallet == null)
        {
            return null;
        }
        if (wallet is JSONString)
        {
            string text = wallet.Value;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            wallet = JSON.Parse(text);
            if (wallet == null)
            {
                return null;
            }
        }
        if (wallet["slots"] == null)
        {
            return null;
        }
        JSONArray arr = wallet["slots"].AsArray;
        List<SaleSlot> slots = new List<SaleSlot>();
        for (int i = 0; i < arr.Count; i++)
        {
            slots.Add(fromJson(arr[i]));
        }
        return slots;
    }
}
