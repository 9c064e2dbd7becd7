using System.Collections.Generic;

/// <summary>
/// One item placed on the town map (a factory, house, market or decorative): its type, position,
/// size, flip, state, construction job, production queue and slots, and the goods waiting to be
/// collected. Saved by MapInfo.getJsonData in the keys GameData.ReadJsonFile reads.
/// </summary>
public class MapItem
{
    /// <summary>
    /// Values of State: 0 being built (NAVIGATION_STATE.BUILD, BuildingState.CAN_BE_BUILD),
    /// 2 built with goods waiting (BuildingState.BUILT), 3 idle, 4 producing.
    /// </summary>
    public const int STATE_BUILD = 0, STATE_READY = 2, STATE_IDLE = 3, STATE_PRODUCING = 4;

    public const int DEFAULT_QUEUE_COUNT = 3;

    private int itemId;
    private Decorative_type decorativeId;
    public int MapItemPositionRow;
    public int MapItemPositionCol;
    public int getTotalRows = 1;
    public int getTotalCols = 1;
    public int State;
    public int FlipID;
    public int FlipAnimID;
    public int CurrentQueCount = DEFAULT_QUEUE_COUNT;
    public Job JobAssign;
    public List<ProductionItem> QueueForProduction = new List<ProductionItem>();
    public ProductionItem[] ProductionItems;
    public List<PRODUCT_IDS> ProductToCollect = new List<PRODUCT_IDS>();

    /// <summary>
    /// With isNew set, a factory starts in the build state; every item gets one production slot per
    /// product its factory makes.
    /// </summary>
    public MapItem(int _itemId, int _decorativeId, bool isNew)
    {
        itemId = _itemId;
        decorativeId = (Decorative_type)_decorativeId;
        FactoryDetails details = FactoryDetails;
        if (details != null)
        {
            ProductionItems = new ProductionItem[details.FactoryItems.Length];
            for (int i = 0; i < ProductionItems.Length; i++)
            {
                ProductionItems[i] = new ProductionItem(details.FactoryItems[i], this);
            }
        }
        else
        {
            ProductionItems = new ProductionItem[0];
        }
        State = (isNew && details != null) ? STATE_BUILD : STATE_IDLE;
    }

    public int ItemId { get { return itemId; } }
    public Decorative_type DecorativeID { get { return decorativeId; } }
    /// <summary>Key of the item among those of its type: its map cell, "row_col".</summary>
    public string UniqueId { get { return MapItemPositionRow + "_" + MapItemPositionCol; } }
    /// <summary>The factory table entry of this item's type; null for decoratives and the market.</summary>
    public FactoryDetails FactoryDetails { get { return Factory.GetFactory(itemId); } }

    /// <summary>Fences keep their animation in step with the flip.</summary>
    public void setFlipID(int id)
    {
        FlipID = id;
        FlipAnimID = id;
    }

    /// <summary>Starts building: the item stays in the build state until the job ends.</summary>
    public Job StartConstruction(long timeRequired)
    {
        State = STATE_BUILD;
        JobAssign = new Job(Util.getCurrentMillis(true), timeRequired, this);
        JobController.getInstance().addJob(JobAssign);
        return JobAssign;
    }

    /// <summary>
    /// Queues one production run of the product; false when the runs queued and the goods waiting
    /// already fill the factory's places, or the item is still being built. The head of the queue runs; the rest wait.
    /// </summary>
    public bool AddToProductionQueue(PRODUCT_IDS id)
    {
        if (State == STATE_BUILD || QueueForProduction.Count + ProductToCollect.Count >= CurrentQueCount)
        {
            return false;
        }
        ProductionItem p = new ProductionItem(id, this);
        QueueForProduction.Add(p);
        if (QueueForProduction.Count == 1)
        {
            p.StartJob();
        }
        State = STATE_PRODUCING;
        return true;
    }

    /// <summary>Called by Job when the construction job ends.</summary>
    public void OnJobFinished(Job job)
    {
        if (job == JobAssign)
        {
            JobAssign = null;
            State = ProductToCollect.Count > 0 ? STATE_READY : STATE_IDLE;
        }
    }

    /// <summary>
    /// Called when the head of the queue is done: the product is made (counted for its task and achievements),
    /// its goods wait on the shelves and the next run starts; the item's production screen, when open, shows the queue as it now is.
    /// </summary>
    public void OnProductionFinished(ProductionItem item)
    {
        QueueForProduction.Remove(item);
        ProductToCollect.Add(item.ItemID);
        ToDoHandler.getInstance().updateTask((int)item.ItemID, TaskType.Create_Product, 1);
        ToDoHandler.getInstance().updateAchivement((int)item.ItemID, TaskType.Create_Product, item.ProductInfo.ProductionUnit);
        if (QueueForProduction.Count > 0)
        {
            if (QueueForProduction[0].Job == null)
            {
                QueueForProduction[0].StartJob();
            }
            State = STATE_PRODUCING;
        }
        else
        {
            State = STATE_READY;
        }
        FactoryProductionViewScreen screen = FactoryProductionViewScreen.Instance;
        if (screen != null && screen.isActiveAndEnabled && screen.Item == this)
        {
            FactoryProductViewUI.RefreshScreen(this);
        }
    }

    public SimpleJSON.JSONObject getJsonData()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        n.Add("i_Id", new SimpleJSON.JSONNumber(itemId));
        n.Add("d_Id", new SimpleJSON.JSONNumber((int)decorativeId));
        n.Add("row", new SimpleJSON.JSONNumber(MapItemPositionRow));
        n.Add("col", new SimpleJSON.JSONNumber(MapItemPositionCol));
        n.Add("cQCnt", new SimpleJSON.JSONNumber(CurrentQueCount));
        n.Add("st", new SimpleJSON.JSONNumber((int)State));
        n.Add("f_Id", new SimpleJSON.JSONNumber(FlipID));
        n.Add("f_AId", new SimpleJSON.JSONNumber(FlipAnimID));
        n.Add("j_mapI", JobAssign != null ? JobAssign.getJson() : new SimpleJSON.JSONObject());
        SimpleJSON.JSONArray queue = new SimpleJSON.JSONArray();
        foreach (ProductionItem p in QueueForProduction)
        {
            queue.Add(p.getJson());
        }
        n.Add("qForPro", queue);
        SimpleJSON.JSONArray slots = new SimpleJSON.JSONArray();
        foreach (ProductionItem p in ProductionItems)
        {
            slots.Add(p.getJson());
        }
        n.Add("pro_Items", slots);
        SimpleJSON.JSONArray collect = new SimpleJSON.JSONArray();
        foreach (PRODUCT_IDS id in ProductToCollect)
        {
            collect.Add(new SimpleJSON.JSONNumber((int)id));
        }
        n.Add("proToClct", collect);
        return n;
    }
}
