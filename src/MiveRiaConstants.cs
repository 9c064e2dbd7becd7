using System;

/// <summary>
/// The game server: its address, the field names of its requests and answers, and amounts.
/// The address is the setting GAME_SERVER_URL (environment variable), by default the local
/// game-server stand-in.
/// </summary>
public static class MiveRiaConstants
{
	public const string SERVER_URL_SETTING = "GAME_SERVER_URL";
	public const string DEFAULT_SERVER_URL = "http://127.0.0.1:8080";

	/// <summary>Base address without a trailing slash; request paths are appended to it.</summary>
	public static string SERVER_URL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
			return (string.IsNullOrWhiteSpace(url) ? DEFAULT_SERVER_URL : url.Trim()).TrimEnd('/');
		}
	}

	public const int APP_INVITE_REWARD_COINS = 100;

	public const string ATTRIBUTE_USER_ID = "userId";
	public const string ATTRIBUTE_USER_NAME = "userName";
	public const string ATTRIBUTE_XP_LVL = "xpLvl";
	public const string ATTRIBUTE_GAME_AVTAR = "gameAvatar";
	public const string ATTRIBUTE_Sent_For = "sentFor";
	public const string ATTRIBUTE_additionalData = "additionalData";
	public const string ATTRIBUTE_lastsavedTime = "lastSavedTime";
	public const string ATTRIBUTE_gifts = "gifts";
	public const string ATTRIBUTE_apporoved = "approved";
	public const string ATTRIBUTE_unapporoved = "unapproved";
	public const string FB_ID_ATTRIBUTE_STRING = "fbId";
	public const string GOOGLE_ID_ATTRIBUTE_STRING = "googleId";
	public const string Blocked_Attribute = "blocked";
	public const string Blocked_Messege_Attribute = "blockedMessage";

	/// <summary>PlayerPrefs keys of the likes count and the gift-sending limits.</summary>
	public const string ATTRIBUTE_likes = "likes";
	public const string ATTRIBUTE_GiftSentCount = "giftSentCount";
	public const string ATTRIBUTE_GiftHoldTime = "giftHoldTime";

	/// <summary>The other player's id the server names when a sign-in is already linked to one.</summary>
	public static string deleteUserID = string.Empty;
}
