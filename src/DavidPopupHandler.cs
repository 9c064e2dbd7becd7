using UnityEngine;
using Analytics;

/// <summary>
/// David's popup (UI_PAGES_ID.DAVID_POPUP), shown once when the roadside shop opens: isActive from the
/// moment it shows until MapEngine.startAppHelp moves on to the advertisements help.
/// </summary>
public class DavidPopupHandler : MonoBehaviour
{
    public static bool isActive;

    void OnEnable()
    {
        isActive = true;
        Singleton<FtueManager>.Instance.IsDavidHelpShown = true;
    }

    /// <summary>The popup's button: the popup closes and the advertisements button is pointed at.</summary>
    public void Ok()
    {
        UIManager.HidePage(UI_PAGES_ID.DAVID_POPUP);
        MapEngine.Instance.startAppHelp();
    }
}
