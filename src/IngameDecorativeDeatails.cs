/// <summary>One decoration of the store (in-game decoratives): how it is paid, its price and XP reward.</summary>
public class IngameDecorativeDeatails
{
    public INGAME_DECORATIVE_TYPE TYPE;
    public string Name;
    public BUY_TYPE buyType = BUY_TYPE.COIN;
    public int PricePerDecorative;
    public int XpToReward;
}
