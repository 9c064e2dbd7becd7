/*
 * Shows native alert dialogs for exiting the app and for a rating prompt chain, and stores in
 * PlayerPrefs whether the player acted on it. openEnjouingPopUp is the entry point. A positive
 * answer leads to openRateUsPopUp, and a negative one leads to feedBackPopup when enableFeefBack
 * allows it. In either follow-up, opening the link writes isRateUsShown as 1, which keeps
 * openEnjouingPopUp from showing again, while declining writes 0.
 */
using UnityEngine;
using TheNextFlow.UnityPlugins;


public class NativePopUpHandler : MonoBehaviour {
    /// <summary>
    /// An unparseable string sets the flag to false, because TryParse writes false when it fails.
    /// </summary>
    public static void resetEnableFeedBack(string _enableFeefBack){
        bool.TryParse(_enableFeefBack, out enableFeefBack);
    }

    public static bool enableFeefBack = true;
    public static bool isRateUsShown
    {
        get
        {
            // Any stored value other than 0 counts as shown, and a missing key reads as 0.
            return PlayerPrefs.GetInt("isRateUsShown", 0) == 0 ? false : true;
        }
    }

	public static void openExitDialogue()
    {

        // Confirming quits the application; cancelling only logs.
        MobileNativePopups.OpenAlertDialog(SupermallConstants.Exit_Supermall_City
                                   , SupermallConstants.Would_you_like_to_exit_Supermall_City
                                   , SupermallConstants.Yes_Exit
                                   , SupermallConstants.Cancel_Exit
                                   , () => Application.Quit()
                                   , () => Debug.Log("Cancel was pressed"));
    }

    /// <summary>
    /// Returns false without showing anything once the flag is set, and true when the dialog was
    /// opened.
    /// </summary>
    public static bool openEnjouingPopUp()
    {
        if(isRateUsShown)
        {
            return false;
        }
        MobileNativePopups.OpenAlertDialog("Enjoying Supermarket City game?"
                                    , string.Empty
                                   , "Yes"
                                   , "No"
                                   , () => openRateUsPopUp()
                                   , () => { if(enableFeefBack) feedBackPopup(); });

        return true;
    }

    public static void openRateUsPopUp()
    {
        MobileNativePopups.OpenAlertDialog("We're glad to hear :)  Please rate us and support Supermarket City"
                                    , string.Empty
                                   , "RATE US!"
                                   , "NO"
                                   , () =>
                                   {
                                       Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvotro.supermarket");
                                       PlayerPrefs.SetInt("isRateUsShown", 1);
                                       PlayerPrefs.Save();
                                   }
                                   , () => { Debug.Log("Cancel was pressed"); PlayerPrefs.SetInt("isRateUsShown", 0); PlayerPrefs.Save(); });
    }

    public static void feedBackPopup()
    {
        MobileNativePopups.OpenAlertDialog("Would you like to send us feedback?"
                                    , string.Empty
                                   , "Yes"
                                   , "No"
                                   , () =>
                                   {
                                       Application.OpenURL("https://feedback.example/report/SendFeedBack.php?game=SupermarketCity");
                                       PlayerPrefs.SetInt("isRateUsShown", 1);
                                       PlayerPrefs.Save();
                                   }
                                   , () => { Debug.Log("Cancel was pressed"); PlayerPrefs.SetInt("isRateUsShown", 0); PlayerPrefs.Save(); });
    }

}
