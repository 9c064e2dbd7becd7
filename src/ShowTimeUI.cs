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
            timeText.text = Util.GetTimeStringfromMilliseconnds(job.RemainingTime);
        }
        if (progressBar != null)
        {
            progressBar.fillAmount = job.Progress;
        }
    }
}
