/*
 * Runs one HTTP call at a time per component against the game's server and image hosts, then turns
 * each reply into game-state changes and follow-up calls. request stores the HTTP_STATE and
 * callback, then starts either downloadImage for the three image states or apiRequest, which POSTs
 * a JSON body or sends a GET when the body is null or empty. Both coroutines end by handing the
 * component back to HttpRequestHandler's pool. Successful API transfers go to responce, which
 * switches on the stored state and often asks HttpRequestHandler for the next request, forming
 * chains such as WELCOME_API to GET_LIKES to RECEIVE_GIFT_API. loadData and loadFriendsData unpack
 * base64 save sections into the player's own files or into FriendsMapInfo. The session cookie, the
 * access-token retry flag and a few server settings live in static fields shared by every
 * instance.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Firebase.Messaging;
using System.ComponentModel;
using UnityFx.Async;
using UnityFx.Async.Helpers;

/// <summary>
/// Used as a pooled component that handles one request at a time. request overwrites state and
/// imageCallback, and the running coroutine and responce read them later. If a second request were
/// started on the same instance before it goes back to the pool, the first reply would be handled
/// under the second state and callback.
/// </summary>
public class HttpRequest : MonoBehaviour
{
    /// <summary>
    /// Cookie value in the form PHPSESSID=..., shared by all instances. It stays null until the
    /// first successful API reply whose Set-Cookie header contains PHPSESSID. From then on every
    /// API request sends it as the Cookie header. Nothing in this class resets it, so the first
    /// captured session keeps being reused.
    /// </summary>
    public static string sessionID;

    /// <summary>
    /// Receiver set on every request call, and set to null when the caller passes none. Besides
    /// image results it receives Failed for errors that no specific case handles, and
    /// PurchaseResponce for PURCHASE_SALE, so a PURCHASE_SALE caller has to supply one.
    /// </summary>
    private HttpRequestCallback imageCallback;

    /// <summary>
    /// Which request this instance is running. It is set in request and read after the network wait
    /// to choose the timeout, the error branch and the response branch.
    /// </summary>
    private HTTP_STATE state;

    /// <summary>
    /// Lets the pool owner set or read the callback outside request; request itself replaces it on
    /// each call.
    /// </summary>
    public HttpRequestCallback ImageCallback
    {
        set
        {
            imageCallback = value;
        }
        get
        {
            return imageCallback;
        }
    }

    /// <summary>
    /// Filled from the GlobalVersion field of a successful WELCOME_API reply and read with AsInt.
    /// </summary>
    public static int GlobalVersion;

    /// <summary>
    /// Entry point for one request. The three DOWNLOAD_* image states ignore jc and fetch url as a
    /// texture. Every other state turns jc into a string with ToString and passes it to apiRequest,
    /// so a non-image call needs a non-null jc. Callback and state are stored before the coroutine
    /// starts because the coroutine reads them after its first yield.
    /// </summary>
    public void request(string url, HTTP_STATE _state, JSONObject jc = null, HttpRequestCallback callback = null)
    {
        imageCallback = callback;
        state = _state;
        // DOWNLOAD_PROFILE_IMAGE and DOWNLOAD_PROFILE_IMAGE_AGAIN store the result on
        // PlayerProfile, while DOWNLOAD_FRIENDS_IMAGE hands it to the callback.
        if (state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE || state == HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE || state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE_AGAIN)
        {
            StartCoroutine(downloadImage(url));
        }
        else
        {
            StartCoroutine(apiRequest(jc.ToString(), url));
            jc = null;
        }
    }

    /// <summary>
    /// Downloads url as a texture and then acts on state. The using block disposes the web request
    /// before the instance returns to the pool, so every use of the download handler's texture
    /// happens inside the block.
    /// </summary>
    private IEnumerator downloadImage(string url)
    {
        using (var www = UnityWebRequest.GetTexture(url))
        {
            // UnityWebRequest.timeout is in seconds, so an image that has not arrived after 15
            // seconds takes the error branch.
            www.timeout = 15;
            yield return www.Send();
            
            // On failure, DOWNLOAD_PROFILE_IMAGE still asks for UPDATE_PROFILE, so the profile
            // update is sent with or without a picture. The other two image states call Failed on
            // the callback when one was given.
            if (www.isError)
            {
                switch (state)
                {
                    
                    case HTTP_STATE.DOWNLOAD_PROFILE_IMAGE:
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_PROFILE);
                        break;
                  
                    default:
                        if (imageCallback != null) {
                            imageCallback.Failed();
                        }
                        break;
                }
            }
            else
            {
                // Each success branch wraps the whole texture in a sprite with its pivot at the
                // centre. For a 128 by 64 texture the rect is (0, 0, 128, 64), and Vector2.one / 2
                // gives the pivot (0.5, 0.5).
                switch (state)
                {
                    case HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE: 
                        DownloadHandlerTexture downloadedImage = (DownloadHandlerTexture)www.downloadHandler;
                        imageCallback.ImageDownloaded(Sprite.Create(downloadedImage.texture, new Rect(0.0f, 0.0f, downloadedImage.texture.width, downloadedImage.texture.height), Vector2.one / 2f));
                        break;
                    // Refreshes the stored profile sprite and its pixel bytes without asking for
                    // UPDATE_PROFILE, unlike DOWNLOAD_PROFILE_IMAGE below.
                    case HTTP_STATE.DOWNLOAD_PROFILE_IMAGE_AGAIN:
                        downloadedImage = (DownloadHandlerTexture)www.downloadHandler;
                        PlayerProfile.ProfileImage = Sprite.Create(downloadedImage.texture, new Rect(0.0f, 0.0f, downloadedImage.texture.width, downloadedImage.texture.height), Vector2.one / 2f);
                        // GetRawTextureData returns the pixel bytes in the texture's own format,
                        // not an encoded image file.
                        PlayerProfile.getInstance().RawProfileImageData = PlayerProfile.ProfileImage.texture.GetRawTextureData();
                        break;
                    // The first profile download also triggers UPDATE_PROFILE. The social page is
                    // redrawn only when the map scene is loaded and the social page is the current
                    // page.
                    case HTTP_STATE.DOWNLOAD_PROFILE_IMAGE:
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_PROFILE);
                        downloadedImage = (DownloadHandlerTexture)www.downloadHandler;
                        PlayerProfile.ProfileImage = Sprite.Create(downloadedImage.texture, new Rect(0.0f, 0.0f, downloadedImage.texture.width, downloadedImage.texture.height), Vector2.one / 2f);
                        PlayerProfile.getInstance().RawProfileImageData = PlayerProfile.ProfileImage.texture.GetRawTextureData();
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && UIManager.CurrentPage == UI_PAGES_ID.SocialUi)
                        {
                            SocialManager.Instance.setProfileImage();
                        }
                        break;
                }
            }
         }
        // Runs after the using block on both success and failure, returning this instance to
        // HttpRequestHandler. Only after this point can the instance safely take a new request.
        Singleton<HttpRequestHandler>.Instance.addHttpRequestbackToPool(this);
    }


    /// <summary>
    /// Sends an API call and routes its outcome. A non-empty jsonString is sent as a UTF-8 JSON
    /// POST body. A null or empty one turns the call into a plain GET through UnityFx's
    /// WebRequestResult wrapper. Both paths add the session cookie when one is known, capture the
    /// cookie from the first successful reply, pass the reply text to responce on success, and run
    /// per-state error handling on failure.
    /// </summary>
    private IEnumerator apiRequest(string jsonString, string url)
    {
        if (jsonString != null && !jsonString.Equals(string.Empty))
        {
 
            UnityWebRequest www = new UnityWebRequest(url);
            UploadHandlerRaw customUploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(jsonString));
            customUploadHandler.contentType = "application/json";
            www.uploadHandler = customUploadHandler;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.method = "POST";
            // Start stamp in milliseconds, used only to log how long SAVE_STORAGE_DATA took.
            long time = Util.getCurrentMillis(true);
            // With 5 seconds, a failing time check reaches its error handling after about 5
            // seconds instead of the 15 used for every other state.
            if (state == HTTP_STATE.GET_FENVOTRO_CURRENT_TIME)
            {
                www.timeout = 5;
            }
            else
            {
                www.timeout = 15;
            }
            if (sessionID != null)
            {
                www.SetRequestHeader("Cookie", sessionID);
            }
            // Send returns an AsyncOperation. Yielding on it resumes this coroutine once the
            // request has finished or failed.
            UnityEngine.AsyncOperation sendOperation = www.Send();
            yield return sendOperation;

            if (state == HTTP_STATE.SAVE_STORAGE_DATA)
            {
                 // Subtracting the two millisecond stamps gives the elapsed time. For example, a
                 // start of 10000 and an end of 12300 logs 2300, and the TimeSpan round trip
                 // leaves that number unchanged.
                 Debug.Log("required time " + (TimeSpan.FromMilliseconds(Util.getCurrentMillis(true) - time).TotalMilliseconds));
            }
            // Transport failures such as a timeout land here and never reach responce.
            // RECEIVE_GIFT_API and CONSUME_GIFT_API fail silently, while states without a case
            // fall to default and call Failed on the callback if there is one.
            if (www.isError)
            {
                
                switch (state)
                {
                    case HTTP_STATE.GET_FENVOTRO_CURRENT_TIME:
                        InGameConnectionErrorPopup.Instance.setData();
                        break;
                    case HTTP_STATE.SEND_GIFT_API:
                        // Setting the index to -1 leaves no gift selected after a failed send.
                        SocialManager.GiftSelectedIndex = -1;
                        break;
                    case HTTP_STATE.RECEIVE_GIFT_API:
                        break;
                    case HTTP_STATE.CONSUME_GIFT_API:
                        break;
                    case HTTP_STATE.UN_FRIEND:
                        ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
                        break;
                   
                    // A locally built {"Result":"Error"} object lets StroageUI handle a network
                    // failure through the same PurchaseResponce method as a server reply. It is
                    // sent only while the storage page is the current page.
                    case HTTP_STATE.UPDATE_SALE_SLOTS:
                        if (UIManager.CurrentPage == UI_PAGES_ID.StorageUI) {
                            JSONObject jsonResult = new JSONObject();
                            jsonResult.Add("Result", "Error");
                            Singleton<StroageUI>.Instance.PurchaseResponce(jsonResult);
                        }
                        break;
                    // A failed save download shows the story scene's connection popup when the
                    // storyboard scene is loaded, and the general connection error page anywhere
                    // else.
                    case HTTP_STATE.GET_STORAGE_DATA:
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
                        {
                            StoryHandler.Instance.EnableConnectionErrorPopUP(true, false);
                        }
                        else
                        {
                            UIManager.ShowPage(UI_PAGES_ID.ConnectionErrorPopup);
                        }
                        break;
                    // A transport failure here calls EnableConnectionErrorPopUP(true, true), while
                    // a WELCOME_API reply that is not OK calls it with (true, false) in responce.
                    case HTTP_STATE.WELCOME_API:
                        StoryHandler.Instance.EnableConnectionErrorPopUP(true, true);
                        break;
                    // Leaderboard failures pass a null list with tab index 0, 1 or 2 for the
                    // global, richest and most liked states. This happens only while the map scene
                    // is loaded and SocialManager exists.
                    case HTTP_STATE.GET_LEADER_BOARD_GLOBAL:

                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                        {
                            SocialManager.Instance.UpdateList(null,0);
                        }
                        break;
                    case HTTP_STATE.GET_LEADER_BOARD_RICHEST:
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                        {
                            SocialManager.Instance.UpdateList(null, 1);
                        }
                        break;
                    case HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED:
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                        {
                            SocialManager.Instance.UpdateList(null, 2);
                        }
                        break;
                    // A failed FRIENDS_FETCH still asks for GET_CUSTOM_FRIENDS, so the custom
                    // friend list is requested even when this list could not be fetched.
                    case HTTP_STATE.FRIENDS_FETCH:
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS);
                        break;
                    default:
                        if (imageCallback != null) {
                            imageCallback.Failed();
                        }
                        break;
                }
            }
            else
            {
                // The session is captured once: each successful reply is checked only while
                // sessionID is null. For a header such as a=1; PHPSESSID=abc; path=/, the
                // substring from the last PHPSESSID is PHPSESSID=abc; path=/, and the part before
                // the first semicolon, PHPSESSID=abc, becomes the cookie. A missing header, or one
                // without PHPSESSID, throws inside the try. The exception is logged and sessionID
                // stays null, so the next reply tries again.
                try {
                    if (sessionID == null) {
                        string cookieHeader = www.GetResponseHeader("Set-Cookie");
                        sessionID = cookieHeader.Substring(cookieHeader.LastIndexOf("PHPSESSID")).Split(';')[0];
                    }
                } catch (Exception) {
                    Debug.Log("sessionId : Exception ");
                }

                // Only successful transfers reach responce, and it decides from the Result field
                // whether the server accepted the call.
                responce(www.downloadHandler.text);
            }
            // This path builds the request by hand rather than in a using block, so it is disposed
            // here after the reply text has been read.
            www.Dispose();
        }
        else
        {

            // The GET path runs when there is no body. The using block has to stay open until the
            // request completes, which is why the loop below yields on IsCompleted instead of
            // leaving right after Start.
            using (var www = UnityWebRequest.Get(url))
            {

           
                if (state == HTTP_STATE.GET_FENVOTRO_CURRENT_TIME)
                {
                    www.timeout = 5;
                }
                else
                {
                    www.timeout = 15;
                }
                // WebRequestResult wraps the UnityWebRequest as a UnityFx async operation, and its
                // Completed handler below holds this path's success and error handling.
                var webRequestResult = new WebRequestResult<UnityWebRequest>(www);
                if (sessionID != null)
                {
                    www.SetRequestHeader("Cookie", sessionID);
                }
                webRequestResult.Start();

                // On this path a failure only resets the gift selection for SEND_GIFT_API or shows
                // the time-check popup for GET_FENVOTRO_CURRENT_TIME. Every other state is just
                // logged and gets no Failed call, unlike the POST path.
                webRequestResult.Completed += (object sender, AsyncCompletedEventArgs e) =>
                {

                    if (webRequestResult.WebRequest.isError)
                    {
                        Debug.Log("Intenet error  :  " + www.error);
                        switch (state)
                        {
                            case HTTP_STATE.SEND_GIFT_API:
                                SocialManager.GiftSelectedIndex = -1;
                                break;
                            case HTTP_STATE.GET_FENVOTRO_CURRENT_TIME:
                                InGameConnectionErrorPopup.Instance.setData();
                                break;
                        }
                    }
                    else
                    {
                        // Same one-time session capture as the POST path, reading the header from
                        // the same request object.
                        try
                        {
                            if (sessionID == null)
                            {
                                string cookieHeader = www.GetResponseHeader("Set-Cookie");
                                sessionID = cookieHeader.Substring(cookieHeader.LastIndexOf("PHPSESSID")).Split(';')[0];
                            }
                        }
                        catch (Exception)
                        {
                            Debug.Log("sessionId : Exception ");
                        }

                        responce(webRequestResult.WebRequest.downloadHandler.text);
                    }
                };
                // Yielding null checks once per frame, so the coroutine, and with it the using
                // block, lasts until the wrapped request reports completion.
                while (!webRequestResult.IsCompleted)
                {
                    yield return null;
                }
            }
        }

        // Reached by both the POST and the GET path. For GET it runs only after the wait loop has
        // seen completion, so the instance goes back to the pool after its reply was handled.
        Singleton<HttpRequestHandler>.Instance.addHttpRequestbackToPool(this);
    }

    /// <summary>
    /// Tells the leaderboard builders whether an item should be skipped. An empty list gives false,
    /// even for an item without a UserId. With a non-empty list, a null or empty UserId counts as
    /// already added, so such rows are dropped. Otherwise the list is scanned in order and compared
    /// by exact UserId string, one comparison per entry.
    /// </summary>
    public static bool IsUserAlreadyAdded(List<LeaderBoardItem> list, LeaderBoardItem item)
    {
        
        if (list.Count == 0)
        {
            return false;
        }
        if (item.UserId == null || item.UserId.Equals(string.Empty))
        {
            return true;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].UserId.Equals(item.UserId))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Parses the reply with SimpleJSON and branches on its Result field. Exactly "OK" runs the
    /// first switch; anything else, including an empty or missing value, runs the second. Many
    /// cases end by asking HttpRequestHandler for another request, so one reply can start a chain.
    /// A state without a case in the chosen switch is ignored.
    /// </summary>
    public void responce(string json)
    {
        JSONNode responseJson = JSON.Parse(json);
        String result = responseJson["Result"];
        if (result!=null && result.Equals("OK"))
        {
            switch (state)
            {
                // Empty cases mark states whose success needs no work on this side.
                case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_GIFT:
                    break;
                // The gift notification carries the sender's UserID, the selected friend's UserID
                // and NOTIFICATION_GIFT_RECIVED as an int under additionalData.
                // HttpRequestHandler.title is set before the notification request is added,
                // because the title is not passed to addHttpRequest.
                case HTTP_STATE.SEND_GIFT_API:
                    JSONObject NotifyJson = new JSONObject();
                    JSONObject payLoadJson = new JSONObject();
                    payLoadJson.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
                    payLoadJson.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID);
                    payLoadJson.Add("NotificationType", (int)NOTIFICATION_TYPE.NOTIFICATION_GIFT_RECIVED);
                    NotifyJson.Add(MiveRiaConstants.ATTRIBUTE_additionalData, payLoadJson);
                    HttpRequestHandler.title = Util.AppendString(PlayerProfile.getInstance().UserName,SupermallConstants.NotificationGift_tittle);
                    SocialManager.Instance.GiftSucessFullySend();
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_GIFT, null, null, NotifyJson);
                    break;
                case HTTP_STATE.RECEIVE_GIFT_API:
                    // The gifts array from the reply is handed to
                    // PlayerProfile.addGiftSendFriends.
                    JSONArray sendCountList = responseJson[MiveRiaConstants.ATTRIBUTE_gifts].AsArray;
                    PlayerProfile.addGiftSendFriends(sendCountList);
                    break;
                case HTTP_STATE.CONSUME_GIFT_API:
                    break;
                // The three checks run in order and at most one applies. An approved friend is
                // removed, a pending one is declined, and otherwise a request sent by the player
                // is marked as not sent. The like button is refreshed only inside the friends
                // scene.
                case HTTP_STATE.UN_FRIEND:
                    if (PlayerProfile.isAlreadyAFriend(PlayerProfile.SelectedFriend))
                    {
                        PlayerProfile.removeFriend(PlayerProfile.SelectedFriend.UserID);
                    }
                    else if (PlayerProfile.isAlreadyAFriendUnapproved(PlayerProfile.SelectedFriend))
                    {
                        PlayerProfile.declineRequest(PlayerProfile.SelectedFriend.UserID);
                    }
                    else if (PlayerProfile.SelectedFriend.IsFriendRequestSent)
                    {
                        PlayerProfile.SelectedFriend.IsFriendRequestSent = false;
                    }
                    if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
                        Singleton<FriendsUIhandler>.Instance.updateLikeButtonUi();
                    break;
                // Mirrors the error case with {"Result":"OK"}, again only while the storage page
                // is the current page.
                case HTTP_STATE.UPDATE_SALE_SLOTS:
                    if (UIManager.CurrentPage == UI_PAGES_ID.StorageUI)
                    {
                        JSONObject jsonResult = new JSONObject();
                        jsonResult.Add("Result", "OK");
                        Singleton<StroageUI>.Instance.PurchaseResponce(jsonResult);
                    }
                    break;
                // The whole reply goes to the callback here and in the non-OK switch, so the
                // receiver reads Result itself.
                case HTTP_STATE.PURCHASE_SALE:
                   imageCallback.PurchaseResponce(responseJson);
                    break;
                // Startup handshake. The reply holds time, GlobalVersion and Data, which contains
                // Config.Data with the settings and Profile.Data with the player. The order
                // matters: maintenance stops after its popup, a newer server version returns after
                // the force-update popup, and a blocked profile returns after the blocked popup.
                // Only when none of these apply are the profile, the choice between local and
                // server save, and the shop, ad, price and reward settings applied, ending with a
                // GET_LIKES request.
                case HTTP_STATE.WELCOME_API:
                    long serverTime = responseJson["time"].AsLong;
                    GlobalVersion = responseJson["GlobalVersion"].AsInt;
                    JSONNode dataNode = responseJson["Data"];
                    JSONNode config = dataNode["Config"]["Data"];
                    // Defaults used when Config lacks a key. The empty strings and the two ad
                    // rewards are overwritten further down without a presence check.
                    // maxAdCountperDayCoins and the three slot prices keep these values unless
                    // Config has their keys.
                    string maxAdCountperDaygems = String.Empty;
                    string ttr = String.Empty;
                    string maxAdCountperDayCoins = "2";//adds button limit update
                    string coinsPurchaseReward = String.Empty;
                    string purchase_reward = String.Empty;
                    string adsGemReward = "1";
                    string adsCoinsReward = "100";
                    string increaseSlotPrice = "20";
                    string increaseSlotPriceIng = "30";
                    string increaseSlotPriceCat = "35";
                    // Both versions are parsed as invariant-culture doubles, so they compare as
                    // decimal numbers. A server 1.5 against an app 1.4 forces an update, and 1.10
                    // parses as 1.1. A Version value that is not a plain decimal number makes
                    // Double.Parse throw.
                    string appversion = config["Version"];
                    double serverVersion = Double.Parse(appversion, System.Globalization.CultureInfo.InvariantCulture);
                    double myVersion = Double.Parse(Application.version, System.Globalization.CultureInfo.InvariantCulture);

                        // subXp and serverMaintainanceTime are applied before the maintenance
                        // check, so they take effect even while the server is in maintenance.
                        if (config["subXp"] != null) {
                        XP.Instance.updateXpDetails((String)config["subXp"]);
                    }
                    if (config["serverMaintainanceTime"] != null) {
                        ConnectionErrorPopup.resetMaintainanceTime((String)config["serverMaintainanceTime"]);
                    }
                    // Maintenance counts as off when the key is absent. When it is on, only the
                    // popup is shown and the rest of this case is skipped.
                    bool serverMaintainance = false;
                    if (config["serverMaintainance"] != null)
                    {
                        serverMaintainance = config["serverMaintainance"].AsBool;
                    }
                    if (serverMaintainance)
                    {
                        StoryHandler.Instance.EnableConnectionErrorPopUP(true, false);
                    }
                    else
                    {
                        // Customer generation and cashier settings are applied before the version
                        // check, so they are set even when a force update follows.
                        if (config["InGameSettings"] != null)
                        {
                            CustomerGenerationLogic.setServerSettings(config["InGameSettings"]);
                        }
                        if (config["InGameSettingsGlass"] != null)
                        {
                            CustomerGenerationLogic.setServerSettingsGlass(config["InGameSettingsGlass"]);
                        }
                        if (config["CashierUnlockLevel"] != null)
                        {
                            CashierHandler.resetCashierUnlockLevel((String)config["CashierUnlockLevel"]);
                        }
                        // A newer server version shows the force-update popup and returns,
                        // skipping the profile and every setting after this point.
                        if (serverVersion > myVersion)
                        {
                            StoryHandler.Instance.EnableForceUpdatePopUP(true);
                            return;
                        }
                        else
                        {
                            // These five keys and coins_purchase_reward are read without a
                            // presence check, unlike the guarded keys around them.
                            adsGemReward = config["adsGemsReward"];
                            adsCoinsReward = config["adsCoinsReward"];
                            ttr = config["time_between_rvideo"];
                            purchase_reward = config["gems_purchase_reward"];
                            maxAdCountperDaygems = config["maxAdsPerDay"];
                            // maxAdsPerDayIndia goes into the static field that
                            // GET_FENVOTRO_CURRENT_TIME later passes to AdsManager together with
                            // the country. Without the key the field keeps its current value,
                            // which is 15 at start.
                            if (config["maxAdsPerDayIndia"] != null)
                            {
                                maxAdsPerdayIndia = config["maxAdsPerDayIndia"];
                            }
                            if (config["maxAdsPerDayCoins"] != null)
                            {
                                maxAdCountperDayCoins = config["maxAdsPerDayCoins"];
                            }
							coinsPurchaseReward = config["coins_purchase_reward"];

                            // UserID, wallet JSON, picture URL and the optional Facebook and
                            // Google ids are stored before the blocked check, so they are set even
                            // for a blocked player.
                            JSONNode profileNode = dataNode["Profile"];

                            JSONNode data = profileNode["Data"];
                            PlayerProfile.getInstance().UserID = data[MiveRiaConstants.ATTRIBUTE_USER_ID];
                            // -1 marks a server profile without a last-saved time and is taken
                            // into account in the local-or-server choice below.
                            long lastsavedtime = -1;
                            if (data[MiveRiaConstants.ATTRIBUTE_lastsavedTime] != null)
                            {
                                lastsavedtime = data[MiveRiaConstants.ATTRIBUTE_lastsavedTime];
                            }
                            PlayerProfile.getInstance().setJson(data["Wallet"], true);
                            PlayerProfile.getInstance().Picture_url = data["picUrl"];
                            if (data[MiveRiaConstants.FB_ID_ATTRIBUTE_STRING] != null) {
                                PlayerProfile.getInstance().Fbid = data[MiveRiaConstants.FB_ID_ATTRIBUTE_STRING];
                            }
                            if (data[MiveRiaConstants.GOOGLE_ID_ATTRIBUTE_STRING] != null)
                            {
                                PlayerProfile.getInstance().Googleid = data[MiveRiaConstants.GOOGLE_ID_ATTRIBUTE_STRING];
                            }
                            bool blocked = false;
                            if (data[MiveRiaConstants.Blocked_Attribute] != null)
                            {
                                blocked = data[MiveRiaConstants.Blocked_Attribute].AsBool;
                            }
                            if (data[MiveRiaConstants.Blocked_Messege_Attribute] != null)
                            {
                                BlockedUiPopup.blockedMessege = data[MiveRiaConstants.Blocked_Messege_Attribute];
                            }
                            // A blocked player sees the blocked popup, which uses blockedMessege
                            // when the reply had one, and the method returns.
                            if (blocked)
                            {
                                StoryHandler.Instance.EnableBlockedPopUP(true);
                                return;
                            }
                            else
                            {
                                
                                // The default friend's id comes from Config and is stored before
                                // GET_DEFAULT_FIRENDS_PROFILE is requested.
                                PlayerProfile.defaultFriendId = config["Friend"];
                                Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_DEFAULT_FIRENDS_PROFILE);



                                // The server's time becomes an offset in
                                // Util.ServerTimeDiffernceInSeconds, the same call made for
                                // GET_FENVOTRO_CURRENT_TIME replies.
                                long measuredLocalTime = serverTime;
                                Util.ServerTimeDiffernceInSeconds = Util.getDiffernceFromServerTime(measuredLocalTime);


                                if (config["enableFeedback"] != null)
                                {
                                    NativePopUpHandler.resetEnableFeedBack((String)config["enableFeedback"]);
                                }
                               
                                // -1 stands for no XP level in the server profile.
                                long diskXP = -1;
                                if (data[MiveRiaConstants.ATTRIBUTE_XP_LVL] != null) {
                                    diskXP = data[MiveRiaConstants.ATTRIBUTE_XP_LVL].AsInt;
                                }
                                //if server data doesn't exists we use local data
                                if (((lastsavedtime != -1 && lastsavedtime <= PlayerProfile.getInstance().LastSavedTime) || PlayerProfile.getInstance().CurrentXp >= diskXP) && (!Game.GameData.isLocalDataFailed))
                                {
                                    // Local data is used when the server save is no newer than the
                                    // local LastSavedTime, or when local CurrentXp is at least the
                                    // server XP level, and in both cases only if the last local
                                    // load did not fail. Example: a server save at 1000 and a
                                    // local one at 1200 loads the map from local data. A server
                                    // save at 1500 with server XP 40 and local XP 30 clears
                                    // isLocalDataFailed and requests GET_STORAGE_DATA. With
                                    // neither field on the server, diskXP is -1, so any local XP
                                    // of -1 or more picks local data.
                                    Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
                                    AdsManager.Instance.reset();
                                    Debug.Log("Loading local Data");
                                }
                                else
                                {
                                    Game.GameData.isLocalDataFailed = false;
                                    StoryHandler.Instance.setConnectingText();
                                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA);
                                    Debug.Log("Loading Server Data");
                                }
                                // UPDATE_NOTIFICATION_ID is requested after either branch of the
                                // local-or-server choice.
                                Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_NOTIFICATION_ID);
                            }

                        }

                        // Reached only by replies that passed the maintenance, version and blocked
                        // checks. Shop packs and ad limits receive the values gathered above.
                        ShopScreen.resetGemsPacks(purchase_reward, coinsPurchaseReward);
                        AdsManager.Instance.resetAdsConstraints(maxAdCountperDaygems, ttr, adsGemReward, adsCoinsReward, maxAdCountperDayCoins);
                        // The two decorative price arrays and the eleven Factory prices below are
                        // read without presence checks.
                        Decoratives.Instance.setDecorativePrices(config["DecorativePrice"].AsArray);
                        InGameDecoratives.Instance.setDecorativePrices(config["InGameDecorativePrice"].AsArray);
                        
                        Factory.Instance.setFarmPrices((String)config["FarmPrice"]);
                        Factory.Instance.setAppleTreePrice((String)config["AppleTreePrice"]);
                        Factory.Instance.setBakeryPrice((String)config["BakeryPrice"]);
                        Factory.Instance.setDAIRYPrice((String)config["DairyPrice"]);
                        Factory.Instance.setCowShedPrice((String)config["CowShedPrice"]);
                        Factory.Instance.setHenCoopPrice((String)config["HencoopPrice"]);
                        Factory.Instance.setIceCreamPrice((String)config["IcecreamPrice"]);
                        Factory.Instance.setPastryPrice((String)config["PastryPrice"]);
                        Factory.Instance.setSnacksPrice((String)config["SnackPrice"]);
                        Factory.Instance.setTailorPrice((String)config["TailorPrice"]);
                        Factory.Instance.setTextilePrice((String)config["TextilePrice"]);
                        //save seller details

                        String firstSellerPackQty = "13";
                        // Both seller pack quantities default to 13 and change only when Config
                        // has their keys.
                        String secondSellerPackQty = "13"; ;
                        if (config["FIRST_SELLER_PACK_QTY"] != null)
                        {
                            firstSellerPackQty = config["FIRST_SELLER_PACK_QTY"];
                        }
                        if (config["SECOND_SELLER_PACK_QTY"] != null)
                        {
                            secondSellerPackQty = config["SECOND_SELLER_PACK_QTY"];
                        }
                        SellerProduct.resetSellerQty(firstSellerPackQty, secondSellerPackQty);
                        if (config["enableSkipSam"] != null)
                        {
                            bool enableskipSam = config["enableSkipSam"].AsBool;
                            SellerShipmentPackagesUI.EnableSkip = enableskipSam;
                        }
                        // Interstitial ads are set up only when enableInterestialAd exists. days
                        // stays 3 when daysToConsideForInterestials is absent. When that key is
                        // present but not a whole number, int.TryParse sets days to 0.
                        if (config["enableInterestialAd"] != null)
                        {
                            bool enableInterestialAd = config["enableInterestialAd"].AsBool;
                            int days = 3;
                            if(config["daysToConsideForInterestials"] != null)
                            {
                                int.TryParse((String)config["daysToConsideForInterestials"],out days);
                            }
                            AdsManager.Instance.initInterestialAds(enableInterestialAd, days);
                        }
                        if (config["CatPrice"] != null)
                        {
                            Factory.Instance.setCatHousePrices((String)config["CatPrice"]);
                        }
                        if (config["DogPrice"] != null)
                        {
                            Factory.Instance.setDogHousePrices((String)config["DogPrice"]);
                        }

                        // The three saleDiscountLvl keys replace the defaults 20, 30 and 35 set at
                        // the top of this case, and all three go to
                        // SellerManagement.resetDiscounts together.
                        if (config["saleDiscountLvl3"] != null) {
                            increaseSlotPrice = config["saleDiscountLvl3"];
                        }
                        if (config["saleDiscountLvl7"] != null) {
                            increaseSlotPriceIng = config["saleDiscountLvl7"];
                        }
                        if (config["saleDiscountLvl17"] != null) {
                            increaseSlotPriceCat = config["saleDiscountLvl17"];
                        }
                        // The result XP values default to 50 and 70 and are passed on only when
                        // ingameResultBuonus exists. Without that key resetBonusReward is not
                        // called.
                        string inGameResultXpDefault = "50";
                        if (config["ingameResultReward"] != null)
                        {
                            inGameResultXpDefault = config["ingameResultReward"];
                        }
                        string inGameResultXpBuonus = "70";
                        if (config["ingameResultBuonusglass"] != null)
                        {
                            inGameResultXpBuonus = config["ingameResultBuonusglass"];
                        }
                        if (config["ingameResultBuonus"] != null)
                        {
                            ObjectiveHandler.resetBonusReward((String)config["ingameResultBuonus"], inGameResultXpDefault, inGameResultXpBuonus);
                        }
                        if (config["isTrashEnabled"] != null)
                        {
                            BarnUI.isTrashEnabled = config["isTrashEnabled"].AsBool;
                        }
                        SellerManagement.resetDiscounts(increaseSlotPrice,increaseSlotPriceIng,increaseSlotPriceCat);
                        // The spin hold time defaults to 1 and is passed on as a string with
                        // considerHalf further down.
                        string timeToHold = "1";
                        if (config["spinHoldTimeInHours"] != null)
                        {
                            timeToHold = config["spinHoldTimeInHours"];
                        }
                      
                        // Daily reward counter kept in PlayerPrefs. app_StartTime is the
                        // millisecond stamp of the last launch that advanced the day, and
                        // physcialDay is its index. A first launch with no stamp gives index 0. A
                        // launch at least 24 hours after the stamp adds one, and a sooner launch
                        // gives -1. Example: launches at hour 0 (index 0, stamp 0), hour 10 (-1,
                        // stamp stays 0) and hour 25 (index 1, stamp 25). When the index would
                        // reach 10 it becomes -1.
                        long init = Int64.Parse(PlayerPrefs.GetString("app_StartTime", "-1"));
                        int dayIndex = PlayerPrefs.GetInt("physcialDay", -1);

                        long totalElapsedTime = Util.getCurrentMillis(true);

                        if (init != -1)
                        {
                            // Days counts whole days, so a gap of 47 hours still gives 1 and
                            // advances the index by only one.
                            if (TimeSpan.FromMilliseconds(totalElapsedTime - init).Days >= 1)
                            {
                                dayIndex++;
                                if (dayIndex >= 10)
                                {
                                    dayIndex = -1;
                                }
                            }
                            else
                            {
                                dayIndex = -1;
                            }
                        }
                        else
                        {
                            dayIndex = 0;
                        }
                        DayRewardsUiHandler.setDay(dayIndex);
                        init = totalElapsedTime;
                        // Only a first or advancing day is written back. A -1 result keeps the old
                        // stamp and index for the next launch's comparison, and -1 itself is never
                        // stored.
                        if (dayIndex != -1)
                        {
                            PlayerPrefs.SetString("app_StartTime", init.ToString());
                            PlayerPrefs.SetInt("physcialDay", dayIndex);
                        }
                        PlayerPrefs.Save();
                        // dayRewards receives the same index as setDay, including -1.
                        if (config["dayRewards"] != null)
                        {
                            DayRewardsUiHandler.setRewardsJson(config["dayRewards"].AsArray,dayIndex);
                        }

                        if (config["enableFenvotroAnalytics"] != null)
                        {
                            CustomAnalytics.enableFenvotroAnalytics = config["enableFenvotroAnalytics"].AsBool;
                        }

                        if (config["default_slots"] != null)
                        {
                            PlayerProfile.resetSlotContrains((String)config["default_slots"]);
                        }
                        string bladeCost = "5";
                        string blocksCost = "5";
                        if (config["bladeCost"] != null)
                        {
                            bladeCost = config["bladeCost"];
                        }
                        if (config["blocksCost"] != null)
                        {
                            blocksCost = config["blocksCost"];
                        }
                        Inventory.resetBladeBlocksCost(bladeCost, blocksCost);
                        // startAnalytics runs after enableFenvotroAnalytics has been set above.
                        Singleton<CustomAnalytics>.Instance.startAnalytics();
                        // considerHalf defaults to true when the key is absent.
                        bool considerHalf = true;
                        if (config["spinHoldTimeconsiderHalf"] != null)
                        {
                            considerHalf = config["spinHoldTimeconsiderHalf"].AsBool;
                        }
                        SpinWheelHandler.resetHoldTime(timeToHold, considerHalf);
                        // The shown likes start from the stored local count, or 1 when there is
                        // none, and the GET_LIKES request below brings the server count.
                        PlayerProfile.LikesCount = PlayerPrefs.GetInt(MiveRiaConstants.ATTRIBUTE_likes, 1);
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_LIKES);

                    }
                    break;
              
                // In the friends scene the count belongs to the selected friend, and elsewhere to
                // the player. Then the gift counters are restored from PlayerPrefs (GiftHoldTime
                // only when its key exists), the gift user list is loaded and RECEIVE_GIFT_API is
                // requested, continuing the chain that WELCOME_API starts.
                case HTTP_STATE.GET_LIKES:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
                    {
                        if (PlayerProfile.SelectedFriend!= null)
                        {
                            PlayerProfile.SelectedFriend.LikesCount = responseJson["Stats"]["count"].AsInt;
                        }
                    }
                    else
                    {
                        PlayerProfile.LikesCount = responseJson["Stats"]["count"].AsInt;
                    }
                    PlayerProfile.GiftItemSendCount = PlayerPrefs.GetInt(MiveRiaConstants.ATTRIBUTE_GiftSentCount,0);
                    if (PlayerPrefs.HasKey(MiveRiaConstants.ATTRIBUTE_GiftHoldTime))
                    {
                        PlayerProfile.GiftHoldTime = Int64.Parse(PlayerPrefs.GetString(MiveRiaConstants.ATTRIBUTE_GiftHoldTime));
                    }
                    PlayerProfile.loadGiftUserList();
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.RECEIVE_GIFT_API);

                    break;
                // A reply with a Data node means the selected friend is liked; a reply without one
                // means not liked.
                case HTTP_STATE.LIKE_USER_STATUS:
                    if (responseJson["Data"] == null)
                    {
                        PlayerProfile.SelectedFriend.IsLiked = false;
                    }
                    else
                    {
                        PlayerProfile.SelectedFriend.IsLiked = true;
                    }
                    break;
                // Built in display order from four parts of the reply: top, then higher, then the
                // player's own row from mine unless it already appeared in top or higher, then
                // lower. top rows are kept when they have a UserId, and higher and lower rows are
                // skipped when IsUserAlreadyAdded finds them. Example: top A, B; higher B, C;
                // player M in neither; lower D, A gives A, B, C, M, D. The list goes to tab 0.
                case HTTP_STATE.GET_LEADER_BOARD_GLOBAL:

                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        List<LeaderBoardItem> topList = new List<LeaderBoardItem>();
                        bool isSelfUserExists = false;
                        JSONArray finalJson = responseJson["top"].AsArray;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.global, finalJson[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                                isSelfUserExists = true;
                            if(item.UserId != null && !item.UserId.Equals(string.Empty))
                            topList.Add(item);
                        }
                        finalJson = responseJson["higher"].AsArray;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.global, finalJson[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                                isSelfUserExists = true;

                            if (!IsUserAlreadyAdded(topList, item))
                            {
                                topList.Add(item);
                            }
                        }
                        // The mine row is added without the duplicate check used for higher and
                        // lower.
                        if (!isSelfUserExists)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.global, responseJson["mine"]);
                            topList.Add(item);
                        }
                        finalJson = responseJson["lower"].AsArray;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.global, finalJson[i]);
                            if (!IsUserAlreadyAdded(topList, item))
                            {
                                topList.Add(item);
                            }
                        }
                        SocialManager.Instance.UpdateList(topList,0);
                    }
                    break;
                // Same assembly as the global board, using LeaderboardItemType.Richest and sent to
                // tab 1.
                case HTTP_STATE.GET_LEADER_BOARD_RICHEST:

                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        List<LeaderBoardItem> topList = new List<LeaderBoardItem>();
                        JSONArray finalJson = responseJson["top"].AsArray;
                        bool isSelfUserExists = false;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.Richest, finalJson[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                                isSelfUserExists = true;
                            if (item.UserId != null && !item.UserId.Equals(string.Empty))
                            topList.Add(item);
                        }
                        finalJson = responseJson["higher"].AsArray;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.Richest, finalJson[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                                isSelfUserExists = true;
                            if (!IsUserAlreadyAdded(topList, item))
                            {
                                topList.Add(item);
                            }
                        }
                        if (!isSelfUserExists)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.Richest, responseJson["mine"]);
                            topList.Add(item);
                        }
                        finalJson = responseJson["lower"].AsArray;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.Richest, finalJson[i]);
                            if (!IsUserAlreadyAdded(topList, item))
                            {
                                topList.Add(item);
                            }
                        }
                        SocialManager.Instance.UpdateList(topList, 1);
                    }
                    break;

                // Same assembly again, using LeaderboardItemType.MostLiked and sent to tab 2.
                case HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED:

                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        List<LeaderBoardItem> topList = new List<LeaderBoardItem>();
                        JSONArray finalJson = responseJson["top"].AsArray;
                        bool isSelfUserExists = false;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.MostLiked, finalJson[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                                isSelfUserExists = true;
                            if (item.UserId != null && !item.UserId.Equals(string.Empty))
                            topList.Add(item);
                        }
                        finalJson = responseJson["higher"].AsArray;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.MostLiked, finalJson[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                                isSelfUserExists = true;
                            if (!IsUserAlreadyAdded(topList, item))
                            {
                                topList.Add(item);
                            }
                        }
                        if (!isSelfUserExists)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.MostLiked, responseJson["mine"]);
                            topList.Add(item);
                        }
                        finalJson = responseJson["lower"].AsArray;
                        for (int i = 0; i < finalJson.Count; i++)
                        {
                            LeaderBoardItem item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.MostLiked, finalJson[i]);
                            if (!IsUserAlreadyAdded(topList, item))
                            {
                                topList.Add(item);
                            }
                        }
                        SocialManager.Instance.UpdateList(topList, 2);
                    }
                    break;

                case HTTP_STATE.UPDATE_XP_IN_PROFILE:
                    break;
               
                // Only a player logged in to Facebook goes on to SET_ACCESS_TOKEN. Its success
                // requests FRIENDS_FETCH, which in turn requests GET_CUSTOM_FRIENDS.
                case HTTP_STATE.UPDATE_PROFILE:
                    if (Facebook.Unity.FB.IsLoggedIn)
                    {
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SET_ACCESS_TOKEN);
                    }
                    break;
               
                // The request is marked as sent before the notification is built. The payload
                // carries the sender's UserID and XP, the wallet JSON, the picture URL, a name
                // from Util.getUserName, AvtarId and GameAvatar as numbers, and
                // NOTIFICATION_FRIEND_REQUEST, with a title set just before the notification
                // request is added.
                case HTTP_STATE.ADD_CUSTOM_FRIEND:
                    
                    PlayerProfile.SelectedFriend.IsFriendRequestSent = true;
                    NotifyJson = new JSONObject();
                    payLoadJson = new JSONObject();
                    payLoadJson.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
                    payLoadJson.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID);
                    payLoadJson.Add(MiveRiaConstants.ATTRIBUTE_XP_LVL, XP.CurrentXP);
                    payLoadJson.Add("NotificationType", (int)NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST);
                    payLoadJson.Add("Wallet", PlayerProfile.getInstance().getJson());
                    payLoadJson.Add("picUrl", PlayerProfile.getInstance().Picture_url);
                    payLoadJson.Add(MiveRiaConstants.ATTRIBUTE_USER_NAME, Util.getUserName(XP.Name, PlayerProfile.getInstance().UserID));
                    payLoadJson.Add("AvtarId", new JSONNumber((int)PlayerProfile.getInstance().AvtarId));
                    payLoadJson.Add(MiveRiaConstants.ATTRIBUTE_GAME_AVTAR, new JSONNumber((int)PlayerProfile.getInstance().GameAvatar));
                    NotifyJson.Add(MiveRiaConstants.ATTRIBUTE_additionalData, payLoadJson);
                    HttpRequestHandler.title = Util.AppendString(PlayerProfile.getInstance().UserName, " Sent friend request.");
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST, null, null, NotifyJson);

                    break;
                // Approves apporveFriendId locally, then notifies that user with
                // NOTIFICATION_FRIEND_REQUEST_ACCEPTED. The profile fields are the same as for a
                // friend request, except that the name is XP.Name as it stands.
                case HTTP_STATE.APPROVE_FRIEND:
                    PlayerProfile.approveFriend(PlayerProfile.apporveFriendId);
                        JSONObject NotifyResponceJson = new JSONObject();
                        JSONObject payLoadResponceJson = new JSONObject();
                        payLoadResponceJson.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
                        payLoadResponceJson.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.apporveFriendId);
                        payLoadResponceJson.Add(MiveRiaConstants.ATTRIBUTE_XP_LVL, XP.CurrentXP);
                        payLoadResponceJson.Add("NotificationType", (int)NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST_ACCEPTED);
                        payLoadResponceJson.Add("Wallet", PlayerProfile.getInstance().getJson());
                        payLoadResponceJson.Add("picUrl", PlayerProfile.getInstance().Picture_url);
                        payLoadResponceJson.Add(MiveRiaConstants.ATTRIBUTE_USER_NAME, XP.Name);
                        payLoadResponceJson.Add("AvtarId", new JSONNumber((int)PlayerProfile.getInstance().AvtarId));
                        payLoadResponceJson.Add(MiveRiaConstants.ATTRIBUTE_GAME_AVTAR, new JSONNumber((int)PlayerProfile.getInstance().GameAvatar));
                        NotifyResponceJson.Add(MiveRiaConstants.ATTRIBUTE_additionalData, payLoadResponceJson);
                    HttpRequestHandler.title = Util.AppendString(PlayerProfile.getInstance().UserName, " approved friend request.");
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST_APPROVE, null, null, NotifyResponceJson);
                   
                    break;
                // Approved and unapproved custom friends arrive as two arrays and are added to
                // PlayerProfile separately.
                case HTTP_STATE.GET_CUSTOM_FRIENDS:
                        JSONArray customFriends = responseJson[MiveRiaConstants.ATTRIBUTE_apporoved].AsArray;
                        PlayerProfile.addCustomFriends(customFriends);
                        JSONArray unApprovedCustomFriends = responseJson[MiveRiaConstants.ATTRIBUTE_unapporoved].AsArray;
                        PlayerProfile.addunApprovedFriends(unApprovedCustomFriends);
                    break;
                // The selected friend counts as already requested when the player's own UserID
                // appears in that friend's unapproved list.
                case HTTP_STATE.GET_CUSTOM_FRIENDS_FOR_USER:
                    JSONArray unApprovedCustomFriendsForUser = responseJson[MiveRiaConstants.ATTRIBUTE_unapporoved].AsArray;
                    PlayerProfile.SelectedFriend.IsFriendRequestSent = PlayerProfile.isAlreadyFriendRequestSent(unApprovedCustomFriendsForUser, PlayerProfile.getInstance().UserID);
                    break;
                // Success clears accessTokenResent, so a later rejection can again be resent once.
                case HTTP_STATE.SET_ACCESS_TOKEN:
                    accessTokenResent = false;
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.FRIENDS_FETCH);
                    break;
                // After the Data list is added, GET_CUSTOM_FRIENDS is requested, just as on
                // failure.
                case HTTP_STATE.FRIENDS_FETCH:

                    JSONArray friends = responseJson["Data"].AsArray;
                    PlayerProfile.addFriends(friends);
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS);
                    break;
                case HTTP_STATE.FETCH_ADVERTISEMENTS:
                    JSONArray advertisements = responseJson["Data"].AsArray;
                    PlayerProfile.addAdvertisedFriends(advertisements);
                    break;
                case HTTP_STATE.SAVE_STORAGE_DATA:
                    break;
                // Loads the friend's save into FriendsMapInfo before any UI change. It then closes
                // the social or advertisements page if one of them is current, shows the loading
                // object, loads the friends scene and requests notification registration for that
                // user.
                case HTTP_STATE.GET_FRIENDS_DATA:
                    JSONNode savedData = responseJson["Data"];
                    loadFriendsData(savedData);
                    if (UIManager.CurrentPage == UI_PAGES_ID.SocialUi)
                    {
                        UIManager.HidePage(UI_PAGES_ID.SocialUi);
                    }
                    else if(UIManager.CurrentPage == UI_PAGES_ID.Advertisements)
                    {
                        UIManager.HidePage(UI_PAGES_ID.Advertisements);
                    }
                    Singleton<DummyLoading>.Instance.startLoadingObject(true, true);
                    Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.FRIENDS_SCENE_NAME);
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.REGISTER_NOTIFICATION_FOR_USER);
                    break;
                // Same as GET_STORAGE_DATA, except that it reads the save sections whose keys end
                // with SaveShopScreen.inputFieldText.
                case HTTP_STATE.GET_STORAGE_DATA_DEBUG:
                    bool isMapScene1 = false;
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    {
                        isMapScene1 = true;
                    }
                    savedData = responseJson["Data"];
                    loadData(isMapScene1, savedData, SaveShopScreen.inputFieldText);
                    processAfterResult(isMapScene1);
                    break;
                // isMapScene decides how loadData applies the save and how processAfterResult
                // reloads. From the map scene the in-memory game data is rebuilt and the map
                // reloaded. Elsewhere the files are written and the map scene is loaded.
                case HTTP_STATE.GET_STORAGE_DATA:
                    bool isMapScene = false;
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    {
                        isMapScene = true;
                    }
                    savedData = responseJson["Data"];
                    loadData(isMapScene, savedData);
                    processAfterResult(isMapScene);
                    break;
                // A new FriendsProfile replaces SelectedFriend. A non-empty UserID continues to
                // GET_FRIENDS_DATA when internet is available and shows a connection toast when it
                // is not. An empty UserID does nothing further.
                case HTTP_STATE.GET_VISIT_FIRENDS_PROFILE:
                    
                    PlayerProfile.SelectedFriend = new FriendsProfile();
                    PlayerProfile.SelectedFriend.setData(responseJson["Data"]);
                    if (PlayerProfile.SelectedFriend.UserID != null && !PlayerProfile.SelectedFriend.UserID.Equals(string.Empty))
                    {
                        if (Util.InternetAvailbale())
                        {
                            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_FRIENDS_DATA);
                        }
                        else
                        {
                            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
                        }
                    }
                    break;
                // The previous default friend is removed before the new one is built from Data and
                // added.
                case HTTP_STATE.GET_DEFAULT_FIRENDS_PROFILE:
                    PlayerProfile.removeDefaultFriend();
                    PlayerProfile.defaultFriend = new FriendsProfile();
                    PlayerProfile.defaultFriend.setData(responseJson["Data"]);
                    PlayerProfile.addDefaultFriend();
                    break;
                // A successful profile deletion is followed by UPDATE_PROFILE.
                case HTTP_STATE.DELETE_PROFILE:
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_PROFILE);
                    break;
            }
        }
        else
        {
            // Replies whose Result is not OK.
            switch (state)
            {
                // This state has no OK case, and its reply is judged by whether a Time field is
                // present. With one, the server offset is refreshed, pause is lifted, the
                // connection popup is closed, and the country and the India ad cap from
                // WELCOME_API go to AdsManager. Without one, the popup is shown again.
                case HTTP_STATE.GET_FENVOTRO_CURRENT_TIME:   
                    if (responseJson["Time"] != null)
                    {
                        long serverTime2 = responseJson["Time"].AsLong;
                        Util.ServerTimeDiffernceInSeconds = Util.getDiffernceFromServerTime(serverTime2);
                        UIManager.Pause = false;
                        InGameConnectionErrorPopup.Instance.disable();
                        country = responseJson["Country"];
                        AdsManager.Instance.resetAdsPerCountry(country,maxAdsPerdayIndia);
                    }
                    else
                    {
                        InGameConnectionErrorPopup.Instance.setData();
                    }
                    break;
                // A rejected unfriend call shows the same connection toast as a transport failure.
                case HTTP_STATE.UN_FRIEND:
                    
                    ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
                    break;

                case HTTP_STATE.UPDATE_SALE_SLOTS:
                    if (UIManager.CurrentPage == UI_PAGES_ID.StorageUI)
                    {
                        JSONObject jsonResult = new JSONObject();
                        jsonResult.Add("Result", "Error");
                        Singleton<StroageUI>.Instance.PurchaseResponce(jsonResult);
                    }
                    break;
                case HTTP_STATE.GET_LEADER_BOARD_GLOBAL:

                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        SocialManager.Instance.UpdateList(null,0);
                    }
                    break;
                case HTTP_STATE.GET_LEADER_BOARD_RICHEST:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        SocialManager.Instance.UpdateList(null, 1);
                    }
                    break;
                case HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        SocialManager.Instance.UpdateList(null, 2);
                    }
                    break;
                case HTTP_STATE.FRIENDS_FETCH:
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS);
                    break;
                // A failed advertisement fetch refreshes the advertisements UI only while that
                // page is the current page.
                case HTTP_STATE.FETCH_ADVERTISEMENTS:
                    if (UIManager.CurrentPage == UI_PAGES_ID.Advertisements)
                    {
                        AdvertisementManager.Instance.updateUI();
                    }
                    break;
                case HTTP_STATE.PURCHASE_SALE:
                        imageCallback.PurchaseResponce(responseJson);
                    break;
                case HTTP_STATE.SET_ACCESS_TOKEN:
                    // A rejected token is sent once more, not again and again.
                    if (!accessTokenResent)
                    {
                        // The flag is static, so the single resend is shared across pooled
                        // instances until a successful SET_ACCESS_TOKEN clears it.
                        accessTokenResent = true;
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SET_ACCESS_TOKEN);
                    }
                    break;
                // A rejected handshake shows the story scene's connection popup with (true,
                // false).
                case HTTP_STATE.WELCOME_API:
                    StoryHandler.Instance.EnableConnectionErrorPopUP(true, false);
                    break;
                case HTTP_STATE.UPDATE_XP_IN_PROFILE:
                    break;
                // Code 208 comes with the existing user's id under the key User Id Found. That id
                // is kept in MiveRiaConstants.deleteUserID, and an FB_LOGIN_RESTORE confirmation
                // popup is shown with this instance as its owner. Other codes are ignored.
                case HTTP_STATE.UPDATE_PROFILE:
                    {
                        // id already exist
                        if (responseJson["Code"].AsInt == 208)
                        {
                            MiveRiaConstants.deleteUserID = responseJson["User Id Found"];
                            UIManager.ShowPage(UI_PAGES_ID.POP_UP);
                            Singleton<PopUp>.Instance.SetData(this, SupermallConstants.USER_ALREAY_EXIST, SupermallConstants.USER_ALREAY_MESSEGE, PopUp.PopUpType.FB_LOGIN_RESTORE, PopUp.Type.CONFIRMATION);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Limits SET_ACCESS_TOKEN to one resend between successes.
    /// </summary>
    static bool accessTokenResent;
    /// <summary>
    /// Replaced by the Country field of each successful time check, and India until then.
    /// </summary>
    public static string country = "India";
    /// <summary>
    /// Kept as a string and replaced from Config by WELCOME_API only when maxAdsPerDayIndia is
    /// present.
    /// </summary>
    public static string maxAdsPerdayIndia = "15";

    /// <summary>
    /// Decides what follows a loaded server save. loadedFriendsData set to true does nothing.
    /// Outside the map scene it shows loading text, loads the map scene and resets ads. Inside the
    /// map scene it marks the first-time load, resets the loading percent and flag, and loads the
    /// map scene again so it starts from the rebuilt data.
    /// </summary>
    public void processAfterResult(bool isMapscene,bool loadedFriendsData = false)
    {
        if (loadedFriendsData)
        {

        }
        else if (!isMapscene)
        {
            StoryHandler.Instance.setLoadingText();
            Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
            AdsManager.Instance.reset();
        }
        else
        {
            FtueManager.isLoadingForTheFirstTime = true;
            LoadingGame.Instance.Percent = 0;
            LoadingGame.loadingComplete = false;
            Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
        }
    }

     
    /// <summary>
    /// Applies a downloaded save. Each section is read from savedData[name + appender]["data"] as
    /// base64. gameData is unzipped when a compressed key is present at all, whatever its value,
    /// and read as plain UTF-8 otherwise, while the binary sections are handled the same way in
    /// both cases. With isMapSceneDebug false the game JSON is written to its file. With true,
    /// GameData, MapInfo and Inventory are rebuilt in memory from it. Empty sections are skipped.
    /// </summary>
    public void loadData(bool isMapSceneDebug,JSONNode savedData, String appender = "")
    {
        // Only the presence of the compressed key matters; its value is never read.
        bool compressed = false;
        if (savedData["compressed"] != null)
        {
            compressed = true;
        }
        if (compressed)
        {
            String base64String = savedData["gameData"+appender]["data"];           
            byte[] data = Convert.FromBase64String(base64String);
            string jsonData = HttpRequestHandler.UnzipData(data);
       
            JSONNode gameDataJson = JSON.Parse(jsonData);

            if (!isMapSceneDebug)
            {
                // The file path is AdsManager.FilePath followed by Game.GameData.CurrentfilePath.
                Util.WriteJsonFile(gameDataJson, AdsManager.FilePath + Game.GameData.CurrentfilePath);
            }
            else {
                // The singletons are cleared before the new GameData reads the JSON, and
                // LoadingGame's percent is reset for the reload. The rebuilt data is then written
                // to its file as well.
                Game.GameData.setInstance(null);
                MapInfo.setInstanceToNull();
                Game.GameData.CreateNewinstance();
                Inventory.SetInstanceToNull();

                LoadingGame.Instance.Percent = 0;
                Game.GameData.Instance.ReadJsonFile(gameDataJson);
                Game.GameData.Instance.WriteJsonFile();
            }

            // Both branches decode procutCount the same way. This section has to be present,
            // because a null string reaching Convert.FromBase64String throws.
            if (!isMapSceneDebug)
            {
                //ProductCount
                String base64StringMaintn = savedData["procutCount"+appender]["data"];
                byte[] dataMaintn = Convert.FromBase64String(base64StringMaintn);
                //maintaining product count in dictionary
                ProductsCountMaintainer productMaintainer = Util.Deserialize<ProductsCountMaintainer>(dataMaintn);
                productMaintainer.saveData();
            }
            else {
                String base64StringMaintn = savedData["procutCount" + appender]["data"];
                byte[] dataMaintn = Convert.FromBase64String(base64StringMaintn);
                //maintaining product count in dictionary
                ProductsCountMaintainer productMaintainer = Util.Deserialize<ProductsCountMaintainer>(dataMaintn);
                productMaintainer.saveData();
            }

            //supermarket 1
            string base64String1 = string.Empty;
            // Both shelf sections are read inside try blocks. A failure there is only logged, and
            // the empty string left in place skips that shelf file.
            try
            {
                base64String1 = savedData["glassSupermall"+appender]["data"];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (base64String1 != null && base64String1.Length != 0)
            {
                byte[] data1 = Convert.FromBase64String(base64String1);
                //shelves
                ShelvesInfo shelve1 = Util.Deserialize<ShelvesInfo>(data1);
                // Each shelf section is deserialised and written to a file under
                // AdsManager.FilePath named after its gameplay scene.
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME, shelve1, false);
            }

            //supermarket 2
            string base64String2 = string.Empty;
            try
            {
                base64String2 = savedData["supermall"+appender]["data"];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (base64String2 != null && base64String2.Length != 0)
            {
                byte[] data2 = Convert.FromBase64String(base64String2);
                //shelves
                ShelvesInfo shelves = Util.Deserialize<ShelvesInfo>(data2);
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GAMEPLAY_SCENE_NAME, shelves, false);
            }

            //demandGeneration
            String base64StringDmg = savedData["demandGeneration"+appender]["data"];
            // setNull runs before the emptiness check, so an empty demandGeneration section leaves
            // the old details cleared.
            DemandGenerationDetails.setNull();
            if (base64StringDmg != null && base64StringDmg.Length != 0)
            {
                byte[] dataDmg = Convert.FromBase64String(base64StringDmg);
                DemandGenerationDetails demandGenerationData = Util.Deserialize<DemandGenerationDetails>(dataDmg);
                demandGenerationData.saveData();
            }
           
            //tree generation
            String base64StringTre = savedData["treeSet"+appender]["data"];
            if (base64StringTre != null && base64StringTre.Length != 0)
            {
                byte[] dataTre = Convert.FromBase64String(base64StringTre);
                TreeSetDataController TreeSetCon = Util.Deserialize<TreeSetDataController>(dataTre);
                TreeSetData treeSetCut = null;
                String key = TreeSetCon.getTreesetCutting();
                if (key != null)
                {
                    TreeSetCon.ListOfTreeSet.TryGetValue(key, out treeSetCut);
                }
                TreeSetDataController.saveData(TreeSetCon);
                TreeSetCon = null;
                TreeSetDataController.getInstacne().reset();
                TreeSetDataController.setNull();
            }         
            //storage management
            String base64StringsllMg = savedData["sellerMgmt"+appender]["data"];
            // Unlike demandGeneration, SellerManagement is cleared only when its section has data.
            if (base64StringsllMg != null && base64StringsllMg.Length != 0)
            {
                SellerManagement.setNull();
                byte[] dataSlr = Convert.FromBase64String(base64StringsllMg);
                SellerManagement SellerData = Util.Deserialize<SellerManagement>(dataSlr);
                SellerData.saveData();
            }
        }
        else
        {
            // Uncompressed saves go through the same steps. Only gameData differs, being decoded
            // as UTF-8 text instead of unzipped.
            String base64String = savedData["gameData"+appender]["data"];           
            byte[] data = Convert.FromBase64String(base64String);
            string jsonData = System.Text.Encoding.UTF8.GetString(data);
            JSONNode gameDataJson = JSON.Parse(jsonData);
            if (!isMapSceneDebug)
            {
                Util.WriteJsonFile(gameDataJson, AdsManager.FilePath + Game.GameData.CurrentfilePath);
            }
            else
            {
                Game.GameData.setInstance(null);
                MapInfo.setInstanceToNull();
                Game.GameData.CreateNewinstance();
                Inventory.SetInstanceToNull();

                LoadingGame.Instance.Percent = 0;
                Game.GameData.Instance.ReadJsonFile(gameDataJson);
                Game.GameData.Instance.WriteJsonFile();
            }
            if (!isMapSceneDebug)
            {
                //ProductCount
                String base64StringMaintn = savedData["procutCount"+appender]["data"];
                byte[] dataMaintn = Convert.FromBase64String(base64StringMaintn);
                //maintaining product count in dictionary
                ProductsCountMaintainer productMaintainer = Util.Deserialize<ProductsCountMaintainer>(dataMaintn);
                productMaintainer.saveData();
            }
            else
            {
                String base64StringMaintn = savedData["procutCount"+appender]["data"];
                byte[] dataMaintn = Convert.FromBase64String(base64StringMaintn);
                //maintaining product count in dictionary
                ProductsCountMaintainer productMaintainer = Util.Deserialize<ProductsCountMaintainer>(dataMaintn);
                productMaintainer.saveData();
            }

            //supermarket 1
            string base64String1 = string.Empty;
            try
            {
                base64String1 = savedData["glassSupermall" + appender]["data"];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (base64String1 != null && base64String1.Length != 0)
            {
                byte[] data1 = Convert.FromBase64String(base64String1);
                //shelves
                ShelvesInfo shelves = Util.Deserialize<ShelvesInfo>(data1);
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME, shelves, false);
            }


            //supermarket 2
            string base64String2 = string.Empty;
            try
            {
                base64String2 = savedData["supermall"+appender]["data"];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (base64String2 != null && base64String2.Length != 0)
            {
                byte[] data2 = Convert.FromBase64String(base64String2);
                //shelves
                ShelvesInfo shelves = Util.Deserialize<ShelvesInfo>(data2);
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GAMEPLAY_SCENE_NAME, shelves, false);
            }

            //demandGeneration
            String base64StringDmg = savedData["demandGeneration"+appender]["data"];
            // As in the compressed path, the demand details are cleared even when the section is
            // empty.
            DemandGenerationDetails.setNull();
            if (base64StringDmg != null && base64StringDmg.Length != 0)
            {
                byte[] dataDmg = Convert.FromBase64String(base64StringDmg);
                DemandGenerationDetails demandGenerationData = Util.Deserialize<DemandGenerationDetails>(dataDmg);
                demandGenerationData.saveData();
            }            
            //tree generation
            String base64StringTre = savedData["treeSet"+appender]["data"];
            if (base64StringTre != null && base64StringTre.Length != 0)
            {
                byte[] dataTre = Convert.FromBase64String(base64StringTre);
                TreeSetDataController TreeSetCon = Util.Deserialize<TreeSetDataController>(dataTre);
                TreeSetData treeSetCut = null;
                String key = TreeSetCon.getTreesetCutting();
                if (key != null)
                {
                    TreeSetCon.ListOfTreeSet.TryGetValue(key, out treeSetCut);
                }
                TreeSetDataController.saveData(TreeSetCon);
                TreeSetCon = null;
                TreeSetDataController.getInstacne().reset();
                TreeSetDataController.setNull();
            }

           //storage management
            String base64StringsllMg = savedData["sellerMgmt"+appender]["data"];
            if (base64StringsllMg != null && base64StringsllMg.Length != 0)
            {
                SellerManagement.setNull();
                byte[] dataSlr = Convert.FromBase64String(base64StringsllMg);
                SellerManagement SellerData = Util.Deserialize<SellerManagement>(dataSlr);
                SellerData.saveData();
            }
        }
        
}

    /// <summary>
    /// Uses the same section layout as loadData, but without an appender and without product counts
    /// or shelves, and nothing is written to disk. FriendsMapInfo receives the game JSON, demand
    /// details, tree set and seller data. SellerManagement.setNull is still called before a
    /// non-empty seller section is deserialised.
    /// </summary>
    public void loadFriendsData(JSONNode savedData)
    {
        bool compressed = false;
        if (savedData["compressed"] != null)
        {
            compressed = true;
        }
        if (compressed)
        {
            String base64String = savedData["gameData"]["data"];
            byte[] data = Convert.FromBase64String(base64String);
            string jsonData = HttpRequestHandler.UnzipData(data);

            JSONNode gameDataJson = JSON.Parse(jsonData);
            // setNull runs before Instance is used, so the friend's data goes onto the instance
            // obtained after the reset.
            FriendsMapInfo.setNull();
            FriendsMapInfo.Instance.setJson(gameDataJson);



            //demandGeneration
            String base64StringDmg = savedData["demandGeneration"]["data"];
            if (base64StringDmg != null && base64StringDmg.Length != 0)
            {
                byte[] dataDmg = Convert.FromBase64String(base64StringDmg);
                DemandGenerationDetails demandGenerationData = Util.Deserialize<DemandGenerationDetails>(dataDmg);
                FriendsMapInfo.Instance.setDemandGenerationDetails(demandGenerationData);
            }
            //tree generation
            String base64StringTre = savedData["treeSet"]["data"];
            if (base64StringTre != null && base64StringTre.Length != 0)
            {
                byte[] dataTre = Convert.FromBase64String(base64StringTre);
                TreeSetDataController TreeSetCon = Util.Deserialize<TreeSetDataController>(dataTre);

                FriendsMapInfo.Instance.setTresetData(TreeSetCon);


            }
            //storage management
            String base64StringsllMg = savedData["sellerMgmt"]["data"];
            if (base64StringsllMg != null && base64StringsllMg.Length != 0)
            {
                SellerManagement.setNull();
                byte[] dataSlr = Convert.FromBase64String(base64StringsllMg);
                SellerManagement SellerData = Util.Deserialize<SellerManagement>(dataSlr);
                FriendsMapInfo.Instance.setSelelrmanagementData(SellerData);
            }
        }
        else
        {
            // The uncompressed friend save differs only in reading gameData as UTF-8 text instead
            // of unzipping it.
            String base64String = savedData["gameData"]["data"];
            byte[] data = Convert.FromBase64String(base64String);
            string jsonData = System.Text.Encoding.UTF8.GetString(data);

            JSONNode gameDataJson = JSON.Parse(jsonData);
            FriendsMapInfo.setNull();
            FriendsMapInfo.Instance.setJson(gameDataJson);

            //demandGeneration
            String base64StringDmg = savedData["demandGeneration"]["data"];
            if (base64StringDmg != null && base64StringDmg.Length != 0)
            {
                byte[] dataDmg = Convert.FromBase64String(base64StringDmg);
                DemandGenerationDetails demandGenerationData = Util.Deserialize<DemandGenerationDetails>(dataDmg);
                FriendsMapInfo.Instance.setDemandGenerationDetails(demandGenerationData);
            }
            //tree generation
            String base64StringTre = savedData["treeSet"]["data"];
            if (base64StringTre != null && base64StringTre.Length != 0)
            {
                byte[] dataTre = Convert.FromBase64String(base64StringTre);
                TreeSetDataController TreeSetCon = Util.Deserialize<TreeSetDataController>(dataTre);

                FriendsMapInfo.Instance.setTresetData(TreeSetCon);


            }
            //storage management
            String base64StringsllMg = savedData["sellerMgmt"]["data"];
            if (base64StringsllMg != null && base64StringsllMg.Length != 0)
            {
                SellerManagement.setNull();
                byte[] dataSlr = Convert.FromBase64String(base64StringsllMg);
                SellerManagement SellerData = Util.Deserialize<SellerManagement>(dataSlr);
                FriendsMapInfo.Instance.setSelelrmanagementData(SellerData);
            }


        }
    }
}
