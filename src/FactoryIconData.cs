using UnityEngine;

/// <summary>
/// LoadAllAssets' factory icon for one FACTORY_TYPE.
/// </summary>
[System.Serializable]
public class FactoryIconData
{
    public FACTORY_TYPE type;
    public Sprite sp;
}
