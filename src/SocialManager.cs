using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The social page of the map (UI_PAGES_ID.SocialUi): the player's picture, the three leaderboards
/// (0 global, 1 richest, 2 most liked) as the server answers them, a row per friend request and
/// friend (a tap selects it and shows friendPanel, whose actions visit, approve, remove or send a
/// gift to the selected one), and a row per gift received.
/// Instance is null until the page has been opened in the current scene.
/// </summary>
public class SocialManager : MonoBehaviour
{
    public const long GIFT_HOLD_MILLIS = 86400000L;

    private static readonly HTTP_STATE[] leaderBoards = { HTTP_STATE.GET_LEADER_BOARD_GLOBAL, HTTP_STATE.GET_LEADER_BOARD_RICHEST, HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED };

    /// <summary>The product (a PRODUCT_IDS number) chosen as the gift for the selected friend; -1 when none.</summary>
    public static int GiftSelectedIndex = -1;
    public static bool isAchivementHelpenabled;
    public static bool isTodoTaskHelpActivated;

    public Image profileImage;
    public GameObject achivementHelpObject;
    public GameObject giftPanel;
    public GameObject loadingObject;
    public GameObject noDataObject;
    public Transform listContent;
    public Text rowPrefab;
    public int SelectedTab;
    public Transform friendsContent;
    public Button friendRow;
    public GameObject friendPanel;
    public Transform giftsContent;
    public GiftRecieved giftRow;

    private readonly List<LeaderBoardItem>[] lists = new List<LeaderBoardItem>[3];
    private readonly List<Text> rows = new List<Text>();
    private readonly List<Button> friendRows = new List<Button>();
    private readonly List<GiftRecieved> giftRows = new List<GiftRecieved>();
    private FriendsProfile selected;

