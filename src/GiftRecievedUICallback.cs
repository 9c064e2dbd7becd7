/*
 * Receives the result of one gift entry's friend-photo download. A sprite goes into the target
 * image and the shared photo cache, a null sprite falls back to the default image, and a failure
 * only hides the spinner.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftRecievedUICallback : HttpRequestCallback
{
    FriendsProfile profile;
    Image img;
    public GameObject loadingObj;
    private Sprite defaultImage;

    public GiftRecievedUICallback(Image imgae, FriendsProfile _item, GameObject _loadingObj,Sprite _defaultImage)
    {
        img = imgae;
        profile = _item;
        loadingObj = _loadingObj;
        defaultImage = _defaultImage;
    }

    public override void ImageDownloaded(Sprite sp)
    {
        if (sp != null)
        {
            if (img != null)
            {
                img.sprite = sp;
                loadingObj.SetActive(false);
            }
            // The photo is cached even when the entry's image is gone, so other entries can reuse
            // it.
            PlayerProfile.addUserPhoto(profile.UserID, sp);
        }
        else if (img != null)
        {
            img.sprite = defaultImage;
            loadingObj.SetActive(false);
        }
    }

    public override void Failed()
    {
        if (loadingObj != null)
            loadingObj.SetActive(false);
    }
}
