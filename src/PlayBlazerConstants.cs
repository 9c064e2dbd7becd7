/// <summary>
/// The analytics service and push-message payloads: field names and the analytics base address,
/// which is the game server's (MiveRiaConstants.SERVER_URL). A push message carries the payload
/// that HttpRequest builds with MiveRiaConstants, so the shared field names are the same.
/// </summary>
public static class PlayBlazerConstants
{
	/// <summary>One base address per ENV_PLAY_BLAZER value, ending in "/" for the service paths.</summary>
	public static string[] _BASE_URLS_ANALYTICS
	{
		get { return new string[] { MiveRiaConstants.SERVER_URL + "/" }; }
	}

	public const string ATTRIBUTE_USER_ID = MiveRiaConstants.ATTRIBUTE_USER_ID;
	public const string ATTRIBUTE_USER_NAME = MiveRiaConstants.ATTRIBUTE_USER_NAME;
	public const string ATTRIBUTE_XP_LVL = MiveRiaConstants.ATTRIBUTE_XP_LVL;
	public const string ATTRIBUTE_GAME_AVTAR = MiveRiaConstants.ATTRIBUTE_GAME_AVTAR;
	public const string ATTRIBUTE_Sent_For = MiveRiaConstants.ATTRIBUTE_Sent_For;
	public const string ATTRIBUTE_additionalData = MiveRiaConstants.ATTRIBUTE_additionalData;

	public const string ATTRIBUTE_APP_ID = "appId";
	public const string ATTRIBUTE_SECRET_KEY = "secretKey";
	public const string ATTRIBUTE_gameAliveUserId = "gameAliveUserId";
	public const string ATTRIBUTE_Android_Notification_Id = "androidNotificationId";
	public const string ATTRIBUTE_deviceId = "deviceId";
	public const string ATTRIBUTE_advtId = "advtId";
	public const string ATTRIBUTE_referrer = "referrer";
	public const string ATTRIBUTE_utm_source = "utm_source";
	public const string ATTRIBUTE_utm_term = "utm_term";
	public const string ATTRIBUTE_utm_content = "utm_content";
	public const string ATTRIBUTE_utm_campaign = "utm_campaign";
	public const string ATTRIBUTE_resolution = "resolution";
	public const string ATTRIBUTE_deviceModel = "deviceModel";
	public const string ATTRIBUTE_appVersion = "appVersion";
}
