/*
 * Shows a frames-per-second figure in a Text label, refreshed about four times a second. It hides
 * its own GameObject at start unless GameData.isDebugOn is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;


public class FPS : MonoBehaviour
{
    public Text m_fps;
    private float frameCount = 0;
    private float dt = 0.0f;
    private float fps = 0.0f;
    private float updateRate = 4.0f;  // 4 updates per sec.
    // Use this for initialization
    void Start()
    {
        if (GameData.isDebugOn == false)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        frameCount++;
        dt += Time.deltaTime;
        // updateRate 4 gives a 0.25 s window. For example, 15 frames over 0.26 s gives fps ≈ 57.7.
        // Then 0.25 is subtracted, and the 0.01 s left over carries into the next window.
        if (dt > 1.0 / updateRate)
        {
            fps = frameCount / dt;
            frameCount = 0;
            dt -= 1.0f / updateRate;
            m_fps.text = string.Format("{0} Fps", fps);
        }
    }
}
