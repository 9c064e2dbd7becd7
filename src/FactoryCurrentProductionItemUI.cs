/*
 * Shows a factory's run in progress. SetData keeps the job, fills in the icon, unit count and skip
 * cost, and shows the panel. While a job is held, Update refreshes the time left and the progress
 * bar every frame. Once the job reports completed or finished, ResetValue drops it, clears the
 * texts and hides the panel, which stops the per-frame refresh.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The factory screen's panel for the run in progress: the product, the units it gives, the time
/// left, a progress bar and the gems it would take to skip it, updated every frame until the run
/// ends.
/// </summary>
public class FactoryCurrentProductionItemUI : MonoBehaviour
{
    static FactoryCurrentProductionItemUI insatance;

    public GameObject panel;
    public Image icon;
    public Text unitText;
    public Text timeText;
    public Image progressFill;
    public Text skipCostText;

    public FACTORY_TYPE factoryType;

    Job job;

    public static FactoryCurrentProductionItemUI Insatance
    {
        get
        {
            if (insatance == null)
            {
                // If no instance has run Awake yet, the first loaded instance in the scene is
                // found and cached.
                insatance = FindObjectOfType<FactoryCurrentProductionItemUI>();
            }
            return insatance;
        }
    }

    void Awake()
    {
        insatance = this;
    }

    public void ResetValue()
    {
        job = null;
        if (unitText != null) unitText.text = string.Empty;
        if (timeText != null) timeText.text = string.Empty;
        if (skipCostText != null) skipCostText.text = string.Empty;
        if (progressFill != null) progressFill.fillAmount = 0;
        if (panel != null) panel.SetActive(false);
    }

    public void SetData(Sprite sprite, int productionUnit, int gemsToSkip, Job _job)
    {
        job = _job;
        if (icon != null) icon.sprite = sprite;
        if (unitText != null) unitText.text = Util.AppendString("x", productionUnit.ToString());
        if (skipCostText != null) skipCostText.text = gemsToSkip.ToString();
        if (panel != null) panel.SetActive(true);
        // Refreshing at once fills the time and bar on the first frame, and hides the panel right
        // away if the job has already ended.
        refresh();
    }

    void Update()
    {
        if (job != null)
        {
            refresh();
        }
    }

    void refresh()
    {
        if (job == null)
        {
            return;
        }
        if (job.IsCompleted || job.IsFinished)
        {
            ResetValue();
            return;
        }
        if (timeText != null) timeText.text = Util.GetTimeStringfromMilliseconnds(job.RemainingTime);
        if (progressFill != null) progressFill.fillAmount = job.Progress;
    }
}
