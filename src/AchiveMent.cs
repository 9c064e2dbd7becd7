/*
 * Tracks one tiered achievement: it counts progress, reports the current tier's target and
 * rewards, and saves and restores all of its state as JSON. targetIndex picks the tier, and tier()
 * limits it so reads past the last tier return the last entry, while empty arrays return 0.
 * IsReadyToClaim compares CurrentCount with that target, and CompareTo uses it to sort. getJson
 * and setJson use the same short keys, so a saved achievement comes back at the same tier with the
 * same count.
 */
using System;
using SimpleJSON;

/// <summary>
/// An achievement with rising tiers: each tier has a target count and a gem and XP reward.
/// Progress keeps counting; claiming moves to the next tier, and past the last tier it stays
/// claimed. Saved in GameData's "todo" list.
/// </summary>
public class AchiveMent : IComparable<AchiveMent>
{
    public TaskType Type;
    public string Title;
    public string Message;
    public int itemID;
    public ACHIVEMENT_ID ID;
    public int CurrentCount;
    public bool Claimed;
    public bool GAchUnlocked;
    /// <summary>
    /// These three arrays are read by tier index. They start empty, so an achievement made with the
    /// parameterless constructor reports 0 for its target and rewards, and while unclaimed it
    /// counts as ready to claim.
    /// </summary>
    private int[] targets = new int[0];
    private int[] gemRewards = new int[0];
    private int[] xpRewards = new int[0];
    private int targetIndex;

    public AchiveMent()
    {
    }

    public AchiveMent(TaskType type, string title, string message, int[] _targets, int itemId, int[] _gemRewards, int[] _xpRewards, ACHIVEMENT_ID id)
    {
        Type = type;
        Title = title;
        Message = message;
        targets = _targets;
        itemID = itemId;
        gemRewards = _gemRewards;
        xpRewards = _xpRewards;
        ID = id;
    }

    public int ItemID
    {
        get { return itemID; }
    }

    public int TarrgetIndex
    {
        get { return targetIndex; }
    }

    public int TargetLength
    {
        get { return targets.Length; }
    }

    /// <summary>
    /// The index has no upper bound and can pass TargetLength; tier() limits every read.
    /// </summary>
    public void TarrgetIndexIncrement()
    {
        targetIndex++;
    }

    private static int tier(int[] values, int index)
    {
        if (values.Length == 0)
        {
            return 0;
        }
        // With values {10, 50, 100} and index 4, Math.Min(4, 2) gives 2, so the result is 100.
        return values[Math.Min(index, values.Length - 1)];
    }

    /// <summary>
    /// The current tier's target; after the last tier, the last one.
    /// </summary>
    public int Target
    {
        get { return tier(targets, targetIndex); }
    }

    public int GemReward
    {
        get { return tier(gemRewards, targetIndex); }
    }

    public int XpReward
    {
        get { return tier(xpRewards, targetIndex); }
    }

    public bool IsReadyToClaim
    {
        // With a target of 50, a count of 50 or more makes an unclaimed achievement ready.
        get { return !Claimed && CurrentCount >= Target; }
    }

    /// <summary>
    /// Ready to claim first, then those in progress, then those claimed for good; same group by id.
    /// </summary>
    public int CompareTo(AchiveMent other)
    {
        int group = rank().CompareTo(other.rank());
        // Within a group, the numeric ID decides the order, so the sort stays the same between
        // calls.
        return group != 0 ? group : ((int)ID).CompareTo((int)other.ID);
    }

    private int rank()
    {
        // Ready gets 0, in progress gets 1 and claimed gets 2, so an ascending sort puts claimable
        // achievements first.
        return IsReadyToClaim ? 0 : (Claimed ? 2 : 1);
    }

    private static JSONArray toArray(int[] values)
    {
        JSONArray arr = new JSONArray();
        for (int i = 0; i < values.Length; i++)
        {
            arr.Add(new JSONNumber(values[i]));
        }
        return arr;
    }

    private static int[] fromArray(JSONArray arr)
    {
        int[] values = new int[arr.Count];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = arr[i].AsInt;
        }
        return values;
    }

    public JSONObject getJson()
    {
        JSONObject jc = new JSONObject();
        jc.Add("typ", new JSONNumber((int)Type));
        // A null title or message is saved as an empty string.
        jc.Add("ttl", new JSONString(Title ?? string.Empty));
        jc.Add("msg", new JSONString(Message ?? string.Empty));
        jc.Add("iId", new JSONNumber(itemID));
        jc.Add("id", new JSONNumber((int)ID));
        jc.Add("cnt", new JSONNumber(CurrentCount));
        jc.Add("clmd", new JSONNumber(Claimed ? 1 : 0));
        jc.Add("gAch", new JSONNumber(GAchUnlocked ? 1 : 0));
        jc.Add("tIdx", new JSONNumber(targetIndex));
        jc.Add("trgts", toArray(targets));
        jc.Add("gems", toArray(gemRewards));
        jc.Add("xps", toArray(xpRewards));
        return jc;
    }

    /// <summary>
    /// The keys must match those written by getJson. targetIndex is restored as saved, with no
    /// check against the array lengths.
    /// </summary>
    public void setJson(JSONObject jc)
    {
        Type = (TaskType)jc["typ"].AsInt;
        Title = (string)jc["ttl"];
        Message = (string)jc["msg"];
        itemID = jc["iId"].AsInt;
        ID = (ACHIVEMENT_ID)jc["id"].AsInt;
        CurrentCount = jc["cnt"].AsInt;
        Claimed = jc["clmd"].AsInt == 1;
        GAchUnlocked = jc["gAch"].AsInt == 1;
        targetIndex = jc["tIdx"].AsInt;
        targets = fromArray(jc["trgts"].AsArray);
        gemRewards = fromArray(jc["gems"].AsArray);
        xpRewards = fromArray(jc["xps"].AsArray);
    }
}
