using UnityEngine;

/// <summary>
/// LoadAllAssets' decorative icon for one Decorative_type.
/// </summary>
[System.Serializable]
public class DecorativeIconData
{
    public Decorative_type type;
    public Sprite sp;
}
