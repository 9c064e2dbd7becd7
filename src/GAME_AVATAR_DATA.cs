using UnityEngine;

/// <summary>
/// LoadAllAssets' avatar picture for one Game_Avatar.
/// </summary>
[System.Serializable]
public class GAME_AVATAR_DATA
{
    public Game_Avatar type;
    public Sprite sp;
}
