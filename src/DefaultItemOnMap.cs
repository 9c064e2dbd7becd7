/// <summary>An item the map starts with (set in the map scene): its type and cell.</summary>
[System.Serializable]
public class DefaultItemOnMap
{
    public FACTORY_TYPE type;
    public Decorative_type decorativeType;
    public int row;
    public int col;
}
