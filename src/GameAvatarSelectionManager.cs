/*
 * Runs the avatar picker panel: on enable it sets its localized labels, highlights the avatar
 * stored in PlayerProfile and copies it into the finalAvatrSelected preview item. Clicks on items
 * go through selectAvatarItem, which updates the highlight, the selected field and the preview
 * together. Use writes selected to PlayerProfile, queues an UPDATE_GAME_AVATAR request and hides
 * the panel; close hides it without saving. Both then call SocialManager.setProfileImage.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameAvatarSelectionManager : MonoBehaviour
{
    public Text titleText;
    public Text buttonText;


    public List<GameAvatarItem> avatarItems;
    public Game_Avatar selected;
    public GameAvatarItem finalAvatrSelected;

    void OnEnable()
    {
        titleText.text = SupermallConstants.Select_Avatar;
        buttonText.text = SupermallConstants.Use;

        titleText.font = Assets.SimpleLocalization.Localise.getFont();
        buttonText.font = Assets.SimpleLocalization.Localise.getFont();

        selected = PlayerProfile.getInstance().GameAvatar;
        selectAvatarItem((int)selected);
        // Assigned after the loop, so the preview holds the stored avatar even when no list item
        // matches it; in that case ChangeAvatar never ran and the preview icon is not refreshed.
        finalAvatrSelected.avatar = selected;
    }

    /// <summary>
    /// Select the avatar item by id
    /// </summary>
    public void selectAvatarItem(int id)
    {
        // Matches by enum integer value. Every matching item is highlighted and passed to
        // ChangeAvatar, so with duplicates the last match wins. With no match, all highlights are
        // cleared and selected keeps its old value.
        for (int i = 0; i < avatarItems.Count; i++)
        {
            if ((int)avatarItems[i].avatar == id)
            {
                avatarItems[i].selectAvatar(true);
                selected = avatarItems[i].avatar;
                finalAvatrSelected.ChangeAvatar(avatarItems[i].avatar);
            }
            else
            {
                avatarItems[i].selectAvatar(false);
            }
        }
    }

    public void Use()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (selected == Game_Avatar.FACEBOOK)
        {
            // Choosing Facebook while logged out starts the login but does not wait for it: the
            // avatar is stored and the update is queued right away.
            if (!FB.IsLoggedIn)
            {
                Singleton<FacebookManager>.Instance.CallFBLogin();
            }
            this.gameObject.SetActive(false);
            PlayerProfile.getInstance().GameAvatar = selected;
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_GAME_AVATAR
                    , null, null, null);
        }
        else
        {
            PlayerProfile.getInstance().GameAvatar = selected;
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_GAME_AVATAR
                                     , null, null, null);
            this.gameObject.SetActive(false);
        }
        SocialManager.Instance.setProfileImage();

    }

    public void close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        this.gameObject.SetActive(false);
        SocialManager.Instance.setProfileImage();
    }
}
