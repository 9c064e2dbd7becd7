/// <summary>
/// GiftManager's entry for an XP level (-1 is the fallback for levels without their own).
/// </summary>
[System.Serializable]
public class GIFT
{
    public int XpLevel;
}
