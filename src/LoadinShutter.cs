/*
 * Drives the loading shutter through one animator integer that holds closed (0), open (1) or
 * closing (2). On Start the shutter is closed and the animated loading text runs; after 2 s
 * loadingComplete opens it. closeSupermall starts closing, and shutterClosed then loads either the
 * map scene or the current scene again, depending on the flag saved by closeSupermall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class LoadinShutter : Singleton<LoadinShutter>
{
   
    /// <summary>
    /// Values written to the animator's open parameter; getLoadingState returns whichever value is
    /// set at present.
    /// </summary>
    public static int open = 1, closing = 2, closed = 0;
    public Animator loadingAnimator;
    public Text loadingText;
    public bool isLoadingActive = true;
    int maxCount = 100;
    bool isShutterCloseOnWinSCreen;

    public int getLoadingState() {
        return loadingAnimator.GetInteger(SupermallConstants.open);
    }

    int count = 0;
    void Start()
    {
        isLoadingActive = true;
        loadingText.gameObject.SetActive(true);
        // The coroutine is started by name so that StopCoroutine("TextChanger") can stop it later.
        StartCoroutine("TextChanger", SupermallConstants.Opening_Market);
        Invoke("loadingComplete", 2);
        loadingAnimator.SetInteger(SupermallConstants.open, closed);
    }

    public void shutterOPenCompleted() {
        isLoadingActive = false;
    }

    public void closeTextEnable() {
        isLoadingActive = true;
        loadingText.gameObject.SetActive(true);
        if (!isShutterCloseOnWinSCreen)
        {
            StartCoroutine("TextChanger", SupermallConstants.Loading_Map);
        }
        else {
            StartCoroutine("TextChanger", SupermallConstants.Opening_Market);
        }
    }

    /// <summary>
    /// The flag is kept until shutterClosed and closeTextEnable read it, and it chooses between
    /// returning to the map and reloading the current scene.
    /// </summary>
    public void closeSupermall(bool _isShutterCloseOnWinSCreen = false) {
        isShutterCloseOnWinSCreen = _isShutterCloseOnWinSCreen;
        loadingAnimator.SetInteger(SupermallConstants.open, closing);
    }

    public void shutterClosed() {
        isLoadingActive = true;
    
        if (!isShutterCloseOnWinSCreen)
        {
            loadingAnimator.SetInteger(SupermallConstants.open, closed);
            StopCoroutine("TextChanger");
            SoundManager.Stop(SOUND.SUPERMARKET_BG);

            SceneLoader.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
        }
        else {
            SceneLoader.Instance.LoadScene(Util.getCurrentSceneName());
        }
    }

    public void loadingComplete() {
        loadingAnimator.SetInteger(SupermallConstants.open, open);
        loadingText.gameObject.SetActive(false);
        StopCoroutine("TextChanger");
    }
    /// <summary>
    /// Adds one, two or three dots in turn every 0.3 s while the text is visible. count runs 0 to
    /// 99: count 4 gives 4 % 3 = 1, so "..". After 99 it wraps to 0, so a single dot shows twice in
    /// a row.
    /// </summary>
    private IEnumerator TextChanger(string messege) {
        loadingText.font = Localise.getFont();
        while (loadingText.gameObject.activeSelf)
        {
            count++;
            if (count >= maxCount)
            {
                count = 0;
            }

            int mod = count % 3;
            switch (mod)
            {
                case 0:
                    loadingText.text = Util.AppendString(new string[] { messege, LocalizationManager.getKritidevString(".") });
                    break;
                case 1:
                    loadingText.text = Util.AppendString(new string[] { messege, LocalizationManager.getKritidevString("..") });
                    break;
                case 2:
                    loadingText.text = Util.AppendString(new string[] { messege, LocalizationManager.getKritidevString("...") });
                    break;
            }            
            yield return new WaitForSeconds(0.3f);
        }
        yield return null;
    }
}
