/*
 * Loads one scene at a time asynchronously, holding activation until loading is nearly done, and
 * drives the loading percentage for the map scene on first launch.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using TheNextFlow.UnityPlugins;

public class SceneLoader : Singleton<SceneLoader>
{
    private string sceneToLoad;
    private bool loadingSCene = false;
    public bool LoadingScene
    {
        get { return loadingSCene; }
    }

    public void LoadScene(string scene)
    {
        // Calls made while a load is running are ignored, so the scene name they pass is dropped.
        if (!loadingSCene)
        {
            loadingSCene = true;
            sceneToLoad = scene;
            StartCoroutine(LoadNewScene());
        }
    }

    IEnumerator LoadNewScene()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneToLoad);
        async.priority = 0;
        // With activation held, progress stops at 0.9, which is why the loop waits for that value
        // before allowing activation.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            if (async.progress >= 0.9f)
            {
                if(sceneToLoad.Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    if(FtueManager.isLoadingForTheFirstTime)
                    {
                        // On first launch the loading percentage is set to 10 once loading is
                        // ready, then a half-second pause follows before the map activates.
                        LoadingGame.Instance.Percent = 10;
                    }
                    yield return new WaitForSeconds(.5f);
                }
                async.allowSceneActivation = true;
            }
            else if(sceneToLoad.Equals(SupermallConstants.MAP_SCENE_NAME) && FtueManager.isLoadingForTheFirstTime)
            {
                // Adds one per 0.01 s poll while loading is still below 0.9.
                LoadingGame.Instance.Percent = LoadingGame.Instance.Percent + 1 ;
            }
            yield return new WaitForSeconds(.01f);
        }
        // Cleared only after activation finishes, which lets LoadScene accept a new call.
        loadingSCene = false;

        yield return null;
    }
}
