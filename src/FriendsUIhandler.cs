using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The friends scene's page for the friend being visited: their roadside shop (shopUI) and the
/// like / friend-request buttons with the likes count, shown as the server's answers set them.
/// </summary>
public class FriendsUIhandler : MonoBehaviour
{
    public RoadsideShopUi shopUI;
    public Button likeButton;
    public Text likesText;
    public GameObject likedMark;
    public GameObject addFriendButton;
    public GameObject requestSentMark;

    void Awake()
    {
        if (shopUI == null)
        {
            GameObject shop = new GameObject("FriendShop");
            shop.SetActive(false);
            shop.transform.SetParent(transform, false);
            shopUI = shop.AddComponent<RoadsideShopUi>();
            shopUI.friendsShop = true;
        }
        SceneManager.sceneLoaded += onSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= onSceneLoaded;
    }

    /// <summary>One made on demand outside a scene (kept on load) gives way to the next scene's own.</summary>
    private void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (gameObject.scene.name == "DontDestroyOnLoad")
        {
            Destroy(gameObject);
        }
    }

    /// <summary>Asks whether this player's friend request to the friend is still waiting.</summary>
    void Start()
    {
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS_FOR_USER);
    }

    void Update()
    {
        updateLikeButtonUi();
    }

    public void like()
    {
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.LIKE_USER_STATUS);
    }

    public void addFriend()
    {
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.ADD_CUSTOM_FRIEND);
    }

    public void updateLikeButtonUi()
    {
        FriendsProfile friend = PlayerProfile.SelectedFriend;
        if (friend == null)
        {
            return;
        }
        if (likesText != null)
        {
            likesText.text = friend.LikesCount.ToString();
        }
        if (likeButton != null)
        {
            likeButton.interactable = !friend.IsLiked;
        }
        if (likedMark != null)
        {
            likedMark.SetActive(friend.IsLiked);
        }
        bool isFriend = PlayerProfile.isAlreadyAFriend(friend) || PlayerProfile.isAlreadyAFriendUnapproved(friend);
        if (addFriendButton != null)
        {
            addFriendButton.SetActive(!isFriend && !friend.IsFriendRequestSent);
        }
        if (requestSentMark != null)
        {
            requestSentMark.SetActive(friend.IsFriendRequestSent);
        }
    }
}
