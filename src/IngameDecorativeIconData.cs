using UnityEngine;

/// <summary>
/// LoadAllAssets' in-store decorative icon for one INGAME_DECORATIVE_TYPE.
/// </summary>
[System.Serializable]
public class IngameDecorativeIconData
{
    public INGAME_DECORATIVE_TYPE type;
    public Sprite sp;
}
