/// <summary>
/// One package a market seller offers: a quantity of a product for a price. Once bought it ships
/// again after its restock time (the Job). The first and second package quantities come from the
/// server's welcome answer (FIRST_SELLER_PACK_QTY, SECOND_SELLER_PACK_QTY).
/// </summary>
public class SellerProduct
{
    public static int FirstPackQty = 13;
    public static int SecondPackQty = 13;

    public PRODUCT_IDS ProductId;
    public int Index;
    private int qty;
    public int Price;
    /// <summary>Restock time in milliseconds.</summary>
    public long ShipmentTime;
    public Job Job;

    public SellerProduct(int index, PRODUCT_IDS productId, int _qty, int price, long shipmentTime)
    {
        Index = index;
        ProductId = productId;
        qty = _qty;
        Price = price;
        ShipmentTime = shipmentTime;
    }

    /// <summary>The first two packages use the server's pack quantities.</summary>
    public int Qty
    {
        get
        {
            if (Index == 0) return FirstPackQty;
            if (Index == 1) return SecondPackQty;
            return qty;
        }
    }

    public bool IsAvailable { get { return Job == null; } }

    public static void resetSellerQty(string first, string second)
    {
        int value;
        if (int.TryParse(first, out value)) FirstPackQty = value;
        if (int.TryParse(second, out value)) SecondPackQty = value;
    }

    /// <summary>
    /// Pays the price in coins and puts the goods into the inventory as bought goods; false when
    /// the package is still restocking or the coins are short.
    /// </summary>
    public bool Buy()
    {
        if (!IsAvailable || XP.Coins < Price)
        {
            return false;
        }
        XP.Coins -= Price;
        ProductInfo info = Inventory.GetProduct(ProductId);
        if (info != null)
        {
            info.AddCount(Qty, false, false);
            info.BFromSeller = true;
        }
        Job = new Job(Util.getCurrentMillis(true), ShipmentTime, this);
        JobController.getInstance().addJob(Job);
        Game.GameData.TotalShipenetsPurchased++;
        return true;
    }

    public void OnJobFinished(Job job)
    {
        if (job == Job)
        {
            Job = null;
        }
    }

    public SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        n.Add("j", Job != null ? Job.getJson() : new SimpleJSON.JSONObject());
        return n;
    }

    public void setJson(SimpleJSON.JSONNode node)
    {
        Job = null;
        if (!string.IsNullOrEmpty(node["j"]["iniT"]))
        {
            Job = new Job(node["j"]["iniT"].AsLong, node["j"]["T_req"].AsLong, this);
            Job.FinishThisTaskBool = node["j"]["fnTa"].AsInt == 1;
        }
    }
}
