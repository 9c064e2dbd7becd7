/*
 * Fills the header shown when visiting a friend's market. Start writes the friend's name and picks
 * a profile picture: a built-in default, a game avatar image, a cached photo, or a download. For a
 * download, an HTTP request is queued with a DownloadCallback. When the photo arrives, the
 * callback sets the sprite and caches it under the friend's id, so later visits skip the download.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownloadCallback : HttpRequestCallback {

	Image img;
	string userId;

	public DownloadCallback(Image _img, string _userId){
		img = _img;
		userId = _userId;
	}

	public override void ImageDownloaded(Sprite sp){
		// A null sprite is ignored: the image keeps what it shows and nothing is cached.
		if(sp != null){
			// Unity's equality also treats a destroyed Image as null, so a photo arriving after
			// the screen is gone is still cached without touching the UI.
			if(img != null){
				img.sprite = sp;
			}
			// The photo is cached under the friend it was requested for.
			PlayerProfile.addUserPhoto(userId, sp);
		}
	}

	/// <summary>
	/// On failure the image keeps whatever sprite it already shows.
	/// </summary>
	public override void Failed(){
	}
}

public class FriendsNameUIHandler : MonoBehaviour {

	static FriendsNameUIHandler instance;

	public static FriendsNameUIHandler Instance{
		get{ return instance;}
	}

	public Text text;
	public Image uiImage;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {

		text.text = Util.AppendString(PlayerProfile.SelectedFriend.UserName,"'s ", "Market");

		if(PlayerProfile.SelectedFriend.GameAvatar == Game_Avatar.NONE)
		{
			// The string "None" marks a friend without a photo; a default picture is then chosen
			// by the avatar's gender.
			if (PlayerProfile.SelectedFriend.PicUrl.Equals("None")) {

				if (PlayerProfile.SelectedFriend.AvtarId == AVTAR_ID.BOY)
					uiImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
				else
					uiImage.sprite = LoadAllAssets.DefaultProfileImageGirl;

			}else{

				uiImage.material = Graphic.defaultGraphicMaterial;

				// The default picture is shown first, so a placeholder appears while the download
				// runs.
				if (PlayerProfile.SelectedFriend.AvtarId == AVTAR_ID.BOY)
					uiImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
				else
					uiImage.sprite = LoadAllAssets.DefaultProfileImageGirl;

				Sprite sp = PlayerProfile.getUserPhoto(PlayerProfile.SelectedFriend.UserID);
				if(sp == null){
					Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, new DownloadCallback (uiImage, PlayerProfile.SelectedFriend.UserID), PlayerProfile.SelectedFriend.PicUrl, null);
				}else{
					uiImage.sprite = sp;
				}
			}
		}else if(PlayerProfile.SelectedFriend.GameAvatar == Game_Avatar.FACEBOOK)
		{
			// Works like the branch above, except no placeholder is set before a download; the
			// image keeps its earlier sprite until the photo arrives.
			if (PlayerProfile.SelectedFriend.PicUrl.Equals("None")) {
				if (PlayerProfile.SelectedFriend.AvtarId == AVTAR_ID.BOY)
					uiImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
				else
					uiImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
			}else{
				uiImage.material = Graphic.defaultGraphicMaterial;
				Sprite sp = PlayerProfile.getUserPhoto(PlayerProfile.SelectedFriend.UserID);
				if(sp == null){
					Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, new DownloadCallback (uiImage, PlayerProfile.SelectedFriend.UserID), PlayerProfile.SelectedFriend.PicUrl, null);
				}else{
					uiImage.sprite = sp;
				}
			}
		}else{

			//get game avatar Resources
			uiImage.sprite = LoadAllAssets.getAvatarImage(PlayerProfile.SelectedFriend.GameAvatar,PlayerProfile.SelectedFriend.AvtarId);
		}
	}

}
