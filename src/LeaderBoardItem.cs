using SimpleJSON;

/// <summary>
/// One row of a leaderboard: the player and the score the board ranks by (XP level for the
/// global board, coins for the richest, likes for the most liked).
/// </summary>
public class LeaderBoardItem
{
    public const string KEY_RANK = "rank", KEY_COINS = "coins";

    public LeaderboardItemType Type;
    public string UserId;
    public string UserName;
    public string PicUrl = "None";
    public AVTAR_ID AvtarId;
    public Game_Avatar GameAvatar = Game_Avatar.NONE;
    public int Rank;
    public int XpLevel;
    public long Value;

    public void setJson(LeaderboardItemType type, JSONNode n)
    {
        Type = type;
        UserId = (string)n[MiveRiaConstants.ATTRIBUTE_USER_ID];
        UserName = Util.getUserName((string)n[MiveRiaConstants.ATTRIBUTE_USER_NAME], UserId);
        if (n[FriendsProfile.KEY_PIC_URL] != null)
        {
            PicUrl = (string)n[FriendsProfile.KEY_PIC_URL];
        }
        AvtarId = (AVTAR_ID)n[FriendsProfile.KEY_AVTAR_ID].AsInt;
        GameAvatar = (Game_Avatar)n[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR].AsInt;
        Rank = n[KEY_RANK].AsInt;
        XpLevel = n[MiveRiaConstants.ATTRIBUTE_XP_LVL].AsInt;
        switch (type)
        {
            case LeaderboardItemType.Richest:
                Value = n[KEY_COINS].AsLong;
                break;
            case LeaderboardItemType.MostLiked:
                Value = n[MiveRiaConstants.ATTRIBUTE_likes].AsLong;
                break;
            default:
                Value = XpLevel;
                break;
        }
    }
}
