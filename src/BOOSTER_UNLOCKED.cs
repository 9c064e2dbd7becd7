/// <summary>
/// GiftManager's entry: the XP level from which a booster can be used.
/// </summary>
[System.Serializable]
public class BOOSTER_UNLOCKED
{
    public POWERUP_TYPE type;
    public int XpLevel;
}
