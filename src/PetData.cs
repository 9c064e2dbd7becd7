/// <summary>
/// A pet living in a dog or cat house on the map, saved in the inventory's "pets" list.
/// </summary>
public class PetData
{
    public FACTORY_TYPE houseType;
    /// <summary>UniqueId of the house the pet belongs to.</summary>
    public string houseId = string.Empty;
    public string name = string.Empty;

    public PetData(bool isDog)
    {
        houseType = isDog ? FACTORY_TYPE.DOG_HOUSE : FACTORY_TYPE.CAT_HOUSE;
    }

    public void setJosn(SimpleJSON.JSONNode node)
    {
        houseType = (FACTORY_TYPE)node["hT"].AsInt;
        houseId = (string)node["hId"] ?? string.Empty;
        name = (string)node["nm"] ?? string.Empty;
    }

    public SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        n.Add("hT", new SimpleJSON.JSONNumber((int)houseType));
        n.Add("hId", new SimpleJSON.JSONString(houseId));
        n.Add("nm", new SimpleJSON.JSONString(name));
        return n;
    }
}
