using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

/// <summary>
/// Drives the first scene (StoryBoard): shows the loading screen, sends the welcome call, sets the
/// loading screen's status text while the saved game is fetched, and opens the pop-ups the start's
/// server calls ask for: connection error (with retry), force update and blocked account.
/// </summary>
public class StoryHandler : MonoBehaviour
{
    static StoryHandler instance;

    public GameObject loadingScreen;
    public GameObject connectionErrorPopUp, forceUpdatePopUp, blockedPopUp;
    public Text connectionErrorTitle, connectionErrorMessege, retryText;

    /// <summary>True when the open connection error came from the network rather than from the server's answer.</summary>
    public bool IsInternetError { get; private set; }

    public static StoryHandler Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        EnableForceUpdatePopUP(false);
        EnableBlockedPopUP(false);
        sendWelcome();
    }

    void sendWelcome()
    {
        EnableConnectionErrorPopUP(false, false);
        loadingScreen.SetActive(true);
        setConnectingText();
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.WELCOME_API);
    }

    /// <summary>Shows or hides the connection error; internetError tells a failed request from an error answer.</summary>
    public void EnableConnectionErrorPopUP(bool enable, bool internetError)
    {
        IsInternetError = internetError;
        connectionErrorPopUp.SetActive(enable);
        if (enable)
        {
            connectionErrorTitle.text = SupermallConstants.Connection_Error;
            connectionErrorMessege.text = internetError ? SupermallConstants.Connection_Error_msg_1 + "\n" + SupermallConstants.Connection_Error_msg_2 : SupermallConstants.Connection_Error_msg_2;
            retryText.text = SupermallConstants.Ok;
        }
    }

    public void EnableForceUpdatePopUP(bool enable)
    {
        forceUpdatePopUp.SetActive(enable);
    }

    public void EnableBlockedPopUP(bool enable)
    {
        blockedPopUp.SetActive(enable);
    }

    /// <summary>The connection error's button: hides it and starts again with the welcome call.</summary>
    public void RetryClicked()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        sendWelcome();
    }

    public void setConnectingText()
    {
        setStatus(SupermallConstants.Connecting);
    }

    public void setLoadingText()
    {
        setStatus(SupermallConstants.Loading);
    }

    void setStatus(string status)
    {
        if (LoadingGame.Instance != null)
        {
            LoadingGame.Instance.loadingText.text = Util.AppendString(new string[] { status, LocalizationManager.getKritidevString("...") });
        }
    }
}
