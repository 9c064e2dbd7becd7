using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup over a map item that is being built: the time left of its construction, counting down
/// each frame; it closes by itself when the building is done.
/// </summary>
public class ShowTimeUI : MonoBehaviour
{
    public static ShowTimeUI Instance;

    public GameObject panel;
    public Text timeText;
    public Image progressBar;

    private MapItemView shown;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ShowObject(MapItemView view)
    {
        shown = view;
        if (panel != null)
        {
            panel.SetActive(true);
            panel.transform.position = view.transform.position;
        }
        refresh();
    }

    public void DisableObject()
    {
        shown = null;
        if (panel != null)
        {
            panel.SetActive(false);
        }
    }

    public bool isShowing()
    {
        return shown != null;
    }

    void Update()
    {
        if (shown != null)
        {
            refresh();
        }
    }

    private void refresh()
    {
        Job job = shown == null || shown.Item == null ? null : shown.Item.JobAssign;
        if (job == null || job.IsFinished)
        {
            DisableObject();
            return;
        }
        if (timeText != null)
        {
            timeText.text = formatTime(job.RemainingTime);
        }
        if (progressBar != null)
        {
            progressBar.fillAmount = job.Progress;
        }
    }

    /// <summary>Milliseconds as "1h 05m", "4m 09s" or "7s".</summary>
    public static string formatTime(long millis)
    {
        long s = (millis + 999) / 1000;
        if (s >= 3600)
        {
            return (s / 3600) + "h " + ((s % 3600) / 60).ToString("00") + "m";
        }
        if (s >= 60)
        {
            return (s / 60) + "m " + (s % 60).ToString("00") + "s";
        }
        return s + "s";
    }
}
