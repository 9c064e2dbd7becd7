using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The player's server profile (id, picture, sign-in ids, avatar, sale slots, save version) kept
/// in a BinaryFormatter file under AdsManager.FilePath, and the social state of the session:
/// friends, friend requests, received gifts, likes and cached photos (static, fetched again
/// from the server each session; likes and gift limits are kept in PlayerPrefs).
/// </summary>
[Serializable]
public class PlayerProfile
{
    public const string FileName = "PlayerProfile.dat";
    public const string GIFT_USER_LIST_KEY = "GiftUserList";

    private static PlayerProfile instance;

    public string UserID;
    public string Picture_url = "None";
    public string Fbid;
    public string Googleid;
    public Game_Avatar GameAvatar = Game_Avatar.NONE;
    public int DataGlobalVersion;
    public long LastSavedTime;
    public int CurrentXp;
    public byte[] RawProfileImageData;
    public List<SaleSlot> SaleSlots = new List<SaleSlot>();
    public bool AllSlotsSold;
    public bool CornAndWheatOnSale;

    public static int DefaultSlotsCount = 3;
    public static Sprite ProfileImage;
    public static FriendsProfile SelectedFriend;
    public static FriendsProfile defaultFriend;
    public static string defaultFriendId;
    public static string apporveFriendId;
    public static string RemoveGiftAutoId;
    public static List<FriendsProfile> Friends = new List<FriendsProfile>();
    public static List<FriendsProfile> UnApporvedFriends = new List<FriendsProfile>();
    public static List<FriendsProfile> AdvertisedFriends = new List<FriendsProfile>();
    public static List<FriendsProfile> GiftFromFriendsList = new List<FriendsProfile>();
    public static List<string> GiftSentUserList = new List<string>();
    private static Dictionary<string, Sprite> userPhotos = new Dictionary<string, Sprite>();
    private static int likesCount;
    private static int giftItemSendCount;
    private static long giftHoldTime;

    public static string FilePath
    {
        get { return AdsManager.FilePath + FileName; }
    }

    /// <summary>
    /// Reads the saved profile the first time; a missing or unreadable file gives a new one.
    /// </summary>
    public static PlayerProfile getInstance()
    {
        if (instance == null)
        {
            try
            {
                instance = Util.ReadFromBinaryFile<PlayerProfile>(FilePath);
            }
            catch (Exception e)
            {
                Debug.Log("PlayerProfile read failed: " + e.Message);
            }
            if (instance == null)
            {
                instance = new PlayerProfile();
            }
            if (instance.SaleSlots == null)
            {
                instance.SaleSlots = new List<SaleSlot>();
            }
            instance.fillDefaultSlots();
        }
        return instance;
    }

    public static void setNull()
    {
        instance = null;
    }

    /// <summary>
    /// Stamps the save time and the current level, then writes the profile.
    /// </summary>
    public void saveData()
    {
        LastSavedTime = Util.getCurrentMillis(true);
        CurrentXp = XP.CurrentXP;
        Util.WriteToBinaryFile<PlayerProfile>(FilePath, this, false);
    }

    public string UserName
    {
        get { return Util.getUserName(XP.Name, UserID); }
    }

    public AVTAR_ID AvtarId
    {
        get { return Game.GameData.AvtarID; }
        set { Game.GameData.AvtarID = value; }
    }

    #region Sale slots
    /// <summary>
    /// The sale slots as the "Wallet" object sent to the server and to friends.
    /// </summary>
    public JSONObject getJson()
    {
        return SaleSlot.toWallet(SaleSlots);
    }

    /// <summary>
    /// Takes the wallet's slots. From the server, a wallet without slots keeps the local ones, so
    /// slots not yet uploaded are not lost.
    /// </summary>
    public void setJson(JSONNode wallet, bool fromServer = false)
    {
        List<SaleSlot> slots = SaleSlot.fromWallet(wallet);
        if (slots == null || (fromServer && slots.Count == 0))
        {
            return;
        }
        SaleSlots = slots;
        fillDefaultSlots();
        handleAllSlotsSoldVariable();
        handleCornAndWheatStatus();
    }

    public void setSaleSlot(JSONObject wallet)
    {
        setJson(wallet);
    }

    /// <summary>
    /// The server's default slot count, e.g. "3"; the player always has at least that many.
    /// </summary>
    public static void resetSlotContrains(string defaultSlots)
    {
        int count;
        if (int.TryParse(defaultSlots, out count) && count > 0)
        {
            DefaultSlotsCount = count;
            if (instance != null)
            {
                instance.fillDefaultSlots();
            }
        }
    }

    private void fillDefaultSlots()
    {
        while (SaleSlots.Count < DefaultSlotsCount)
        {
            SaleSlots.Add(new SaleSlot());
        }
    }

