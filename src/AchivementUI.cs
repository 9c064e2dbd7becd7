/*
 * Shows one achievement tier and pays it out. setData caches the tier's count, target, rewards and
 * claimed flag alongside the task, then draws the texts. Claim pays out from those cached values,
 * then reloads them from the task and redraws, so the row shows whatever tier the task holds after
 * the claim.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One achievement row of the achievements page: title, message, progress "current/target"
/// and the tier's XP and gem rewards. Claiming a tier that reached its target
/// grants the rewards and moves the achievement to its next tier.
/// </summary>
public class AchivementUI : MonoBehaviour
{
    public Text progressText;
    public Text titleText;
    public Text messageText;
    public Text xpText;
    public Text gemText;
    public Button claimButton;

    AchiveMent task;
    TaskType type;
    int itemID;
    int currentCount;
    int target;
    int xpReward;
    int gemReward;
    bool claimed;

    /// <summary>
    /// The button is disabled until setData supplies a task, and again after this tier is claimed;
    /// for example, 5/5 can be claimed while 4/5 cannot.
    /// </summary>
    bool CanClaim { get { return task != null && !claimed && currentCount >= target; } }

    public void setData(string progress, string title, string messege, string xp, string gems, TaskType _type, int _itemID, int _currentCount, int _target, int _xpReward, int _gemReward, AchiveMent _task, bool _claimed)
    {
        task = _task;
        type = _type;
        itemID = _itemID;
        currentCount = _currentCount;
        target = _target;
        xpReward = _xpReward;
        gemReward = _gemReward;
        claimed = _claimed;
        if (titleText != null) titleText.text = title;
        if (messageText != null) messageText.text = messege;
        show(progress, xp, gems);
    }

    void show(string progress, string xp, string gems)
    {
        if (progressText != null) progressText.text = progress;
        if (xpText != null) xpText.text = xp;
        if (gemText != null) gemText.text = gems;
        // The button's state comes from the cached fields, so setData must assign them before
        // calling show.
        if (claimButton != null) claimButton.interactable = CanClaim;
    }

    /// <summary>Grants the tier's gems and XP and advances the achievement; false when not claimable.</summary>
    public bool Claim()
    {
        // The click sound plays even when the claim is refused.
        SoundManager.Play(SOUND.BTN_CLICK);
        if (!CanClaim)
        {
            return false;
        }
        // The rewards paid here are the cached values of the tier being claimed, read before the
        // task is advanced below.
        XP.Gems += gemReward;
        Game.GameData.GemsMadeCount += gemReward;
        XP.CurrentSubXP += xpReward;
        Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, gemReward, "Achievement");
        Singleton<CustomAnalytics>.Instance.AchivementClaimed(task.ID.ToString(), task.TarrgetIndex);
        if (HudEffect.Insatnce != null)
        {
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.GEMS, gemReward.ToString(), null);
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.XP, xpReward.ToString(), null);
        }
        // Everything below is re-read from task after this call, so the row picks up the task's
        // state at that point.
        ToDoHandler.getInstance().RemoveAchivement(itemID, type);
        claimed = task.Claimed;
        currentCount = task.CurrentCount;
        target = task.Target;
        xpReward = task.XpReward;
        gemReward = task.GemReward;
        // The progress text is rebuilt as "current/target", for example "0/10".
        show(Util.AppendString(new string[] { currentCount.ToString(), "/", target.ToString() }), xpReward.ToString(), gemReward.ToString());
        return true;
    }
}
