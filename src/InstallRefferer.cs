using UnityEngine;

/// <summary>
/// The install referrer the app store hands over on first start (utm fields of the campaign that
/// brought the player). It is kept in PlayerPrefs under ReferrerKey; when no store delivered one the
/// answer is empty, which the analytics count as organic.
/// </summary>
public static class InstallRefferer
{
    public const string ReferrerKey = "installReferrer";

    public static string getInstallRefferer()
    {
        return PlayerPrefs.GetString(ReferrerKey, string.Empty);
    }
}
