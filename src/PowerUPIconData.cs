using UnityEngine;

/// <summary>
/// LoadAllAssets' power-up icon for one POWERUP_TYPE.
/// </summary>
[System.Serializable]
public class PowerUPIconData
{
    public POWERUP_TYPE type;
    public Sprite sp;
}
