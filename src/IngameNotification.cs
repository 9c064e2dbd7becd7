using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notification about another user that can also receive that user's downloaded picture.
/// </summary>
public class IngameNotification : HttpRequestCallback
{
    NOTIFICATION_TYPE type;
    string userName;
    string userId;
    Image img;
    string userImageUrl;
    string messege;
    int coinsEarned;
    AVTAR_ID avtarId;
    Game_Avatar gameavtarId;

    public IngameNotification(string _userName, string _picUrl, string _messege, int _coinsEarned, string _userID, Image _img, AVTAR_ID _avtarId, Game_Avatar _gameavtarId, NOTIFICATION_TYPE _type)
    {
        userName = _userName;
        userImageUrl = _picUrl;
        messege = _messege;
        coinsEarned = _coinsEarned;
        userId = _userID;
        img = _img;
        avtarId = _avtarId;
        gameavtarId = _gameavtarId;
        type = _type;
    }

    public NOTIFICATION_TYPE Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Gets the name of the user.
    /// </summary>
    /// <value>The name of the user.</value>
    public string UserName
    {
        get
        {
            return userName;
        }
    }
    /// <summary>
    /// Gets the user identifier.
    /// </summary>
    /// <value>The user identifier.</value>
    public string UserId
    {
        get
        {
            return userId;
        }
    }
    /// <summary>
    /// Gets the user image URL.
    /// </summary>
    /// <value>The user image URL.</value>
    public string UserImageUrl
    {
        get
        {
            return userImageUrl;
        }
    }
    /// <summary>
    /// Gets the messege.
    /// </summary>
    /// <value>The messege.</value>
    public string Messege
    {
        get
        {
            return messege;
        }
    }

    /// <summary>
    /// Gets the number of coins earned.
    /// </summary>
    /// <value>The coins earned.</value>
    public int CoinsEarned
    {
        get
        {
            return coinsEarned;
        }
    }
    public AVTAR_ID AvtarId
    {
        get
        {
            return avtarId;
        }
    }
    public Game_Avatar GameAvtarId
    {
        get
        {
            return gameavtarId;
        }
    }

    /// <summary>
    /// The sprite is cached under userId even when it is null, because this override, unlike
    /// DownloadCallback, does not check the sprite.
    /// </summary>
    public override void ImageDownloaded(Sprite sp)
    {
        if (img != null)
        {
            img.sprite = sp;
        }
        PlayerProfile.addUserPhoto(userId, sp);

    }
}
