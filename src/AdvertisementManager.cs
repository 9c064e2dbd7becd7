using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The advertisements page (UI_PAGES_ID.Advertisements): the players whose shops are promoted, as the
/// server lists them. Opening it asks the server for the list; the rows are drawn when it arrives,
/// or at once with what is known when the request fails. A tap on a row visits that player.
/// </summary>
public class AdvertisementManager : MonoBehaviour
{

    public GameObject loadingObject;
    public GameObject noDataObject;
    public Transform listContent;
    public Text rowPrefab;

    private readonly System.Collections.Generic.List<Text> rows = new System.Collections.Generic.List<Text>();
    private bool waiting;

    public static AdvertisementManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }


    void OnEnable()
    {
        waiting = true;
        if (loadingObject != null)
        {
            loadingObject.SetActive(true);
        }
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.FETCH_ADVERTISEMENTS);
    }

    void Update()
    {
        if (waiting && PlayerProfile.AdvertisedFriends.Count > 0)
        {
            updateUI();
        }
    }

    public void updateUI()
    {
        waiting = false;
        if (loadingObject != null)
        {
            loadingObject.SetActive(false);
        }
        int count = PlayerProfile.AdvertisedFriends.Count;
        if (noDataObject != null)
        {
            noDataObject.SetActive(count == 0);
        }
        for (int i = 0; i < count && rowPrefab != null; i++)
        {
            if (i == rows.Count)
            {
                Text row = Instantiate<Text>(rowPrefab);
                row.transform.SetParent(listContent != null ? listContent : transform, false);
                int index = i;
                row.GetComponent<Button>().onClick.AddListener(() => visit(index));
                rows.Add(row);
            }
            FriendsProfile friend = PlayerProfile.AdvertisedFriends[i];
            rows[i].text = Util.AppendString(new string[] { friend.UserName, "  ", friend.XP_Lvl });
            rows[i].gameObject.SetActive(true);
        }
        for (int i = count; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(false);
        }
    }

    /// <summary>A tap on a row visits that player's town, as the social page's Visit does.</summary>
    public void visit(int index)
    {
        PlayerProfile.SelectedFriend = PlayerProfile.AdvertisedFriends[index];
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_VISIT_FIRENDS_PROFILE);
    }
}
