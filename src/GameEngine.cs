/*
 * Holds app-wide lifecycle state for the game: scene bookkeeping, pause timing and saving. Awake
 * fixes the frame rate, keeps the screen awake and subscribes to scene loads (undone in
 * OnDestroy). It also sends the player to the map scene when build index 2 opens before the map
 * has loaded. Focus loss and pause both flow into OnApplicationPause, which records the pause
 * moment and, once loading is complete, saves every data store on pause and resets timers on
 * resume. On quit it closes the analytics session and saves unless the last pause call was a
 * pausing one.
 */
using System;

using Assets.SimpleLocalization;
using SimpleJSON;
using UnityEngine;

using UnityEngine.SceneManagement;


/// <summary>
/// This is the main engine of the game. It's a singleton class so it can only have single instance at any time.
/// </summary>
public class GameEngine : Singleton<GameEngine>
{
    /// <summary>
    /// Static, so the flag outlives scene loads and GameEngine instances; Awake reads it to decide
    /// whether build index 2 may stay open.
    /// </summary>
    public static bool MapLoaded = false;
    private int pCurrentGamePlayLevel;

    public int CurrentGamePlayLevel
    {
        get { return pCurrentGamePlayLevel; }
        set { pCurrentGamePlayLevel = value; }
    }
    /// <summary>
    /// Xp level details
    /// </summary>
    public static XPSystemDetail xpDetails;


    private bool pauseCalled;
    public static string activeScenename = "StoryBoard";
    public static DateTime pauseTime;
    public static long timeInPause;

    void Awake()
    {
        if (Application.loadedLevel == 1)
        {
            MapLoaded = true;
        }
        else if (Application.loadedLevel == 2)
        {
            // At build index 2 with no map loaded yet, the map scene is loaded in place of the
            // current one.
            if (!MapLoaded)
            {
                Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
            }
            else
            {
                MapLoaded = true;
            }

        }
        else
        {
            MapLoaded = true;
        }
        
        SceneManager.sceneLoaded += OnSceneLoaded;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnApplicationQuit()
    {
        Singleton<CustomAnalytics>.Instance.addHttpRequest(ANALYTICS_STATE.CLOSE_SESSION, new JSONObject());
        SoundManager.StopAllSound();
        // A pausing call to OnApplicationPause has already run saveData if loading was complete,
        // so saving is skipped here in that case.
        if (!pauseCalled)
        {
            saveData();
        }
    }

    public void CustomOnApplicationPause(bool isPausing)
    {
        OnApplicationPause(isPausing);
    }
    void OnApplicationFocus(bool hasFocus)
    {
        // Focus changes are ignored until loading finishes; after that, losing focus is handled as
        // a pause and regaining it as a resume.
        if (!LoadingGame.loadingComplete)
        {
            return;
        }
        OnApplicationPause(!hasFocus);

    }
    void OnApplicationPause(bool isPausing)
    {
        if(isPausing)
        {
            // Each pausing call stores CustomTimer.Time_Since_Start truncated to long, along with
            // the local wall-clock time.
            timeInPause = (long) CustomTimer.Time_Since_Start;
            pauseTime = DateTime.Now.ToLocalTime();
        }        
        pauseCalled = isPausing;
        // The UiTest pause runs in every scene except map, storyboard and friends, and it sits
        // before the loadingComplete check, so it also fires during loading.
        if(!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && !Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME) && !Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME) && isPausing)
        {
            
            Singleton<UiTest>.Instance.Pause();
        }
        if (!LoadingGame.loadingComplete)
        {
            return;
        }
        if (isPausing == true)
        {
            UIManager.Pause = true;
            saveData();
        }
        else
        {
            Util.resetTimeOnPause();
        }
    }

    public void saveData()
    {
        Game.GameData.Instance.SaveData();
        DemandGenerationDetails.getInstance().saveData();
        SellerManagement.getInstance().saveData();
        PlayerProfile.getInstance().saveData();
        ProductsCountMaintainer.getInstance().saveData();
        TreeSetDataController.getInstacne().saveData();

    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        activeScenename = scene.name;
    }

}
