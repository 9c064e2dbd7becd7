/*
 * Queues incoming notices and shows them one after another on a single banner. addNotification
 * enqueues a notice and starts the display when nothing is showing. Update counts down timeLeft,
 * and showNext then swaps in the next notice or hides the banner once the queue is empty. A
 * non-null current means the banner is showing a notice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game banner for push messages (friend requests, likes): notices wait in a queue and are shown
/// one at a time for showTime seconds. A notice of type 1 shows the sender's picture, a downloaded
/// photo when they have one, else their avatar.
/// </summary>
public class InGamePushNotifierHandler : MonoBehaviour
{
    public GameObject banner;
    public Text nameText;
    public Text messegeText;
    public Image userImage;
    public float showTime = 3f;

    private readonly Queue<IngameNotification> pending = new Queue<IngameNotification>();
    /// <summary>
    /// Runs in step with pending: every Enqueue and Dequeue is paired, so the nth type belongs to
    /// the nth notice. Letting one queue advance alone would show or hide pictures for the wrong
    /// notices.
    /// </summary>
    private readonly Queue<int> pendingTypes = new Queue<int>();
    private IngameNotification current;
    private float timeLeft;

    void Start()
    {
        // addNotification may already have shown a notice before Start runs, and hiding the banner
        // then would blank it.
        if (current == null)
        {
            banner.SetActive(false);
        }
    }

    public void addNotification(string userName, string picUrl, string messege, int type = 0, string userId = null,
        AVTAR_ID avatarId = AVTAR_ID.BOY, Game_Avatar _game_Avatar = Game_Avatar.NONE,
        NOTIFICATION_TYPE notifiationtType = NOTIFICATION_TYPE.NOTIFICATION_LIKE)
    {
        pending.Enqueue(new IngameNotification(userName, picUrl, messege, 0, userId, userImage, avatarId, _game_Avatar, notifiationtType));
        pendingTypes.Enqueue(type);
        if (current == null)
        {
            showNext();
        }
    }

    void Update()
    {
        if (current == null)
        {
            return;
        }
        // With showTime 3, a notice stays until about 3 seconds of frame time have been
        // subtracted. The next one then replaces it without the banner being hidden in between.
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            showNext();
        }
    }

    private void showNext()
    {
        if (pending.Count == 0)
        {
            current = null;
            banner.SetActive(false);
            return;
        }
        current = pending.Dequeue();
        int type = pendingTypes.Dequeue();
        timeLeft = showTime;
        nameText.text = current.UserName ?? string.Empty;
        messegeText.text = current.Messege ?? string.Empty;
        userImage.gameObject.SetActive(type == 1);
        if (type == 1)
        {
            showPicture(current);
        }
        banner.SetActive(true);
    }

    private void showPicture(IngameNotification n)
    {
        // Tries the stored photo first, then a download when the sender has no game avatar and a
        // usable URL, else a bundled default or avatar sprite.
        Sprite photo = PlayerProfile.getUserPhoto(n.UserId);
        if (photo != null)
        {
            userImage.sprite = photo;
        }
        else if ((n.GameAvtarId == Game_Avatar.NONE || n.GameAvtarId == Game_Avatar.FACEBOOK)
            && !string.IsNullOrEmpty(n.UserImageUrl) && !n.UserImageUrl.Equals("None"))
        {
            // No sprite is set on this path; the request carries the notification itself.
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, n, n.UserImageUrl, null);
        }
        else if (LoadAllAssets.Instance != null)
        {
            userImage.sprite = n.GameAvtarId == Game_Avatar.NONE || n.GameAvtarId == Game_Avatar.FACEBOOK
                ? (n.AvtarId == AVTAR_ID.BOY ? LoadAllAssets.DefaultProfileImageBoy : LoadAllAssets.DefaultProfileImageGirl)
                : LoadAllAssets.getAvatarImage(n.GameAvtarId, n.AvtarId);
        }
    }
}
