/*
 * Shows one avatar choice as an icon with a selection highlight, plus an optional plus badge that
 * is visible only while the player is not logged in to Facebook. An item flagged finalSelected is
 * the preview of the chosen avatar: for the Facebook avatar it shows the player's profile image
 * instead of a stock sprite.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
public class GameAvatarItem : MonoBehaviour
{
    public bool finalSelected;
    public Image selecttionImage;
    public Game_Avatar avatar;

    public Image icon;
    public Image plusImage;

    /// <summary>
    /// Runs each time the object is enabled; a finalSelected item set to FACEBOOK keeps its current
    /// sprite here, so its picture comes only from ChangeAvatar.
    /// </summary>
    void OnEnable()
    {
        if (finalSelected)
        {
            if (avatar == Game_Avatar.FACEBOOK)
            {
            }
            else
            {
                icon.sprite = LoadAllAssets.getAvatarImage(avatar);
            }
            
        }
        else
        {
            icon.sprite = LoadAllAssets.getAvatarImage(avatar);
        }

        // The badge is toggled only when plusImage is assigned.
        if (FB.IsLoggedIn && plusImage != null)
        {
            plusImage.gameObject.SetActive(false);
        }
        else if (!FB.IsLoggedIn && plusImage != null)
        {
            plusImage.gameObject.SetActive(true);
        }
    }

    public void ChangeAvatar(Game_Avatar _avatar)
    {
        avatar = _avatar;
        if (finalSelected)
        {
            if (avatar == Game_Avatar.FACEBOOK)
            {
                // Checks run in order: the cached profile sprite, then the NONE sprite when the
                // URL is null or the literal "None", otherwise a download is queued with no
                // callback and the icon is left as it is.
                if (PlayerProfile.ProfileImage != null)
                {
                    icon.sprite = PlayerProfile.ProfileImage;
                }
                else if (PlayerProfile.getInstance().Picture_url == null
                   || (PlayerProfile.getInstance().Picture_url != null
                   && PlayerProfile.getInstance().Picture_url.Equals("None")))
                {
                    icon.sprite = LoadAllAssets.getAvatarImage(Game_Avatar.NONE);
                }
                else
                {
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_PROFILE_IMAGE
                        , null, null, null);
                }
            }
            else
            {
                icon.sprite = LoadAllAssets.getAvatarImage(avatar);
            }
        }
        else
        {
            icon.sprite = LoadAllAssets.getAvatarImage(avatar);
        }
       
    }

    public void selectAvatar(bool selected)
    {
        selecttionImage.enabled = selected;
    }
}
