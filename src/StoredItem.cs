/// <summary>Items taken off the map and kept in storage: how many of one factory or decorative type.</summary>
public class StoredItem
{
    public FACTORY_TYPE factoryType;
    public Decorative_type decorativeType;
    public int count;
}
