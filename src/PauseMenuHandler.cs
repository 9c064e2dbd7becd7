/*
 * Sets the pause menu's localised labels and fonts each time it is shown and decides whether the
 * main menu button can be pressed.
 */
using UnityEngine;
using Assets.SimpleLocalization;
using UnityEngine.UI;

public class PauseMenuHandler : MonoBehaviour
{

    public Text pausedText;
    public Text resumeText;
    public Text mainMenuText;
    public Button mainMenuBtn;

    void OnEnable()
    {
        pausedText.text = SupermallConstants.Paused;
        resumeText.text = SupermallConstants.Resume;
        mainMenuText.text = SupermallConstants.Main_Menu;

        pausedText.font = Localise.getFont();
        resumeText.font = Localise.getFont();
        mainMenuText.font = Localise.getFont();

        // The main menu button is locked on day 2 or earlier unless the game-finish page is
        // showing, and also whenever the game-over screen exists with its map hand object active.
        if ((XP.CurrentDAY<=2 && !UIManager.CurrentPage.Equals(UI_PAGES_ID.GAME_FINISH)) || (GameOverScreen.Instance!=null && GameOverScreen.Instance.mapHandObject.activeSelf))
        {
            mainMenuBtn.interactable = false;
        }
        else {
            mainMenuBtn.interactable = true;
        }
    }
}
