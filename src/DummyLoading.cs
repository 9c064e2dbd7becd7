using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A cover shown while the game moves to another scene (restart, visiting a friend); it stays over
/// the change and goes when the next scene has loaded.
/// </summary>
public class DummyLoading : MonoBehaviour
{
    public GameObject loadingObject;
    public Text loadingText;

    void Awake()
    {
        if (loadingObject == null)
        {
            loadingObject = new GameObject("DummyLoadingObject");
            loadingObject.transform.SetParent(transform, false);
            loadingText = loadingObject.AddComponent<Text>();
        }
        loadingObject.SetActive(false);
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += onSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= onSceneLoaded;
    }

    /// <summary>Shows or hides the cover; showLoadingText adds the "Loading..." line.</summary>
    public void startLoadingObject(bool show, bool showLoadingText = false)
    {
        loadingObject.SetActive(show);
        if (loadingText != null)
        {
            loadingText.text = show && showLoadingText
                ? Util.AppendString(new string[] { SupermallConstants.Loading, Assets.SimpleLocalization.LocalizationManager.getKritidevString("...") })
                : string.Empty;
        }
    }

    private void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        startLoadingObject(false);
    }
}