    public static SocialManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }


    void OnEnable()
    {
        setProfileImage();
        if (achivementHelpObject != null)
        {
            achivementHelpObject.SetActive(isAchivementHelpenabled);
        }
        isAchivementHelpenabled = false;
        if (friendPanel != null)
        {
            friendPanel.SetActive(false);
        }
        if (giftPanel != null)
        {
            giftPanel.SetActive(false);
        }
        showGifts();
        selectTab(SelectedTab);
    }

    void Update()
    {
        showFriends();
    }

    /// <summary>The requests received, then the friends, in the order of the rows.</summary>
    private static List<FriendsProfile> listedFriends()
    {
        List<FriendsProfile> list = new List<FriendsProfile>(PlayerProfile.UnApporvedFriends);
        list.AddRange(PlayerProfile.Friends);
        return list;
    }

    private void showFriends()
    {
        List<FriendsProfile> list = listedFriends();
        for (int i = 0; i < list.Count && friendRow != null; i++)
        {
            if (i == friendRows.Count)
            {
                Button row = Instantiate<Button>(friendRow);
                row.transform.SetParent(friendsContent, false);
                int index = i;
                row.onClick.AddListener(() => selectFriend(index));
                friendRows.Add(row);
            }
            friendRows[i].gameObject.SetActive(true);
            bool request = PlayerProfile.UnApporvedFriends.Contains(list[i]);
            friendRows[i].GetComponentInChildren<Text>().text = request ? Util.AppendString(list[i].UserName, " ", SupermallConstants.Friend_request_Recieved) : list[i].UserName;
        }
        for (int i = list.Count; i < friendRows.Count; i++)
        {
            friendRows[i].gameObject.SetActive(false);
        }
    }

    private void showGifts()
    {
        foreach (GiftRecieved row in giftRows)
        {
            Destroy(row.gameObject);
        }
        giftRows.Clear();
        for (int i = 0; i < PlayerProfile.GiftFromFriendsList.Count && giftRow != null; i++)
        {
            GiftRecieved row = Instantiate<GiftRecieved>(giftRow);
            row.transform.SetParent(giftsContent, false);
            row.setData(PlayerProfile.GiftFromFriendsList[i]);
            giftRows.Add(row);
        }
    }

    /// <summary>A tap on a row: its request or friend becomes the one friendPanel's actions apply to.</summary>
    public void selectFriend(int index)
    {
        selected = listedFriends()[index];
        friendPanel.SetActive(true);
    }

    public void visitFriend()
    {
        PlayerProfile.SelectedFriend = selected;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_VISIT_FIRENDS_PROFILE);
    }

    public void approveRequest()
    {
        PlayerProfile.apporveFriendId = selected.UserID;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.APPROVE_FRIEND);
    }

    /// <summary>Declines a request, or unfriends a friend.</summary>
    public void unFriend()
    {
        PlayerProfile.SelectedFriend = selected;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UN_FRIEND);
    }

    /// <summary>A product button of the gift panel; a friend already gifted within the hold time is refused.</summary>
    public void sendGift(int productId)
    {
        if (PlayerProfile.GiftSentUserList.Contains(selected.UserID))
        {
            ToastManager.Instance.addToast(TOST_TYPE.GIFT_ALREADY_SENT);
            return;
        }
        PlayerProfile.SelectedFriend = selected;
        GiftSelectedIndex = productId;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_GIFT_API);
    }

    /// <summary>Shows the player's photo for the photo avatars, else the chosen game avatar.</summary>
    public void setProfileImage()
    {
        if (profileImage == null)
        {
            return;
        }
        Game_Avatar avatar = PlayerProfile.getInstance().GameAvatar;
        if ((avatar == Game_Avatar.FACEBOOK || avatar == Game_Avatar.NONE) && PlayerProfile.ProfileImage != null)
        {
            profileImage.sprite = PlayerProfile.ProfileImage;
        }
        else if (LoadAllAssets.Instance != null)
        {
            profileImage.sprite = LoadAllAssets.getAvatarImage(avatar == Game_Avatar.FACEBOOK ? Game_Avatar.NONE : avatar, PlayerProfile.getInstance().AvtarId);
        }
    }

    /// <summary>A tab button: shows the board kept from the last answer, else asks the server for it.</summary>
    public void selectTab(int tab)
    {
        if (tab < 0 || tab >= lists.Length)
        {
            return;
        }
        SelectedTab = tab;
        if (lists[tab] != null)
        {
            showList(lists[tab]);
            return;
        }
        if (loadingObject != null)
        {
            loadingObject.SetActive(true);
        }
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(leaderBoards[tab]);
    }

    /// <summary>Takes a leaderboard answer (null when the request failed) and redraws it if its tab is showing.</summary>
    public void UpdateList(List<LeaderBoardItem> list, int tab)
    {
        if (tab < 0 || tab >= lists.Length)
        {
            return;
        }
        lists[tab] = list;
        if (tab == SelectedTab)
        {
            showList(list);
        }
    }

    private void showList(List<LeaderBoardItem> list)
    {
        if (loadingObject != null)
        {
            loadingObject.SetActive(false);
        }
        if (noDataObject != null)
        {
            noDataObject.SetActive(list == null || list.Count == 0);
        }
        int count = list == null ? 0 : list.Count;
        for (int i = 0; i < count && rowPrefab != null; i++)
        {
            if (i == rows.Count)
            {
                Text row = Instantiate<Text>(rowPrefab);
                row.transform.SetParent(listContent != null ? listContent : transform, false);
                rows.Add(row);
            }
            LeaderBoardItem item = list[i];
            rows[i].text = Util.AppendString(new string[] { item.Rank.ToString(), ". ", item.UserName, "  ", item.Value.ToString() });
            rows[i].gameObject.SetActive(true);
        }
        for (int i = count; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The server took the gift: the friend is remembered as gifted, the count of gifts sent goes up
    /// (the first one starts the 24 hour hold) and the choice is cleared.
    /// </summary>
    public void GiftSucessFullySend()
    {
        if (PlayerProfile.SelectedFriend != null)
        {
            PlayerProfile.addGiftSentUser(PlayerProfile.SelectedFriend.UserID);
        }
        PlayerProfile.GiftItemSendCount++;
        if (PlayerProfile.GiftHoldTime <= 0)
        {
            PlayerProfile.GiftHoldTime = Util.getCurrentMillis(true) + GIFT_HOLD_MILLIS;
        }
        PlayerPrefs.Save();
        GiftSelectedIndex = -1;
        if (giftPanel != null)
        {
            giftPanel.SetActive(false);
        }
    }
}
