/*
 * Collects gameplay, purchase and app events and sends each one to Unity Analytics, to a separate
 * HTTP analytics backend, or to both. Each log method fills the shared dictionaryToSend, clearing
 * it on the first key, and then names the event. LogEvent hands that dictionary to
 * logFenvotroEvent and logUnityEvent. The backend path becomes a JSON body that addHttpRequest
 * passes to a coroutine. The coroutine adds profile and credential fields, resolves the URL
 * through SERVICE_MAP, and hands the body to a pooled AnalyticsRequest. Start must fill
 * SERVICE_MAP and the device fields before startAnalytics sends the profile request, and other
 * backend events are dropped until isStarted is true.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Analytics;

/// <summary>
/// Most instance methods reach their data through Singleton&lt;CustomAnalytics&gt;.Instance rather
/// than this, so callers normally use the singleton, and every event shares that object's single
/// dictionaryToSend.
/// </summary>
public class CustomAnalytics : Singleton<CustomAnalytics> {

    /// <summary>
    /// Template for every pooled request; OnEnable and getHttpReuestFromPool clone it with
    /// Instantiate, so it must be assigned in the Inspector before the object is enabled.
    /// </summary>
    public AnalyticsRequest httpreQuest;
    /// <summary>
    /// Cast to int to index PlayBlazerConstants._BASE_URLS_ANALYTICS, so the enum's member order
    /// must match that array's order.
    /// </summary>
    public ENV_PLAY_BLAZER env;

    /// <summary>
    /// Idle requests waiting to be reused; null until the first OnEnable, so calling
    /// getHttpReuestFromPool before then throws.
    /// </summary>
    private List<AnalyticsRequest> requestList;

    /// <summary>
    /// Master switch, checked both in addHttpRequest and in logFenvotroEvent; turning it off stops
    /// the backend path but not the Unity Analytics calls.
    /// </summary>
    public static bool enableFenvotroAnalytics = true;

    /// <summary>
    /// Maps each request state to the relative path appended to the base URL; static and filled in
    /// Start, so getUrl throws KeyNotFoundException for any state looked up before Start runs.
    /// </summary>
    static Dictionary<ANALYTICS_STATE, string> SERVICE_MAP = new Dictionary<ANALYTICS_STATE, string>();

    #region defines Keys for Analytics
    /// <summary>
    /// Parameter names used as keys in dictionaryToSend; a key may appear only once per event
    /// because addEventData uses Dictionary.Add.
    /// </summary>
    public static string Ad_Shown_key = "Ad_Shown";
    public static string Shared_key = "App_Shared";
    public static string Opened_key = "App_Opened";

    public static string XpLvl_Key = "Xp";
    public static string time_Key = "Time";
    public static string method_Key = "Method";
    /// <summary>
    /// Source_Key and Sink_Key are title prefixes, not parameter keys: logSourceEvent and
    /// logSinkEvent join one of them to the value key to form the event title.
    /// </summary>
    public static string Source_Key = "Source_";
    public static string Sink_Key = "Sink_";
    public static string Action_Key = "Action";
    public static string Lable_Key = "Category";

    public static string Coins_Key = "Coins";
    public static string Gems_Key = "Gems";
    public static string gameScene_key = "gameScene";

    public static string Ingame_Count_key = "Ingame_Count";
    public static string Ingame_Count_Global_key = "Ingame_Count_Global";
    public static string PhyscialDay_key = "PhyscialDay";
    public static string Iap_user_key = "Has_Done_IAP";
    public static string Pack_key = "Pack";
    public static string Dollar_Value_Key = "Dollar_Value";
    public static string Total_Gems_Purchased_key = "Total_Gems_Purchased";
    public static string Total_Coins_Purchased_key = "Total_Coins_Purchased";
    public static string Factory_Key = "Factory";
    public static string Decorative_Key = "Decorative";


    public static string ShipmentPurchased_Key = "Id";
    public static string Qty_Key = "Qty";
    public static string Total_Shipment_Purchased_Key = "Total_Shipment_Purchased";
	public static string Cost_Key = "Cost";
    public static string Cost_Type_Key = "Cost_type";

    public static string First_Purchase_Xp_level_key = "First_Purchase_Xp_level";
    public static string Booster_Used_Count_key = "Booster_Used_Count";
    public static string Outer_Demand_Fullfilled_key = "Outer_Demand_Fullfilled";
    public static string Coins_Made_key = "Coins_Made";
    public static string Gems_Made_key = "Gems_Made";
    public static string Achivements_Unlocked_key = "Achivement";
    public static string Achivements_Id = "Achivement_Id";
    public static string Discount_Key = "Discount";
    public static string Total_Purchases_key =  "Total_Purchases";

    public static string Total_Items_Before_Buy =  "Total_Items_Before_Buy";
    public static string Total_Items_After_Buy =  "Total_Items_After_Buy";

    public static string Reward_Key = "Reward";
    public static string Language_key = "Language";

    public static string Cashire_Hired_For_Days_key = "Cashire_Hired";
    public static string avtar_Key = "Avatar";
    public static string popularity = "popularity";
    #endregion

    #region defines Events
    /// <summary>
    /// Event titles passed to LogEvent, logFenvotroEvent or logUnityEvent; the backend receives
    /// them as "eventName" and Unity Analytics receives them as the custom event name.
    /// </summary>
    public static string event_Gems_Purchased = "Gems Purchased";
    public static string event_Coins_Purchased = "Coins Purchased";
    public static string event_Xp_LevelUp = "Xp_LevelUp";
    public static string event_Xp_LevelUp_2 = "Xp_LevelUp_2";
    public static string event_Ingame_Started = "Ingame_Started";
    public static string event_Ingame_Completed = "Ingame_Completed";
    public static string event_Red_Gift_Box_Purchased = "Red_Gift_Box_Purchased";

    public static string event_Truck_Purchased = "Truck_Purchased";
    public static string event_Factory_Planted = "Factory_Planted";
    public static string event_Decoratve_Planted = "Decoratve_Planted";
    public static string event_Ingame_Decoratve_Planted = "Ingame_Decoratve_Planted";
    public static string event_ShipmentPurchased = "ShipmentPurchased";
    public static string event_ShipmentPurchasedUpdated = "ShipmentPurchasedUpdated";
    public static string event_Axe_Purchased = "Axe_Purchased";
    public static string event_Wooden_Block_Purchased = "Wooden_Block_Purchased";

    public static string event_Item_Purchased = "Item_Purchased";
    
    public static string event_Tree_Cut_key = "Tree_Cut";
    public static string event_AchivemntUnlocked = "Achivemnt_Unlocked";
    public static string event_Language_Selected = "Language_Selected";

    public static string event_First_Purchase = "First_Purchase";
    public static string event_InValidIap = "InValidIap";

    public static string event_Spin_Wheel_Used = "Spin_Wheel_Used";
    public static string event_GameLoadingStarted = "Game_Loading_Started";
    public static string event_Cashier_Hired = "Cashier_Hired";

    public static string event_Seller_Deal_Baught = "Seller_Deal_Baught";
    public static string event_InValid_Purchase = "InValid_Purchase";

    public static string event_Avatar_Selection = "Avatar_Selection";

    public static string event_Watch_Video_Clicked_Coins = "Watch_Video_Clicked_Coins";
    public static string event_Watch_Video_Clicked_Gems = "Watch_Video_Clicked_Gems";
    public static string event_Video_Ad_Shown = "watch_Video_Ad_Shown";

    public static string event_Building_Shifted = "Building_Shifted";

    public static string event_SaleSlot_Created = "SaleSlot_Created";
    public static string event_SaleSlot_Deleted = "SaleSlot_Deleted";
    public static string event_SaleSlot_Purchased = "SaleSlot_Purchased";
    public static string event_SaleSlot_added = "new_SaleSlot_added";

    public static string event_Facebook_Logged_in = "Facebook_Logged_in";
    public static string event_App_Opened = "App_Opened";
    public static string event_App_Shared = "App_Shared";
    public static string event_Interastial_Ad_Shown = "Interastial_Ad_Shown";

    public static string event_Map_Demand_Fullfilled = "Map_Demand_Fullfilled";
    public static string event_FTUE_STEPS = "Ftue_Steps";
    public static string event_Spin_Wheel_Clicked = "Spin_Wheel_Clicked";
    /// <summary>
    /// Step_Key and Description_Key are parameter keys despite sitting among the event titles;
    /// FTUE_Step_Analytics and SpinWheelClicked use them.
    /// </summary>
    public static string Step_Key = "Step";
    public static string Description_Key = "Description";



    public static string event_Local_Data_Failed_To_Load ="Local_Data_Failed_To_Load";
    public static string FAILED_key  ="FAILED";

    /// <summary>
    /// Keys for MapDemandSupplied's payload; they are written as given, spelling included.
    /// </summary>
    public static string DEMAND_SOURCE = "DEMAND_SOURCE";
    public static string DEMAND_TYPE = "DEMAND_TYPE";
    public static string XP_REWARED = "XP_REWARED";
    public static string COINS_REWARED = "COINS_REWARED";
    #endregion

    //Install Refferer Data
    public static string installerName = "Organic";
    /// <summary>
    /// Install referral fields default to "Organic"; Start overwrites them from the parsed referrer
    /// string. The profile requests send each of them except installerMedium.
    /// </summary>
    public static string installerMedium = "Organic";
    public static string installerTerm = "Organic";
    public static string installerContent = "Organic";
    public static string installerCampaign = "Organic";
    public static string installerSource = "Organic";
    public static string android_notificaion_id =  "None";
    public static string Ios_notificaion_id =  "None";


    /// <summary>
    /// Device and app details captured in Start and copied into the profile requests; they stay
    /// null until Start runs.
    /// </summary>
    public static string Model;
    public static string deviceUniqueIdentifier;
    public static string advertisingId;
    public static string resolution;
    public static string appVersion;
    /// <summary>
    /// Backend user id; -1 means no profile yet. startAnalytics loads it from PlayerPrefs, and
    /// UPDATE_OR_GET and FIRE_EVENT requests send it as the user id attribute.
    /// </summary>
    public static int gameAliveUserID = -1;
    public static string Api_No_Purhcases_key = "Api_No_Purhcases";
    public static string Api_Spend_Percentile_key = "Api_Spend_Percentile";

    public string FLURY_IOS_KEY = string.Empty;
   
    /// <summary>
    /// Set to false when Start asks for the advertising id, and set back to true inside that
    /// request's callback.
    /// </summary>
    public static bool gotRequiredInfo =false;
    /// <summary>
    /// Gate for addHttpRequest: while false, only the two profile states pass through.
    /// </summary>
    public static bool isStarted = false;

	/// <summary>
	/// Pre-creates 50 request objects as children of this object, on the first enable only; a later
	/// enable keeps the pool it has. httpreQuest must be assigned before this runs, or Instantiate fails.
	/// </summary>
	void OnEnable () {
        if (requestList != null) return;
        requestList = new List<AnalyticsRequest>();
        for(int i =0;i < 50;i++)
        {
            requestList.Add(GameObject.Instantiate( httpreQuest));
            requestList[i].transform.parent = this.transform;
        }

    }

    /// <summary>
    /// Takes the request at the front of the list and removes it from the pool, so no two callers
    /// hold the same object at once. For example, with 50 pooled, the first call returns the first
    /// one created and leaves 49.
    /// </summary>
    public AnalyticsRequest getHttpReuestFromPool()
    {
        AnalyticsRequest httpRequest = null; 
        if(requestList.Count > 0)
        {
            httpRequest = requestList[0];
        }
        else
        {
            // When the pool is empty, a new clone is added and taken at once. It is not parented
            // to this object here; addHttpRequestRoutine sets its parent right after the call.
            requestList.Add(GameObject.Instantiate( httpreQuest));
            httpRequest = requestList[0];
        }
        requestList.Remove(httpRequest);
        return httpRequest;
    }
    
    /// <summary>
    /// Appends a request to the end of the list; getHttpReuestFromPool takes from the front, so
    /// returned objects are reused after the older idle ones.
    /// </summary>
    public void addHttpRequestbackToPool(AnalyticsRequest request)
    {
        requestList.Add(request);
    }

    /// <summary>
    /// Plain dictionary lookup, with no fallback: a state missing from SERVICE_MAP throws
    /// KeyNotFoundException.
    /// </summary>
    string getUrl(ANALYTICS_STATE state)
    {
        return SERVICE_MAP[state];
    }

	/// <summary>
	/// Builds the full address as base URL plus relative path, for example base +
	/// "com/.../FireEvent.php" from SERVICE_MAP.
	/// </summary>
	string getAbsoluteUrl(string relative_url)
	{
		// string.Format fills any {0} placeholder in the base URL with the text "5". A base with
		// no placeholder comes back unchanged.
		String url = string.Format(getBaseURL(), 5.ToString());
		url += relative_url;
		return url;
	}

	string getBaseURL()
	{
		// An env value outside the array's range throws IndexOutOfRangeException here.
		return PlayBlazerConstants._BASE_URLS_ANALYTICS[(int) env];
	}

    /// <summary>
    /// Entry point for every backend call. Nothing is sent while enableFenvotroAnalytics is false.
    /// Until isStarted is true, only the two profile requests get through, so events fired before
    /// the profile handshake are dropped, not queued.
    /// </summary>
    public void addHttpRequest(ANALYTICS_STATE state, JSONObject jc)
    {
        if (!enableFenvotroAnalytics) {
            return;
        }
        
        if (state != ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE &&  state != ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE && !isStarted)
        {
            return;
        }
        StartCoroutine(addHttpRequestRoutine(state,jc));
    }



    /// <summary>
    /// Runs as a coroutine, but all its work happens before the single yield. StartCoroutine
    /// executes up to that point at once, so the request is issued during the addHttpRequest call
    /// itself.
    /// </summary>
    IEnumerator addHttpRequestRoutine(ANALYTICS_STATE state, JSONObject jc)
    {
  
        string url = null;
        // The switch chooses the URL and the fields added to the caller's jc. jc is changed in
        // place, so a JSONObject passed in comes back with these fields added.
        switch(state) { case ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE:
            {
                url = getAbsoluteUrl(getUrl(state));
                // Profile creation sends the app id and the secret-key attribute, the locally
                // stored player UserID, and every device and referral field. It sends no backend
                // user id because none exists yet.
                jc.Add(PlayBlazerConstants.ATTRIBUTE_APP_ID, new JSONNumber(5));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_SECRET_KEY, new JSONString("YOUR_SECRET_KEY"));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_gameAliveUserId, new JSONNumber(PlayerProfile.getInstance().UserID));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_Android_Notification_Id, new JSONString(android_notificaion_id));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_deviceId, new JSONString(deviceUniqueIdentifier));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_advtId, new JSONString(advertisingId));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_referrer, new JSONString(installerName));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_source, new JSONString(installerSource));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_term, new JSONString(installerTerm));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_content, new JSONString(installerContent));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_campaign, new JSONString(installerCampaign));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_resolution, new JSONString(resolution));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_deviceModel, new JSONString(Model));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_appVersion, new JSONString(appVersion));
                break;
            }
                
            // Same as creation, plus gameAliveUserID as the user id attribute, for a player whose
            // id is already stored in PlayerPrefs.
            case ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE:
            {
                url = getAbsoluteUrl(getUrl(state));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_APP_ID, new JSONNumber(5));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_SECRET_KEY, new JSONString("YOUR_SECRET_KEY"));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_gameAliveUserId, new JSONNumber(PlayerProfile.getInstance().UserID));

                    
                jc.Add(PlayBlazerConstants.ATTRIBUTE_USER_ID, new JSONNumber(gameAliveUserID));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_deviceId, new JSONString(deviceUniqueIdentifier));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_advtId, new JSONString(advertisingId));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_referrer, new JSONString(installerName));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_source, new JSONString(installerSource));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_term , new JSONString(installerTerm));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_content, new JSONString(installerContent));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_utm_campaign, new JSONString(installerCampaign));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_resolution, new JSONString(resolution));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_deviceModel, new JSONString(Model));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_appVersion, new JSONString(appVersion));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_Android_Notification_Id, new JSONString(android_notificaion_id));
                break;
            }
                
            // CLOSE_SESSION and UPDATE_GENERAL_PARAMETERS send the caller's jc with nothing added,
            // so the caller must put in any credentials they need. Both are also blocked by the
            // isStarted gate.
            case ANALYTICS_STATE.CLOSE_SESSION:
            {
                url = getAbsoluteUrl(getUrl(state));
                break;
            }
                
            case ANALYTICS_STATE.UPDATE_GENERAL_PARAMETERS:
            {
                url = getAbsoluteUrl(getUrl(state));
                break;
            }
                
                
            // Event and session reads carry only the app id, the secret-key attribute and the
            // backend user id. The event fields themselves come in through jc from
            // logFenvotroEvent.
            case ANALYTICS_STATE.FIRE_EVENT:
            {
                url = getAbsoluteUrl(getUrl(state));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_APP_ID, new JSONNumber(5));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_SECRET_KEY, new JSONString("YOUR_SECRET_KEY"));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_USER_ID, new JSONNumber(gameAliveUserID));
                break;
            }
                
            case ANALYTICS_STATE.GET_SESSION_EVENT:
            {
                url = getAbsoluteUrl(getUrl(state));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_APP_ID, new JSONNumber(5));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_SECRET_KEY, new JSONString("YOUR_SECRET_KEY"));
                jc.Add(PlayBlazerConstants.ATTRIBUTE_USER_ID, new JSONNumber(gameAliveUserID));
                break;
            }
                
            // Any other state leaves url null and jc untouched, and the null url is still passed
            // on to the pooled request.
            default:
            {
                break;
            }
        }
        // Only UnityException is caught and logged. Other exception types raised by the pool or by
        // request() escape the coroutine.
        try
        {
            AnalyticsRequest itemRequest = getHttpReuestFromPool ();
            itemRequest.request (url, state, jc);
            // Re-parenting here also covers requests created on demand when the pool was empty.
            itemRequest.transform.parent = this.transform;
        }
        catch(UnityException e)
        {
            Debug.Log("Exception "+e.Message);
        }
        // Ends the coroutine one frame later. Nothing after the request depends on this yield.
        yield return null;
    }

    /// <summary>
    /// Runs after OnEnable. It builds the URL table, parses the install referrer, captures device
    /// details, and starts the asynchronous advertising-id lookup. startAnalytics needs all of
    /// this, so it should be called only after Start.
    /// </summary>
    void Start () 
    { 
        // SERVICE_MAP is static and outlives any one instance. Clearing it first keeps a second
        // Start from failing on duplicate keys in Dictionary.Add.
        SERVICE_MAP.Clear();
        SERVICE_MAP.Add(ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE, "com/fenvotro/analytics/client/profile/CreateProfileAnalytics.php");
        SERVICE_MAP.Add(ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE, "com/fenvotro/analytics/client/profile/UpdateOrGetAnalytics.php");
        SERVICE_MAP.Add(ANALYTICS_STATE.CLOSE_SESSION, "com/fenvotro/analytics/client/profile/CloseSession.php");
        SERVICE_MAP.Add(ANALYTICS_STATE.UPDATE_GENERAL_PARAMETERS, "com/fenvotro/analytics/client/profile/UpdateGeneralParamaters.php");
        SERVICE_MAP.Add(ANALYTICS_STATE.FIRE_EVENT, "com/fenvotro/analytics/client/profile/FireEvent.php");
        SERVICE_MAP.Add(ANALYTICS_STATE.GET_SESSION_EVENT, "com/fenvotro/analytics/client/profile/ReadSession.php");


        // Get Installer Info
        installerName = InstallRefferer.getInstallRefferer();

        // A null or empty referrer is treated as an organic install.
        if (installerName == null || (installerName != null && installerName.Equals(string.Empty)))
        {
            installerName = "Organic";
        }

        // The referrer is parsed as a query string, e.g. "utm_source=ads&utm_campaign=spring" sets
        // installerSource to "ads" and installerCampaign to "spring". Pairs without a value, such
        // as "utm_term=", split into a single part and are skipped. Keys that are not listed are
        // ignored. Any exception leaves whatever fields were already set.
        try{
            // Organic installs skip parsing, so every utm field keeps its default of "Organic".
            if (!(installerName.Equals("Organic"))) {
                // RemoveEmptyEntries drops the empty pieces produced by leading, trailing or
                // doubled '&' characters.
                string[] installerdata = installerName.Split (new char[] {'&'}, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < installerdata.Length; i++) {
                    string[] parts = installerdata [i].Split (new char[] {'='}, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 1) {
                        if (parts [0] != null && parts [0].Equals ("utm_source")) {
                            installerSource = parts [1];
                        } else if (parts [0] != null && parts [0].Equals ("utm_medium")) {
                            installerMedium = parts [1];
                        } else if (parts [0] != null && parts [0].Equals ("utm_content")) {
                            installerContent = parts [1];
                        } else if (parts [0] != null && parts [0].Equals ("utm_campaign")) {
                            installerCampaign = parts [1];
                        } else if (parts [0] != null && parts [0].Equals ("utm_term")) {
                            installerTerm = parts [1];
                        }
                    }
                }
            }
        }catch(Exception){
            Debug.Log("Refferer :Exception in retriving utm data s");
        }

        // SystemInfo values are read once here, and each later profile request reuses them.
        Model = SystemInfo.deviceModel;
        deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        // Placeholder sent in profile requests until the advertising-id callback replaces it.
        advertisingId = "None";

        appVersion = Application.version;
        resolution = Util.AppendString (Screen.width.ToString(), "x", Screen.height.ToString());
		gotRequiredInfo = true;

        gotRequiredInfo = false;
        // The callback's parameter shadows the static field, so the field is named with the class
        // prefix. The returned id is stored whether or not tracking is enabled or an error came
        // back.
        Application.RequestAdvertisingIdentifierAsync(
            delegate(string advertisingId, bool trackingEnabled, string error)
            {
                gotRequiredInfo = true;
                CustomAnalytics.advertisingId = advertisingId;
            }
        );
	}

	/// <summary>
	/// Chooses between creating and refreshing the backend profile. It goes through addHttpRequest,
	/// so it does nothing while enableFenvotroAnalytics is false.
	/// </summary>
	public void startAnalytics()
	{
        // Returns -1 when the key has never been saved, which marks a first-time player and
        // selects CREATE_ANALYTICS_PROFILE.
        gameAliveUserID = PlayerPrefs.GetInt ("gameAliveUserID", -1);
        if(gameAliveUserID == -1)
        {
            addHttpRequest(ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE, new JSONObject());
        }else
        {
            addHttpRequest(ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE, new JSONObject());
        }
    }

	/// <summary>
	/// Parameter buffer for the event being built. Every log method clears it with its first
	/// addEventData call, then LogEvent reads it; events are therefore built one at a time, and an
	/// event's data is lost once the next event starts.
	/// </summary>
	private Dictionary<string,object> dictionaryToSend = new Dictionary<string,object>();

    #region  LOGGING EVENTS 
    /// <summary>
    /// Logs a resource gain. The title is Source_Key plus key; for example, key "Coins" gives
    /// "Source_Coins" with parameters Coins, Time, Xp and Method.
    /// </summary>
    public void logSourceEvent (string key, object value, string method)
    {
        addEventData(key,value,true);
        addEventData(time_Key,Util.getCurrentMillis(true));
        addEventData(XpLvl_Key,XP.CurrentXP);
        addEventData(method_Key,method);
        // Because the title comes from key, each resource type becomes its own event name rather
        // than a parameter.
        LogEvent(CustomAnalytics.Source_Key + key);
    }

    /// <summary>
    /// Mirror of logSourceEvent for resource spending; the title is "Sink_" plus key, with the same
    /// four parameters.
    /// </summary>
    public void logSinkEvent (string key, object value, string method)
    {
        addEventData(key, value, true);
        addEventData(time_Key, Util.getCurrentMillis(true));
        addEventData(XpLvl_Key, XP.CurrentXP);
        addEventData(method_Key, method);
        LogEvent(CustomAnalytics.Sink_Key + key);
    }

    /// <summary>
    /// The first key of each event must pass resetValues true. Otherwise the earlier event's keys
    /// remain, and repeating one of them makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public void addEventData(string Key, object value, bool resetValues = false)
    {
		if (resetValues) {
			dictionaryToSend.Clear();
		}
        dictionaryToSend.Add(Key,value);
    }

    /// <summary>
    /// Sends the same title and parameters down both paths, backend first and then Unity Analytics.
    /// </summary>
    public void LogEvent(string title)
    {
        logFenvotroEvent(title);
        logUnityEvent(title);
    }

    /// <summary>
    /// Converts dictionaryToSend into a JSON body. The body is added to, not sent alone:
    /// addHttpRequestRoutine appends credentials and the user id under FIRE_EVENT.
    /// </summary>
    public void logFenvotroEvent(string title)
    {
        if (!enableFenvotroAnalytics) {
            return;
        }
        JSONObject req = new JSONObject();
        req.Add("eventName",new JSONString(title));
        // Every event is sent with "snapShotParams" set to false.
        req.Add("snapShotParams",new JSONBool(false));
        // Values map by type: strings become JSONString, booleans become JSONBool, and values
        // JSONNumber.IsNumeric accepts become JSONNumber, converted to double.
        Dictionary<string, object>.Enumerator enu = dictionaryToSend.GetEnumerator();
        while (enu.MoveNext()) {
            object value = enu.Current.Value;
            if(value is string || value is String) {
                req.Add(enu.Current.Key,new JSONString(Convert.ToString(value)));
            }
            if(value is bool || value is Boolean) {
                req.Add(enu.Current.Key,new JSONBool(Convert.ToBoolean(value)));
            }
            else if(JSONNumber.IsNumeric(value)) {
                req.Add(enu.Current.Key,new JSONNumber(Convert.ToDouble(value)));
            }
        }
        // The enumerator is a struct taken from a local, so it is disposed here rather than
        // through a foreach.
        enu.Dispose();
        // Subject to the isStarted gate, so events logged before the profile handshake reach Unity
        // Analytics but not the backend.
        addHttpRequest (ANALYTICS_STATE.FIRE_EVENT, req);
        
    }

    /// <summary>
    /// Passes the dictionary itself to Unity Analytics. It does not pass through the
    /// enableFenvotroAnalytics or isStarted checks.
    /// </summary>
    public void logUnityEvent(string title)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(title, dictionaryToSend);
    }
		
	#region Best Player Behaviour
	//Coins
	public void logGemsPurchasedEvent(string purchasedID,int discount,float dollarValue)
	{
        // Records the pack bought, the lifetime gem and coin purchase totals, the current
        // balances, the Xp, the discount and the dollar value. logCoinsPurchasedEvent sends the
        // same fields under its own title.
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Pack_key, purchasedID, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Gems_Purchased_key,Game.GameData.TotalGemsBaughtFor);
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Coins_Purchased_key,Game.GameData.TotalCoinsBaughtFor);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Key,XP.Coins);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,XP.Gems);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Discount_Key,discount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Dollar_Value_Key,dollarValue);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Gems_Purchased);
	}


	/// <summary>
	/// Identical payload to logGemsPurchasedEvent; the two events differ only in their title.
	/// </summary>
	public void logCoinsPurchasedEvent(string purchasedID,int discount,float dollarValue)
	{
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Pack_key, purchasedID, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Gems_Purchased_key,Game.GameData.TotalGemsBaughtFor);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Coins_Purchased_key,Game.GameData.TotalCoinsBaughtFor);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Key,XP.Coins);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,XP.Gems);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Discount_Key,discount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Dollar_Value_Key,dollarValue);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Coins_Purchased);
	}
		
	// Xp Level Reached //
	public void logXpRechedEvent()
	{
		// Sends a full progress snapshot to the backend as Xp_LevelUp. logXpRechedEvent2 then
		// clears the buffer and sends a smaller set to Unity Analytics.
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Key,XP.Coins);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,XP.Gems);

		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.PhyscialDay_key,Game.GameData.PysicalDay);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_key,Game.GameData.IngameMatchesCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Outer_Demand_Fullfilled_key,Game.GameData.OuterDemandFullfilledCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Booster_Used_Count_key,Game.GameData.BoosterUsedCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Iap_user_key,SellerManagement.getInstance().HasDoneIAp);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.First_Purchase_Xp_level_key,Game.GameData.FirstPurchasedXpLevel);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Gems_Purchased_key,Game.GameData.TotalGemsBaughtFor);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Coins_Purchased_key,Game.GameData.TotalCoinsBaughtFor);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Made_key,Game.GameData.CoinsMadeCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Made_key,Game.GameData.GemsMadeCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Achivements_Unlocked_key,Game.GameData.AchivementsUnlockedPerXpLevel);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Purchases_key,Game.GameData.PurchaseCount);

        // logFenvotroEvent is used rather than LogEvent, so the engine never receives Xp_LevelUp.
        // It gets only Xp_LevelUp_2.
        Singleton<CustomAnalytics>.Instance.logFenvotroEvent(event_Xp_LevelUp);
		// Must come after logFenvotroEvent, because it clears dictionaryToSend and zeroes the
		// per-level counters this snapshot just read.
		logXpRechedEvent2 ();
	}

	/// <summary>
	/// Per-level summary sent only to Unity Analytics. Its counters are zeroed after being added,
	/// so each level-up reports only what happened since the previous one.
	/// </summary>
	public void logXpRechedEvent2()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_key,Game.GameData.IngameMatchesCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_Global_key,Game.GameData.IngameMatchesCountGlobal);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Made_key,Game.GameData.CoinsMadeCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Made_key,Game.GameData.GemsMadeCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Achivements_Unlocked_key,Game.GameData.AchivementsUnlockedPerXpLevel);
			// For example, if IngameMatchesCount is 7 at level-up, both events carry 7 and the
			// counter restarts at 0. OuterDemandFullfilledCount is also zeroed here even though
			// only the first event sends it.
			Game.GameData.OuterDemandFullfilledCount =0;
			Game.GameData.IngameMatchesCount=0;
			Game.GameData.GemsMadeCount=0;
			Game.GameData.CoinsMadeCount=0;
			Game.GameData.AchivementsUnlockedPerXpLevel=0;

		Singleton<CustomAnalytics>.Instance.logUnityEvent(event_Xp_LevelUp_2);
	}

	/// <summary>
	/// Sent when a match starts. Besides balances and counters it records the scene name and two
	/// values read from GooglePlaySericesHandler.
	/// </summary>
	public void logIngameStartedEvent()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Key,XP.Coins, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,XP.Gems);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_key,Game.GameData.IngameMatchesCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_Global_key,Game.GameData.IngameMatchesCountGlobal);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Booster_Used_Count_key,Game.GameData.BoosterUsedCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.gameScene_key,Util.getCurrentSceneName());
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Api_No_Purhcases_key,GooglePlaySericesHandler.numberOfPurchases);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Api_Spend_Percentile_key,GooglePlaySericesHandler.spendPercentile);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Ingame_Started);
	}

	/// <summary>
	/// Same as the start event, minus the two GooglePlaySericesHandler values, plus the current
	/// popularity for the level.
	/// </summary>
	public void logIngameCompletedEvent()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Key,XP.Coins, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,XP.Gems);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_key,Game.GameData.IngameMatchesCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_Global_key,Game.GameData.IngameMatchesCountGlobal);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Booster_Used_Count_key,Game.GameData.BoosterUsedCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.gameScene_key,Util.getCurrentSceneName());
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.popularity, CustomerGenerationDetails.CurrentPopularityForLevel);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Ingame_Completed);
	}

	/// <summary>
	/// Records balances, Xp, match and booster counters, and the outer-demand count at the time of
	/// the gift box purchase.
	/// </summary>
	public void logRedGiftBoxPurchased()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Key,XP.Coins, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,XP.Gems);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_key,Game.GameData.IngameMatchesCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ingame_Count_Global_key,Game.GameData.IngameMatchesCountGlobal);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Booster_Used_Count_key,Game.GameData.BoosterUsedCount);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Outer_Demand_Fullfilled_key,Game.GameData.OuterDemandFullfilledCount);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Red_Gift_Box_Purchased);
	}
	#endregion

	#region Moves , Decisions and Actions
	/// <summary>
	/// Records purchase history alongside the balances: the physical day, whether an IAP was made,
	/// the Xp level of the first purchase, and the total purchase count.
	/// </summary>
	public void TruckPurchased()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Coins_Key,XP.Coins,true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,XP.Gems);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.PhyscialDay_key,Game.GameData.PysicalDay);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Iap_user_key,SellerManagement.getInstance().HasDoneIAp);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.First_Purchase_Xp_level_key,Game.GameData.FirstPurchasedXpLevel);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Purchases_key,Game.GameData.PurchaseCount);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Truck_Purchased);
	}

    /// <summary>
    /// Each of the following placement and purchase events starts with Xp as its reset key, then
    /// adds the item-specific fields.
    /// </summary>
    public void FactoryPlanted(string factoryName, int Cost)
    {
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key, XP.CurrentXP, true);
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Factory_Key, factoryName);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Cost_Key, Cost);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Factory_Planted);
    }

    /// <summary>
    /// DecorativePlanted and IngameDecorativePlanted send identical fields; only the title
    /// separates buildings placed outside and inside a match.
    /// </summary>
    public void DecorativePlanted(string decorativeName, int Cost,string costType)
    {
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key, XP.CurrentXP, true);
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Decorative_Key, decorativeName);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Cost_Key, Cost);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Cost_Type_Key, costType);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Decoratve_Planted);
    }

	public void IngameDecorativePlanted(string decorativeName, int Cost,string costType)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key, XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Decorative_Key, decorativeName);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Cost_Key, Cost);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Cost_Type_Key, costType);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Ingame_Decoratve_Planted);
	}

    /// <summary>
    /// The shipment id goes under the key "Id", alongside the running total of shipments bought.
    /// </summary>
    public void ShipmentPurchased(int id)
    {
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key ,XP.CurrentXP, true);
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Shipment_Purchased_Key ,Game.GameData.TotalShipenetsPurchased);
         Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.ShipmentPurchased_Key ,id);

        Singleton<CustomAnalytics>.Instance.LogEvent(event_ShipmentPurchased);
    }

    /// <summary>
    /// Records the stock count before and after the purchase with the shipment id, but with no Xp.
    /// </summary>
    public void ShipmentPurchasedUpdated(int id, int itemBeforeBuy,int itemsAferBuy)
        {
         Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Items_Before_Buy ,(itemBeforeBuy), true);
         Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Total_Items_After_Buy ,(itemsAferBuy));
         Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.ShipmentPurchased_Key ,id);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_ShipmentPurchasedUpdated);
        }

	public void AxePurchased(int qty)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key ,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Qty_Key ,qty);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Axe_Purchased);
	}

	public void WoodenBlockPurchased(int qty)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key ,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Qty_Key ,qty);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Wooden_Block_Purchased);
	}

	/// <summary>
	/// The gems argument goes under the same Gems key that other events use for the gem balance.
	/// </summary>
	public void ItemsPurchased(int gems)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Gems_Key,gems);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Item_Purchased);
	}
		
	public void TreeCut()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Tree_Cut_key);
	}

	/// <summary>
	/// Sends the achievement name under the "Achivement" key and its index under "Achivement_Id".
	/// </summary>
	public void AchivementClaimed(string achivement, int index)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Achivements_Unlocked_key,achivement);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Achivements_Id,index);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_AchivemntUnlocked);
	}

	/// <summary>
	/// Records what the wheel awarded and how much.
	/// </summary>
	public void SpinWheelUsed(string reward,int qty)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Reward_Key,reward);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Qty_Key,qty);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Spin_Wheel_Used);
	}

	public void GameLoadingStarted()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_GameLoadingStarted);
	}

	/// <summary>
	/// Language is the only parameter, so it carries the reset flag.
	/// </summary>
	public void GameLanguageSelected(string lang)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Language_key,lang, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Language_Selected);
	}

	public void FirstPurchase(string id)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Pack_key,id);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_First_Purchase);
	}

	public void InValidIap()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_InValidIap);
	}

    /// <summary>
    /// The hire duration is passed and sent as a string.
    /// </summary>
    public void CashierHired(string days)
    {
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Cashire_Hired_For_Days_key,days);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Cashier_Hired);
    }

    /// <summary>
    /// Records the deal id under Pack and how it was paid for under Method.
    /// </summary>
    public void SellerDealBaught(string id , string method)
    {
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Pack_key, id);
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.method_Key, method);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Seller_Deal_Baught);
    }

    public void BuildingShifted()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Building_Shifted);
	}

    public void VideoAdsClickeCoins()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Watch_Video_Clicked_Coins);
    }

    public void VideoAdsClickeGems()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Watch_Video_Clicked_Gems);
    }

    /// <summary>
    /// This and the other single-parameter events send only Xp, so the title is their only
    /// distinguishing data.
    /// </summary>
    public void VideoAdsShown()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Video_Ad_Shown);
    }

     public void AvatarSelected(string avtart)
    {
         Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
         Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.avtar_Key,avtart);
      
        Singleton<CustomAnalytics>.Instance.LogEvent(event_Avatar_Selection);
    }
    #endregion

    #region SellerLand
    /// <summary>
    /// Sale-slot lifecycle events, each carrying only the current Xp.
    /// </summary>
    public void SaleCreated()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_SaleSlot_Created);
	}
	public void SaleDeleted()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_SaleSlot_Deleted);
	}
	public void SalePurchased()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_SaleSlot_Purchased);
	}

	public void SaleSlotIncremeneted()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_SaleSlot_added);
	}
    #endregion

    #region General
    /// <summary>
    /// Sent down both paths like the other LogEvent calls.
    /// </summary>
    public void FacebookLoginCompleted()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.XpLvl_Key,XP.CurrentXP, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Facebook_Logged_in);
	}
	/// <summary>
	/// AppOpened, AppShared and InterestialAdShown call logUnityEvent directly, so these three
	/// never reach the backend.
	/// </summary>
	public void AppOpened()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Opened_key, "Opened", true);

        Singleton<CustomAnalytics>.Instance.logUnityEvent(event_App_Opened);
    }

	public void AppShared()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Shared_key, "Shared", true);

        Singleton<CustomAnalytics>.Instance.logUnityEvent(event_App_Shared);
    }

	public void InterestialAdShown()
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Ad_Shown_key, "Shown", true);

        Singleton<CustomAnalytics>.Instance.logUnityEvent(event_Interastial_Ad_Shown);
    }

    /// <summary>
    /// Records a tutorial step number and its description; the step goes first because it carries
    /// the reset flag.
    /// </summary>
    public void FTUE_Step_Analytics(int step, string description)
    {
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Step_Key, step, true);
        Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Description_Key, description);
        Singleton<CustomAnalytics>.Instance.LogEvent(event_FTUE_STEPS);
    }

	public void SpinWheelClicked(string description)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.Description_Key, description, true);
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Spin_Wheel_Clicked);
	}

	/// <summary>
	/// The failure description is stored under the "FAILED" key.
	/// </summary>
	public void LocalDataFailedTo_Load(string description)
	{
		Singleton<CustomAnalytics>.Instance.addEventData(CustomAnalytics.FAILED_key, description, true);
		// The title is extended at runtime, so the event arrives as "Local_Data_Failed_To_Load :
		// trying to load from server" rather than as the bare constant.
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Local_Data_Failed_To_Load +" : trying to load from server");
	}

	/// <summary>
	/// Records how a delivered demand was classified and what it paid out. Both branches reset the
	/// buffer on their first key and add the same four keys.
	/// </summary>
	public void MapDemandSupplied(ActualDemand demand, int xprewarded, int coinsRewarded)
	{
		// A real demand takes its type from DemandGenerationDetails, using its timer id and type,
		// and takes its source from the demand's own type.
		if (demand != null) {

			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.DEMAND_TYPE, DemandGenerationDetails.getDealTypeForEvent(demand.timerID, demand.type), true);
			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.DEMAND_SOURCE, demand.type.ToString());
			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.XP_REWARED, xprewarded);
			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.COINS_REWARED, coinsRewarded);
		} else {
			// With no demand object, the type is fixed to "short" and the source to SINGLE_DEMAND,
			// while the XP and coin rewards are still recorded.
			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.DEMAND_TYPE, "short",true);
			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.DEMAND_SOURCE, DemandRecieptType.SINGLE_DEMAND.ToString());
			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.XP_REWARED, xprewarded);
			Singleton<CustomAnalytics>.Instance.addEventData (CustomAnalytics.COINS_REWARED, coinsRewarded);
		}
		Singleton<CustomAnalytics>.Instance.LogEvent(event_Map_Demand_Fullfilled);
	}

    #endregion 
    #endregion

	static UnityEngine.Application.AdvertisingIdentifierCallback advertisingIdCallback;
}
