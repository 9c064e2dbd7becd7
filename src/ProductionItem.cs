/// <summary>
/// One product run of a factory: an entry of a map item's production queue, or one of its
/// production slots (one per product the factory makes). State is a slot's or run's own state.
/// </summary>
public class ProductionItem
{
    private PRODUCT_IDS itemId;
    private MapItem owner;
    public int State;
    public Job Job;

    public ProductionItem(PRODUCT_IDS id, MapItem _owner)
    {
        itemId = id;
        owner = _owner;
    }

    public PRODUCT_IDS ItemID { get { return itemId; } }
    public MapItem Owner { get { return owner; } }
    public ProductInfo ProductInfo { get { return Inventory.GetProduct(itemId); } }

    /// <summary>Starts the run now, for the product's production time.</summary>
    public void StartJob()
    {
        ProductInfo info = ProductInfo;
        Job = new Job(Util.getCurrentMillis(true), info != null ? info.Time : 0, this);
        Job.ShowProgression = true;
        JobController.getInstance().addJob(Job);
    }

    public void OnJobFinished(Job job)
    {
        if (job == Job && owner != null && owner.QueueForProduction.Contains(this))
        {
            owner.OnProductionFinished(this);
        }
    }

    public SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        n.Add("i_ID", new SimpleJSON.JSONNumber((int)itemId));
        n.Add("st", new SimpleJSON.JSONNumber(State));
        n.Add("j", Job != null ? Job.getJson() : new SimpleJSON.JSONObject());
        return n;
    }
}
