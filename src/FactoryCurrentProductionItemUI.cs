using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The factory screen's panel for the run in progress: the product, the units it gives, the time
/// left and a progress bar, updated every frame until the run ends; the run can be finished at
/// once for the gems given to SetData.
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
    int skipGems;

    public static FactoryCurrentProductionItemUI Insatance
    {
        get
        {
            if (insatance == null)
            {
                insatance = FindObjectOfType<FactoryCurrentProductionItemUI>();
            }
            return insatance;
        }
    }

    public Job CurrentJob { get { return job; } }

    void Awake()
    {
        insatance = this;
    }

    public void ResetValue()
    {
        job = null;
        skipGems = 0;
        if (unitText != null) unitText.text = string.Empty;
        if (timeText != null) timeText.text = string.Empty;
        if (skipCostText != null) skipCostText.text = string.Empty;
        if (progressFill != null) progressFill.fillAmount = 0;
        if (panel != null) panel.SetActive(false);
    }

    public void SetData(Sprite sprite, int productionUnit, int gemsToSkip, Job _job)
    {
        job = _job;
        skipGems = gemsToSkip;
        if (icon != null) icon.sprite = sprite;
        if (unitText != null) unitText.text = Util.AppendString("x", productionUnit.ToString());
        if (skipCostText != null) skipCostText.text = gemsToSkip.ToString();
        if (panel != null) panel.SetActive(true);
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

    /// <summary>Finishes the run now for its gems; false without a run or with too few gems.</summary>
    public bool Skip()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (job == null || job.IsCompleted || XP.Gems < skipGems)
        {
            return false;
        }
        MapItem owner = null;
        foreach (MapItem item in MapInfo.Instance.ItemsOnMap)
        {
            if (item.QueueForProduction.Count > 0 && item.QueueForProduction[0].Job == job)
            {
                owner = item;
            }
        }
        XP.Gems -= skipGems;
        job.FinishThisTask();
        ResetValue();
        FactoryProductViewUI.RefreshScreen(owner);
        return true;
    }
}
