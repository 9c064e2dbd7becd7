using UnityEngine;

/// <summary>The player's notifications setting (on unless turned off), kept in PlayerPrefs.</summary>
public class LocalNotificationManager : MonoBehaviour
{
    public const string NotificationKey = "Notification";

    public bool Notification
    {
        get { return PlayerPrefs.GetInt(NotificationKey, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(NotificationKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