    /// <summary>
    /// True when nothing is left waiting for a buyer: every slot is empty or sold.
    /// </summary>
    public void handleAllSlotsSoldVariable()
    {
        AllSlotsSold = true;
        for (int i = 0; i < SaleSlots.Count; i++)
        {
            if (!SaleSlots[i].IsEmpty && !SaleSlots[i].IsSold && SaleSlots[i].Qty > 0)
            {
                AllSlotsSold = false;
                break;
            }
        }
    }

    /// <summary>
    /// True while an unsold slot offers corn or wheat, the crops friends need most.
    /// </summary>
    public void handleCornAndWheatStatus()
    {
        CornAndWheatOnSale = false;
        for (int i = 0; i < SaleSlots.Count; i++)
        {
            SaleSlot slot = SaleSlots[i];
            if (slot.IsEmpty || slot.IsSold)
            {
                continue;
            }
            ProductInfo info = Inventory.GetProduct(slot.ItemToBeSold);
            if (info != null && info.Name != null && (info.Name.Equals("Corn", StringComparison.OrdinalIgnoreCase) || info.Name.Equals("Wheat", StringComparison.OrdinalIgnoreCase)))
            {
                CornAndWheatOnSale = true;
                break;
            }
        }
    }
    #endregion

    #region Photos and likes
    public static void addUserPhoto(string userId, Sprite sp)
    {
        if (userId == null)
        {
            return;
        }
        userPhotos[userId] = sp;
    }

    public static Sprite getUserPhoto(string userId)
    {
        Sprite sp = null;
        if (userId != null)
        {
            userPhotos.TryGetValue(userId, out sp);
        }
        return sp;
    }

    public static int LikesCount
    {
        get { return likesCount; }
        set
        {
            likesCount = value;
            PlayerPrefs.SetInt(MiveRiaConstants.ATTRIBUTE_likes, value);
        }
    }
    #endregion

    #region Friends
    public static FriendsProfile getFriendForUserID(string userId)
    {
        return find(Friends, userId);
    }

    private static FriendsProfile find(List<FriendsProfile> list, string userId)
    {
        if (userId == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (userId.Equals(list[i].UserID))
            {
                return list[i];
            }
        }
        return null;
    }

    private static bool remove(List<FriendsProfile> list, string userId)
    {
        FriendsProfile p = find(list, userId);
        return p != null && list.Remove(p);
    }

    private static void addProfiles(List<FriendsProfile> list, JSONArray arr)
    {
        if (arr == null)
        {
            return;
        }
        for (int i = 0; i < arr.Count; i++)
        {
            FriendsProfile p = new FriendsProfile();
            p.setData(arr[i]);
            if (!string.IsNullOrEmpty(p.UserID) && find(list, p.UserID) == null)
            {
                list.Add(p);
            }
        }
    }

    /// <summary>
    /// Friends from the sign-in service.
    /// </summary>
    public static void addFriends(JSONArray friends)
    {
        addProfiles(Friends, friends);
    }

    /// <summary>
    /// Friends made in the game whose request was approved.
    /// </summary>
    public static void addCustomFriends(JSONArray friends)
    {
        addProfiles(Friends, friends);
        for (int i = 0; i < Friends.Count; i++)
        {
            remove(UnApporvedFriends, Friends[i].UserID);
        }
    }

    /// <summary>
    /// Requests received and not yet answered.
    /// </summary>
    public static void addunApprovedFriends(JSONArray friends)
    {
        addProfiles(UnApporvedFriends, friends);
        for (int i = UnApporvedFriends.Count - 1; i >= 0; i--)
        {
            if (find(Friends, UnApporvedFriends[i].UserID) != null)
            {
                UnApporvedFriends.RemoveAt(i);
            }
        }
    }

    public static void addunApprovedFriend(FriendsProfile friend)
    {
        if (friend != null && find(UnApporvedFriends, friend.UserID) == null && find(Friends, friend.UserID) == null)
        {
            UnApporvedFriends.Add(friend);
        }
    }

    /// <summary>
    /// The other player approved this player's request.
    /// </summary>
    public static void addApporvedFriend(FriendsProfile friend)
    {
        if (friend == null)
        {
            return;
        }
        remove(UnApporvedFriends, friend.UserID);
        if (find(Friends, friend.UserID) == null)
        {
            Friends.Add(friend);
        }
        if (SelectedFriend != null && friend.UserID.Equals(SelectedFriend.UserID))
        {
            SelectedFriend.IsFriendRequestSent = false;
        }
    }

    /// <summary>
    /// This player approved a received request.
    /// </summary>
    public static void approveFriend(string userId)
    {
        FriendsProfile p = find(UnApporvedFriends, userId);
        if (p == null)
        {
            return;
        }
        UnApporvedFriends.Remove(p);
        if (find(Friends, userId) == null)
        {
            Friends.Add(p);
        }
    }

