using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's page for a failed load of the saved game (UI_PAGES_ID.ConnectionErrorPopup). Retry hides
/// it and asks the server again. The server's welcome answer may name a maintenance time, which the
/// page then shows.
/// </summary>
public class ConnectionErrorPopup : MonoBehaviour
{
    private static string maintainanceTime = string.Empty;

    public Text title, messege, okText, maintainanceText;

    public static void resetMaintainanceTime(string time)
    {
        maintainanceTime = time ?? string.Empty;
    }

    void OnEnable()
    {
        title.text = SupermallConstants.Connection_Error;
        messege.text = SupermallConstants.Connection_Error_msg_1 + "\n" + SupermallConstants.Connection_Error_msg_2;
        okText.text = SupermallConstants.Ok;
        title.font = Assets.SimpleLocalization.Localise.getFont();
        messege.font = Assets.SimpleLocalization.Localise.getFont();
        okText.font = Assets.SimpleLocalization.Localise.getFont();
        if (maintainanceText != null)
        {
            maintainanceText.text = maintainanceTime;
            maintainanceText.gameObject.SetActive(maintainanceTime.Length > 0);
        }
    }

    public void OkClicked()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.ConnectionErrorPopup);
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA);
    }
}
