/*
 * Turns each HTTP_STATE into one outgoing call: addHttpRequest takes an HttpRequest from the pool,
 * or makes a new one when the pool has none, and hands it either a bare address (picture
 * downloads) or the state's address plus the body from getJson. getJson fills the caller's object,
 * or a fresh one, with "uid" and the state's own fields. Several of those fields are read from
 * static values (title, deleteUserID, defaultFriendId, apporveFriendId, RemoveGiftAutoId, the
 * selected friend), so those must be set before the request is added. A finished request comes
 * back through addHttpRequestbackToPool for reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Sends the game's server requests: hands each one to a pooled HttpRequest component, with the
/// address of its HTTP_STATE (MiveRiaConstants.SERVER_URL + "/" + the state's name) and a JSON body
/// built from the player's data. The saved game travels GZip-compressed and Base64-encoded;
/// UnzipData reads it back.
/// </summary>
public class HttpRequestHandler : Singleton<HttpRequestHandler>
{
    /// <summary>Title of the push message that the next SEND_NOTIFICATION_* request asks for.</summary>
    public static string title = string.Empty;

    private readonly List<HttpRequest> pool = new List<HttpRequest>();

    /// <summary>
    /// Picture downloads go to url (the player's own picture when none is given); every other state
    /// posts its body, jc with the state's fields added, to the state's address.
    /// </summary>
    public void addHttpRequest(HTTP_STATE state, HttpRequestCallback callback = null, string url = null, JSONObject jc = null)
    {
        // The component is taken before the branch, so both kinds of request reuse the same pool.
        HttpRequest request = getHttpRequestFromPool();
        if (state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE || state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE_AGAIN || state == HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE)
        {
            // Downloads send no body (null); a url passed in wins over the player's picture
            // address.
            request.request(url ?? PlayerProfile.getInstance().Picture_url, state, null, callback);
        }
        else
        {
            // A url passed in replaces the state's address, but the body is still built for the
            // state.
            request.request(url ?? getUrl(state), state, getJson(state, jc), callback);
        }
    }

    public void addHttpRequestbackToPool(HttpRequest request)
    {
        // Duplicates are refused: a request listed twice would be handed to two callers at once.
        if (request != null && !pool.Contains(request))
        {
            pool.Add(request);
        }
    }

    private HttpRequest getHttpRequestFromPool()
    {
        // Takes from the end so the list never shifts. Entries that compare equal to null, such as
        // destroyed Unity objects, are dropped, and the loop tries the next one.
        while (pool.Count > 0)
        {
            HttpRequest pooled = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            if (pooled != null)
            {
                return pooled;
            }
        }
        // A new request gets its own GameObject under this handler, so it lives and dies with the
        // handler.
        GameObject requestObject = new GameObject("HttpRequest");
        requestObject.transform.parent = transform;
        return requestObject.AddComponent<HttpRequest>();
    }

    public static string getUrl(HTTP_STATE state)
    {
        // The enum name is used as it stands, e.g. HTTP_STATE.UN_FRIEND gives SERVER_URL +
        // "/UN_FRIEND".
        return MiveRiaConstants.SERVER_URL + "/" + state;
    }

    private static string selectedFriendId()
    {
        // Gives an empty string when no friend is selected, so every "target" field is present
        // even without a friend.
        return PlayerProfile.SelectedFriend != null ? PlayerProfile.SelectedFriend.UserID : string.Empty;
    }

    /// <summary>
    /// Every body names the player ("uid"); "target" is the other player a request is about.
    /// </summary>
    private JSONObject getJson(HTTP_STATE state, JSONObject jc)
    {
        PlayerProfile profile = PlayerProfile.getInstance();
        // When jc is given, it is filled in place and returned, so the caller's object ends up
        // holding the whole body.
        JSONObject json = jc ?? new JSONObject();
        json.Add("uid", profile.UserID ?? string.Empty);
        switch (state)
        {
            case HTTP_STATE.WELCOME_API:
                json.Add("device", SystemInfo.deviceUniqueIdentifier);
                json.Add("version", Application.version);
                break;
            case HTTP_STATE.UPDATE_PROFILE:
            case HTTP_STATE.UPDATE_GAME_AVATAR:
            case HTTP_STATE.UPDATE_XP_IN_PROFILE:
            case HTTP_STATE.UPDATE_SALE_SLOTS:
            case HTTP_STATE.SET_ACCESS_TOKEN:
                addProfile(json, profile);
                break;
            case HTTP_STATE.SAVE_STORAGE_DATA:
                // addProfile returns the inner "profile" object, so the save time goes inside
                // "profile" and not at the top level.
                addProfile(json, profile).Add(MiveRiaConstants.ATTRIBUTE_lastsavedTime, Util.getCurrentMillis(true));
                json.Add("version", profile.DataGlobalVersion);
                json.Add("storage", getStorageJson());
                break;
            case HTTP_STATE.DELETE_PROFILE:
                json.Add("target", MiveRiaConstants.deleteUserID ?? string.Empty);
                break;
            case HTTP_STATE.UPDATE_NOTIFICATION_ID:
                json.Add("notificationId", CustomAnalytics.android_notificaion_id);
                break;
            case HTTP_STATE.GET_STORAGE_DATA_DEBUG:
                // This value and the ones below are read when the body is built; changing them
                // after addHttpRequest has no effect on that request.
                json.Add("slot", SaveShopScreen.inputFieldText ?? string.Empty);
                break;
            case HTTP_STATE.GET_DEFAULT_FIRENDS_PROFILE:
                json.Add("target", PlayerProfile.defaultFriendId ?? string.Empty);
                break;
            case HTTP_STATE.APPROVE_FRIEND:
                json.Add("target", PlayerProfile.apporveFriendId ?? string.Empty);
                break;
            case HTTP_STATE.CONSUME_GIFT_API:
                json.Add("giftId", PlayerProfile.RemoveGiftAutoId ?? string.Empty);
                break;
            case HTTP_STATE.SEND_GIFT_API:
                JSONObject gift = new JSONObject();
                gift.Add(FriendsProfile.KEY_GIFT_PRODUCT, SocialManager.GiftSelectedIndex);
                json.Add("target", selectedFriendId());
                json.Add("gift", gift);
                break;
            case HTTP_STATE.GET_LIKES:
                // The friend is named only on the friends scene with a friend selected; otherwise
                // the body carries "uid" alone.
                if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME) && PlayerProfile.SelectedFriend != null)
                {
                    json.Add("target", selectedFriendId());
                }
                break;
            case HTTP_STATE.GET_FRIENDS_DATA:
            case HTTP_STATE.GET_VISIT_FIRENDS_PROFILE:
            case HTTP_STATE.GET_CUSTOM_FRIENDS_FOR_USER:
            case HTTP_STATE.ADD_CUSTOM_FRIEND:
            case HTTP_STATE.UN_FRIEND:
            case HTTP_STATE.LIKE_USER_STATUS:
            case HTTP_STATE.PURCHASE_SALE:
            case HTTP_STATE.REGISTER_NOTIFICATION_FOR_USER:
                json.Add("target", selectedFriendId());
                break;
            case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_GIFT:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST_APPROVE:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_UPDATE_SALE:
                // title is not cleared here, so a later notification request sends the same title
                // unless it is set again.
                json.Add("title", title ?? string.Empty);
                break;
        }
        return json;
    }

    /// <summary>The player's profile as friends see it, with the level and coins the leaderboards rank by.</summary>
    private static JSONObject addProfile(JSONObject json, PlayerProfile profile)
    {
        JSONObject p = new JSONObject();
        p.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, profile.UserID ?? string.Empty);
        p.Add(MiveRiaConstants.ATTRIBUTE_USER_NAME, profile.UserName);
        p.Add(MiveRiaConstants.ATTRIBUTE_XP_LVL, XP.CurrentXP);
        // "None" is sent when the player has no picture address.
        p.Add(FriendsProfile.KEY_PIC_URL, profile.Picture_url ?? "None");
        p.Add(FriendsProfile.KEY_AVTAR_ID, (int)profile.AvtarId);
        p.Add(MiveRiaConstants.ATTRIBUTE_GAME_AVTAR, (int)profile.GameAvatar);
        p.Add(FriendsProfile.KEY_WALLET, profile.getJson());
        // The linked account ids are added only when set, so a missing key means no link.
        if (!string.IsNullOrEmpty(profile.Fbid))
        {
            p.Add(MiveRiaConstants.FB_ID_ATTRIBUTE_STRING, profile.Fbid);
        }
        if (!string.IsNullOrEmpty(profile.Googleid))
        {
            p.Add(MiveRiaConstants.GOOGLE_ID_ATTRIBUTE_STRING, profile.Googleid);
        }
        // The top-level "xp", "coins" and "fb" repeat values from the profile, beside the nested
        // object.
        json.Add("profile", p);
        json.Add("xp", XP.CurrentXP);
        json.Add("coins", XP.Coins);
        json.Add("fb", profile.Fbid ?? string.Empty);
        // Returns the nested object, not json, so callers can add fields into "profile".
        return p;
    }

    /// <summary>
    /// The saved game in the form HttpRequest.loadData reads back: the game tree compressed, the
    /// other stores as their serialized bytes, each Base64 under "data".
    /// </summary>
    private static JSONObject getStorageJson()
    {
        // Until loading completes, the saved game file is what gets uploaded; after that, or when
        // the file gives nothing (null), the live GameInfo is used.
        JSONNode game = LoadingGame.loadingComplete ? null : Util.readJsonFile(AdsManager.FilePath + Game.GameData.CurrentfilePath);
        if (game == null)
        {
            game = Game.GameData.Instance.GameInfo();
        }
        JSONObject storage = new JSONObject();
        storage.Add("compressed", new JSONBool(true));
        // Only gameData is compressed; the other stores go as their bytes. Each is Base64 text.
        storage.Add("gameData", dataJson(ZipData(game.ToString())));
        storage.Add("procutCount", dataJson(Util.ReadBytes(ProductsCountMaintainer.getInstance())));
        storage.Add("glassSupermall", dataJson(readFile(AdsManager.FilePath + SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME)));
        storage.Add("supermall", dataJson(readFile(AdsManager.FilePath + SupermallConstants.GAMEPLAY_SCENE_NAME)));
        storage.Add("demandGeneration", dataJson(Util.ReadBytes(DemandGenerationDetails.getInstance())));
        storage.Add("treeSet", dataJson(Util.ReadBytes(TreeSetDataController.getInstacne())));
        storage.Add("sellerMgmt", dataJson(Util.ReadBytes(SellerManagement.getInstance())));
        return storage;
    }

    private static byte[] readFile(string path)
    {
        // A missing file gives null, which dataJson turns into an empty "data" string.
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    private static JSONObject dataJson(byte[] bytes)
    {
        JSONObject data = new JSONObject();
        data.Add("data", bytes == null ? string.Empty : Convert.ToBase64String(bytes));
        return data;
    }

    private static byte[] ZipData(string text)
    {
        // The GZip stream is disposed before ToArray, so its trailer is written into output;
        // ToArray still works on the closed MemoryStream.
        using (MemoryStream output = new MemoryStream())
        {
            using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                zip.Write(bytes, 0, bytes.Length);
            }
            return output.ToArray();
        }
    }

    /// <summary>
    /// Unpacks compressed text: GZip (starts 1F 8B), zlib (a 78 header whose check value divides
    /// by 31) or else raw Deflate.
    /// </summary>
    public static string UnzipData(byte[] data)
    {
        bool gzip = data.Length > 1 && data[0] == 0x1f && data[1] == 0x8b;
        // A zlib header read as a big-endian number is a multiple of 31, e.g. 78 9C = 0x789C =
        // 30876 = 31 × 996, so it is read as zlib. Data shorter than two bytes falls through to
        // raw Deflate.
        bool zlib = data.Length > 1 && data[0] == 0x78 && ((data[0] << 8) | data[1]) % 31 == 0;
        using (MemoryStream input = new MemoryStream(data))
        using (Stream unzip = gzip ? new GZipStream(input, CompressionMode.Decompress)
            : zlib ? new ZLibStream(input, CompressionMode.Decompress)
            : (Stream)new DeflateStream(input, CompressionMode.Decompress))
        using (StreamReader reader = new StreamReader(unzip, Encoding.UTF8))
        {
            // Decodes the whole stream as UTF-8 text in one read.
            return reader.ReadToEnd();
        }
    }
}