    public static void declineRequest(string userId)
    {
        remove(UnApporvedFriends, userId);
    }

    public static void removeFriend(string userId)
    {
        remove(Friends, userId);
    }

    public static bool isAlreadyAFriend(FriendsProfile friend)
    {
        return friend != null && find(Friends, friend.UserID) != null;
    }

    public static bool isAlreadyAFriendUnapproved(FriendsProfile friend)
    {
        return friend != null && find(UnApporvedFriends, friend.UserID) != null;
    }

    /// <summary>
    /// True when the other player's list of unanswered requests holds this player's id.
    /// </summary>
    public static bool isAlreadyFriendRequestSent(JSONArray unApprovedOfUser, string userId)
    {
        if (unApprovedOfUser == null || userId == null)
        {
            return false;
        }
        for (int i = 0; i < unApprovedOfUser.Count; i++)
        {
            if (userId.Equals((string)unApprovedOfUser[i][MiveRiaConstants.ATTRIBUTE_USER_ID]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The game's own friend, shown first in the list.
    /// </summary>
    public static void addDefaultFriend()
    {
        if (defaultFriend == null || string.IsNullOrEmpty(defaultFriend.UserID))
        {
            return;
        }
        remove(Friends, defaultFriend.UserID);
        Friends.Insert(0, defaultFriend);
    }

    public static void removeDefaultFriend()
    {
        if (defaultFriend != null)
        {
            Friends.Remove(defaultFriend);
        }
        remove(Friends, defaultFriendId);
    }

    public static void addAdvertisedFriends(JSONArray advertisements)
    {
        AdvertisedFriends.Clear();
        addProfiles(AdvertisedFriends, advertisements);
    }
    #endregion

    #region Gifts
    /// <summary>
    /// Gifts sent to this player. A gift already consumed here (RemoveGiftAutoId) is left out.
    /// </summary>
    public static void addGiftSendFriends(JSONArray gifts)
    {
        GiftFromFriendsList.Clear();
        if (gifts == null)
        {
            return;
        }
        for (int i = 0; i < gifts.Count; i++)
        {
            FriendsProfile p = new FriendsProfile();
            p.setGiftData(gifts[i]);
            if (p.GiftAutoId != null && p.GiftAutoId.Equals(RemoveGiftAutoId))
            {
                continue;
            }
            GiftFromFriendsList.Add(p);
        }
    }

    private static void removeGift(string userId, string giftAutoId)
    {
        for (int i = 0; i < GiftFromFriendsList.Count; i++)
        {
            FriendsProfile p = GiftFromFriendsList[i];
            if (p.UserID == userId && p.GiftAutoId == giftAutoId)
            {
                GiftFromFriendsList.RemoveAt(i);
                return;
            }
        }
    }

    public static void approveGift(string userId, string giftAutoId)
    {
        removeGift(userId, giftAutoId);
    }

    public static void declineGift(string userId, string giftAutoId)
    {
        removeGift(userId, giftAutoId);
    }

    public static int GiftItemSendCount
    {
        get { return giftItemSendCount; }
        set
        {
            giftItemSendCount = value;
            PlayerPrefs.SetInt(MiveRiaConstants.ATTRIBUTE_GiftSentCount, value);
        }
    }

    /// <summary>
    /// Time in ms until which the gifts sent count against the limit.
    /// </summary>
    public static long GiftHoldTime
    {
        get { return giftHoldTime; }
        set
        {
            giftHoldTime = value;
            PlayerPrefs.SetString(MiveRiaConstants.ATTRIBUTE_GiftHoldTime, value.ToString());
        }
    }

    /// <summary>
    /// Records a friend this player sent a gift to.
    /// </summary>
    public static void addGiftSentUser(string userId)
    {
        if (userId != null && !GiftSentUserList.Contains(userId))
        {
            GiftSentUserList.Add(userId);
            PlayerPrefs.SetString(GIFT_USER_LIST_KEY, string.Join(",", GiftSentUserList.ToArray()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Loads the friends gifted within the hold time; once it has passed, the list and count
    /// start again.
    /// </summary>
    public static void loadGiftUserList()
    {
        GiftSentUserList.Clear();
        if (giftHoldTime > 0 && Util.getCurrentMillis(true) >= giftHoldTime)
        {
            PlayerPrefs.SetString(GIFT_USER_LIST_KEY, string.Empty);
            GiftItemSendCount = 0;
            GiftHoldTime = 0;
            PlayerPrefs.Save();
            return;
        }
        string saved = PlayerPrefs.GetString(GIFT_USER_LIST_KEY, string.Empty);
        foreach (string id in saved.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            GiftSentUserList.Add(id);
        }
    }
    #endregion
}
