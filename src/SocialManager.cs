using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The social page of the map (UI_PAGES_ID.SocialUi): the player's picture, the three leaderboards
/// (0 global, 1 richest, 2 most liked) as the server answers them, and the gift sent to a friend.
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

    private readonly List<LeaderBoardItem>[] lists = new List<LeaderBoardItem>[3];
    private readonly List<Text> rows = new List<Text>();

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
