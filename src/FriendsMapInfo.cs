using SimpleJSON;

/// <summary>
/// A visited friend's town, as loaded from the friend's stored data: the game data tree (same
/// layout as GameData's save) with the friend's name, level and coins read from it, and the
/// friend's demand, tree and seller stores.
/// </summary>
public class FriendsMapInfo
{
    private static FriendsMapInfo instance;

    public JSONNode GameData;
    public string Name;
    public int XpLevel;
    public float Coins;
    public int CurrentDay;
    public DemandGenerationDetails DemandGenerationDetails;
    public TreeSetDataController TreeSetData;
    public SellerManagement SellerManagement;

    public static FriendsMapInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FriendsMapInfo();
            }
            return instance;
        }
    }

    public static void setNull()
    {
        instance = null;
    }

    public void setJson(JSONNode gameData)
    {
        GameData = gameData;
        if (gameData == null)
        {
            return;
        }
        Name = (string)gameData["nme"];
        XpLevel = gameData["xp"].AsInt;
        Coins = gameData["cns"].AsFloat;
        CurrentDay = gameData["cD"].AsInt;
    }

    public void setDemandGenerationDetails(DemandGenerationDetails details)
    {
        DemandGenerationDetails = details;
    }

    public void setTresetData(TreeSetDataController treeSet)
    {
        TreeSetData = treeSet;
    }

    public void setSelelrmanagementData(SellerManagement sellerManagement)
    {
        SellerManagement = sellerManagement;
    }
}
