using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Another player as the social screens see them: id, name, level, picture, avatar, likes, their
/// sale slots, the friend-request state and, for an entry of the gift list, the gift they sent.
/// </summary>
[Serializable]
public class FriendsProfile
{
    public const string KEY_PIC_URL = "picUrl", KEY_AVTAR_ID = "AvtarId", KEY_WALLET = "Wallet";
    public const string KEY_GIFT_AUTO_ID = "giftAutoId", KEY_GIFT_PRODUCT = "productId", KEY_GIFT_GEMS = "gems", KEY_APP_INVITE = "appInvite";

    public string UserID = string.Empty;
    public string UserName = string.Empty;
    public string XP_Lvl = "1";
    public string PicUrl = "None";
    public AVTAR_ID AvtarId;
    public Game_Avatar GameAvatar = Game_Avatar.NONE;
    public int LikesCount;
    public bool IsLiked;
    public bool IsFriendRequestSent;
    public List<SaleSlot> SaleSlots = new List<SaleSlot>();

    public string GiftAutoId;
    public PRODUCT_IDS GiftProductId = PRODUCT_IDS.NONE;
    public int GiftGemsCount;
    public bool isApplInviteGift;

    /// <summary>
    /// Reads a profile as the server sends it; keys that are absent keep their defaults.
    /// </summary>
    public void setData(JSONNode n)
    {
        if (n == null)
        {
            return;
        }
        if (n[MiveRiaConstants.ATTRIBUTE_USER_ID] != null)
        {
            UserID = (string)n[MiveRiaConstants.ATTRIBUTE_USER_ID];
        }
        if (n[MiveRiaConstants.ATTRIBUTE_USER_NAME] != null)
        {
            UserName = (string)n[MiveRiaConstants.ATTRIBUTE_USER_NAME];
        }
        if (n[MiveRiaConstants.ATTRIBUTE_XP_LVL] != null)
        {
            XP_Lvl = (string)n[MiveRiaConstants.ATTRIBUTE_XP_LVL];
        }
        if (n[KEY_PIC_URL] != null)
        {
            PicUrl = (string)n[KEY_PIC_URL];
        }
        if (n[KEY_AVTAR_ID] != null)
        {
            AvtarId = (AVTAR_ID)n[KEY_AVTAR_ID].AsInt;
        }
        if (n[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR] != null)
        {
            GameAvatar = (Game_Avatar)n[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR].AsInt;
        }
        if (n[MiveRiaConstants.ATTRIBUTE_likes] != null)
        {
            LikesCount = n[MiveRiaConstants.ATTRIBUTE_likes].AsInt;
        }
        setSaleSlots(n[KEY_WALLET]);
    }

    /// <summary>
    /// Reads an entry of the received-gifts list: the sender's profile and the gift.
    /// </summary>
    public void setGiftData(JSONNode n)
    {
        setData(n);
        GiftAutoId = (string)n[KEY_GIFT_AUTO_ID];
        GiftProductId = n[KEY_GIFT_PRODUCT] == null ? PRODUCT_IDS.NONE : (PRODUCT_IDS)n[KEY_GIFT_PRODUCT].AsInt;
        GiftGemsCount = n[KEY_GIFT_GEMS].AsInt;
        isApplInviteGift = n[KEY_APP_INVITE].AsBool;
    }

    /// <summary>
    /// Takes the slots of a wallet node (an object or a string holding one); no wallet leaves them.
    /// </summary>
    public void setSaleSlots(JSONNode wallet)
    {
        List<SaleSlot> slots = SaleSlot.fromWallet(wallet);
        if (slots != null)
        {
            SaleSlots = slots;
        }
    }

    public void setSaleSlot(JSONObject wallet)
    {
        setSaleSlots(wallet);
    }
}
