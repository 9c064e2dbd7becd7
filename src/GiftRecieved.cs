/*
 * Fills one entry in the received-gifts list and handles accepting or declining it. setData picks
 * the title and message from whether the gift is an app-invite reward, and shows the gifted
 * product's icon or the gems icon. It also resolves the sender's picture: game avatars map to
 * stock sprites, while Facebook or no avatar uses a cached photo, a download queued through
 * GiftRecievedUICallback, or a boy/girl default. approveFriend grants the reward, approves the
 * gift and queues the consume request; unFriend declines it and queues the same request. Both set
 * PlayerProfile.RemoveGiftAutoId and close the social page.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class manages the UI conponents of a received gift entry
/// </summary>
public class GiftRecieved : MonoBehaviour
{
    public Image giftIcon;
    public Image iconImage;
    public Text title;
    public Text userName;
    public Text msg;
    public GameObject loadingObj;

    /// <summary>
    /// Built anew on each setData call with the sender's profile and matching default sprite, so a
    /// late download fills this entry's iconImage.
    /// </summary>
    private GiftRecievedUICallback callback;

    /// <summary>
    /// Profile from the last setData call; approveFriend and unFriend read its ids and reward, so
    /// setData must run before either.
    /// </summary>
    private FriendsProfile firend;
    public void setData(FriendsProfile profile)
    {
        firend = profile;
        Sprite defaultImage = null;
        if (profile.AvtarId == AVTAR_ID.BOY)
        {
            defaultImage = LoadAllAssets.DefaultProfileImageBoy;
        }
        else
        {
            defaultImage = LoadAllAssets.DefaultProfileImageGirl;
        }
        callback = new GiftRecievedUICallback(iconImage, profile, loadingObj, defaultImage);
        if (profile.isApplInviteGift)
        {
            title.text = SupermallConstants.App_Invite;
            string user = profile.UserName;
            userName.text = user;
            user = Util.getUserName(profile.UserName, profile.UserID);
            msg.text = Util.AppendString(new string[] { SupermallConstants.App_Invite_Accepted});
        }
        else
        {
            title.text = SupermallConstants.NotificationGift_tittle;
            string user = profile.UserName;
            userName.text = user;
            user = Util.getUserName(profile.UserName, profile.UserID);
            msg.text = Util.AppendString(new string[] { SupermallConstants.Friend_Gift_Msg });
        }
        // NONE means the gift carries no product, so the gems icon is shown instead.
        if (firend.GiftProductId != PRODUCT_IDS.NONE)
        {
            ProductInfo giftInfo = Inventory.GetProduct(firend.GiftProductId);
            Sprite img = LoadAllAssets.GetProductIconO(giftInfo.OrganincProductIconName);
            giftIcon.sprite = img;
        }
        else
        {
            giftIcon.sprite = LoadAllAssets.Gems;
        }
        
        // The spinner starts hidden and is shown only when a photo download is queued below; the
        // callback hides it again.
        loadingObj.SetActive(false);
        // Only NONE and FACEBOOK avatars use a photo URL; any other avatar is drawn from stock
        // sprites chosen together with the sender's AvtarId.
        if (profile.GameAvatar == Game_Avatar.NONE
       || profile.GameAvatar == Game_Avatar.FACEBOOK)
        {
            // A null URL or the literal "None" means there is no photo, so the default sprite is
            // shown and no request is made.
            if (profile.PicUrl == null ||
                    (profile.PicUrl != null && profile.PicUrl.Equals("None")))
            {
                if (profile.AvtarId == AVTAR_ID.BOY)
                {
                    iconImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                }
                else
                {
                    iconImage.sprite = LoadAllAssets.DefaultProfileImageGirl;

                }
            }
            else
            {
                // Photos cached from earlier downloads are reused; on a miss, the default sprite
                // shows while the download runs.
                Sprite sp = PlayerProfile.getUserPhoto(profile.UserID);
                if (sp == null)
                {
                    loadingObj.SetActive(true);
                    if (profile.AvtarId == AVTAR_ID.BOY)
                    {
                        iconImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                    }
                    else
                    {
                        iconImage.sprite = LoadAllAssets.DefaultProfileImageGirl;

                    }
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE
                            , callback, profile.PicUrl, null);
                }
                else
                {
                    iconImage.sprite = sp;
                }
            }
        }
        else
        {
            iconImage.sprite = LoadAllAssets.getAvatarImage(profile.GameAvatar, profile.AvtarId);
        }
    }

    public void approveFriend()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        // Stored before approveGift runs and before the CONSUME_GIFT_API request, which itself is
        // queued with null arguments.
        PlayerProfile.RemoveGiftAutoId = firend.GiftAutoId;
        PlayerProfile.approveGift(firend.UserID, firend.GiftAutoId);
        addProduct(firend.GiftProductId,firend.GiftGemsCount, firend.isApplInviteGift);
        
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.CONSUME_GIFT_API
                                     , null, null, null);
        // HidePage is invoked by its name string 0.2 s later, so renaming the method stops the
        // page from closing here.
        Invoke("HidePage", 0.2f);
    }

    void HidePage()
    {
        UIManager.HidePage(UI_PAGES_ID.SocialUi);
    }
    private void addProduct(PRODUCT_IDS giftProductId, int gems, bool isAppInviteGift = false)
    {
        // An app-invite gift pays the fixed APP_INVITE_REWARD_COINS and ignores giftProductId and
        // gems.
        if (isAppInviteGift)
        {
            XP.Coins += MiveRiaConstants.APP_INVITE_REWARD_COINS;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                // In the map scene, the icon's position is passed through the main camera's
                // viewport to get screen coordinates for the HUD effect; elsewhere the transform
                // position is passed as is.
                Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(iconImage.transform.position);
                pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.COINS, ""
                    + MiveRiaConstants.APP_INVITE_REWARD_COINS, LoadAllAssets.Coins, false);
            }
            else
            {
                HudEffect.Insatnce.Effect(iconImage.transform.position, EFFECT_TYPE.COINS, ""
                    + MiveRiaConstants.APP_INVITE_REWARD_COINS, LoadAllAssets.Coins, false);
            }
        }
        else
        {
            // A normal gift can add one product unit, some gems, both or neither, and each grant
            // gets its own HUD effect.
            if (giftProductId != PRODUCT_IDS.NONE)
            {
                ProductInfo productInfo = Inventory.GetProduct(giftProductId);
                productInfo.AddCount(1, true, false);
                Sprite img = LoadAllAssets.GetProductIconO(productInfo.OrganincProductIconName);
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(iconImage.transform.position);
                    pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                    HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.BARN, "" + 1, img, false);
                }
                else
                {
                    HudEffect.Insatnce.Effect(iconImage.transform.position, EFFECT_TYPE.BARN, "" + 1, img, false);
                }
            }
            if (gems != 0)
            {
                XP.Gems += gems;
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(iconImage.transform.position);
                    pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                    HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.GEMS, "" + gems, LoadAllAssets.Gems, false);
                }
                else
                {
                    HudEffect.Insatnce.Effect(iconImage.transform.position, EFFECT_TYPE.GEMS, "" + gems, LoadAllAssets.Gems, false);
                }
            }
        }
    }

    public void unFriend()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        PlayerProfile.RemoveGiftAutoId = firend.GiftAutoId;
        // Declining grants nothing and closes the page immediately, without the delay
        // approveFriend uses.
        PlayerProfile.declineGift(firend.UserID, firend.GiftAutoId);

        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.CONSUME_GIFT_API
                                     , null, null, null);
        UIManager.HidePage(UI_PAGES_ID.SocialUi);
    }
}
