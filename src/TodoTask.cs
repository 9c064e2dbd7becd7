using SimpleJSON;

/// <summary>
/// One entry of the to-do list: what to do (TaskType), for which item, and how many times; saved
/// in GameData's "todo" list.
/// </summary>
public class TodoTask
{
    public TaskType Type;
    public string Title;
    public string Message;
    public int Target;
    public int itemID;

    public TodoTask()
    {
    }

    public TodoTask(TaskType type, string title, string message, int target, int itemId)
    {
        Type = type;
        Title = title;
        Message = message;
        Target = target;
        itemID = itemId;
    }

    public int ItemID
    {
        get { return itemID; }
    }

    public JSONObject getJson()
    {
        JSONObject jc = new JSONObject();
        jc.Add("typ", new JSONNumber((int)Type));
        jc.Add("ttl", new JSONString(Title ?? string.Empty));
        jc.Add("msg", new JSONString(Message ?? string.Empty));
        jc.Add("trgt", new JSONNumber(Target));
        jc.Add("iId", new JSONNumber(itemID));
        return jc;
    }

    public void setJson(JSONObject jc)
    {
        Type = (TaskType)jc["typ"].AsInt;
        Title = (string)jc["ttl"];
        Message = (string)jc["msg"];
        Target = jc["trgt"].AsInt;
        itemID = jc["iId"].AsInt;
    }
}
