/// <summary>
/// A timed task: a factory being built (MapItem), a production run (ProductionItem) or a seller's
/// package shipment (SellerProduct). It is finished when its time is up or when FinishThisTask is
/// called; the owner is then told once.
/// </summary>
public class Job
{
    private long initialTime;
    private long timeRequired;
    private MapItem mapItem;
    private ProductionItem productionItem;
    private SellerProduct sellerProduct;
    private bool completed;

    public int ProgressionPart;
    public int ProgressionState;
    public bool ShowProgression;
    public bool FinishThisTaskBool;

    public Job(long _initialTime, long _timeRequired, MapItem owner)
    {
        initialTime = _initialTime;
        timeRequired = _timeRequired;
        mapItem = owner;
    }

    public Job(long _initialTime, long _timeRequired, ProductionItem owner)
    {
        initialTime = _initialTime;
        timeRequired = _timeRequired;
        productionItem = owner;
    }

    public Job(long _initialTime, long _timeRequired, SellerProduct owner)
    {
        initialTime = _initialTime;
        timeRequired = _timeRequired;
        sellerProduct = owner;
    }

    public bool IsCompleted { get { return completed; } }

    public long RemainingTime
    {
        get
        {
            if (FinishThisTaskBool)
            {
                return 0;
            }
            long left = initialTime + timeRequired - Util.getCurrentMillis(true);
            return left < 0 ? 0 : left;
        }
    }

    /// <summary>Share of the time done, 0 to 1.</summary>
    public float Progress
    {
        get
        {
            if (timeRequired <= 0)
            {
                return 1f;
            }
            return 1f - (float)RemainingTime / timeRequired;
        }
    }

    public bool IsFinished { get { return FinishThisTaskBool || RemainingTime <= 0; } }

    /// <summary>Ends the job now, whatever time is left.</summary>
    public void FinishThisTask()
    {
        FinishThisTaskBool = true;
        Complete();
    }

    /// <summary>Updates the progress figures; tells the owner and returns true once the time is up.</summary>
    public bool CheckFinished()
    {
        if (completed)
        {
            return true;
        }
        ProgressionState = (int)(Progress * 100);
        ProgressionPart = ProgressionState / 25;
        if (IsFinished)
        {
            Complete();
            return true;
        }
        return false;
    }

    private void Complete()
    {
        if (completed)
        {
            return;
        }
        completed = true;
        ProgressionState = 100;
        ProgressionPart = 4;
        ShowProgression = false;
        JobController.getInstance().removeJob(this);
        if (mapItem != null)
        {
            mapItem.OnJobFinished(this);
        }
        if (productionItem != null)
        {
            productionItem.OnJobFinished(this);
        }
        if (sellerProduct != null)
        {
            sellerProduct.OnJobFinished(this);
        }
    }

    public SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        n.Add("iniT", new SimpleJSON.JSONNumber(initialTime));
        n.Add("T_req", new SimpleJSON.JSONNumber(timeRequired));
        n.Add("progPart", new SimpleJSON.JSONNumber(ProgressionPart));
        n.Add("progrSte", new SimpleJSON.JSONNumber(ProgressionState));
        n.Add("showP", new SimpleJSON.JSONNumber(ShowProgression ? 1 : 0));
        n.Add("fnTa", new SimpleJSON.JSONNumber(FinishThisTaskBool ? 1 : 0));
        return n;
    }
}
