/*
 * Stores one placed decorative tile: grid row and column, decoration type, flip flag and sprite
 * index. It converts to and from JSON and makes shallow copies.
 */
using System;
using SimpleJSON;

[Serializable]
public class TileData : ICloneable
{
	public int row;

	public int col;

	public Decorative_type typeUsed;

	public bool flip;

	public int spriteIndex;

	public TileData()
	{
	}

	public TileData(Decorative_type _typeUsed, bool flipId, int _spriteIndex)
	{
		typeUsed = _typeUsed;
		flip = flipId;
		spriteIndex = _spriteIndex;
	}

	public JSONObject getJson()
	{
		JSONObject jSONObject = new JSONObject();
		// Keys written here must match the ones SetJson reads. dec_type stores the enum as its
		// integer value.
		jSONObject.Add("dec_type", new JSONNumber((int)typeUsed));
		jSONObject.Add("flip", new JSONBool(flip));
		jSONObject.Add("spriteIndex", new JSONNumber(spriteIndex));
		jSONObject.Add("row", new JSONNumber(row));
		jSONObject.Add("col", new JSONNumber(col));
		return jSONObject;
	}

	public void SetJson(JSONNode jn)
	{
		typeUsed = (Decorative_type)jn["dec_type"].AsInt;
		flip = jn["flip"].AsBool;
		spriteIndex = jn["spriteIndex"].AsInt;
		row = jn["row"].AsInt;
		col = jn["col"].AsInt;
	}

	public object Clone()
	{
		// MemberwiseClone copies each field, and all of them are value types, so the copy shares
		// nothing with the original.
		return MemberwiseClone();
	}
}
