using UnityEngine;
using UnityEngine.UI;

/// <summary>The pop-up for a blocked account: it shows the server's message (blockedMessege) and only lets the player quit.</summary>
public class BlockedUiPopup : MonoBehaviour
{
    public static string blockedMessege = string.Empty;

    public Text messege, exitText;

    void OnEnable()
    {
        messege.text = blockedMessege;
        messege.font = Assets.SimpleLocalization.Localise.getFont();
        if (exitText != null)
        {
            exitText.text = SupermallConstants.Exit_Localised;
        }
    }

    public void Exit()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        Application.Quit();
    }
}
