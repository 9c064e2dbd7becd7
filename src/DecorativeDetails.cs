/// <summary>One decorative of the item tables (fences, roads, ...): unlock level, price and XP reward.</summary>
public class DecorativeDetails
{
    public Decorative_type TYPE;
    public string Name;
    public int UnlockLevel;
    public PRICE_TYPE PriceType = PRICE_TYPE.COINS;
    public int PricePerDecorative;
    public int XpToReward;
}
