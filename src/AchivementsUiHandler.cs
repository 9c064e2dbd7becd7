/*
 * Fills a scroll list with one pooled row per achievement each time the panel is enabled, and
 * hands the rows back to the pool when it is disabled. The rows are added by a coroutine, one per
 * frame. The coroutine handle and the achievementObjectsFromPool list let OnDisable stop that work
 * partway and give back exactly the rows it has placed so far.
 */
using Assets.SimpleLocalization;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class AchivementsUiHandler : MonoBehaviour
{
    public ScrollRect scrollRect;
    public Transform contentParent;
    Coroutine corutine;
    bool disabeling = false;
    public List<AchivementUI> achivementObjectsFromPool = new List<AchivementUI>();

    /// <summary>
    /// Reused for every row's progress text, so no new builder is made per achievement.
    /// </summary>
    StringBuilder sb = new StringBuilder();
    void OnEnable()
    {
        scrollRect.verticalNormalizedPosition = 1;
        corutine = StartCoroutine(CustomStart());

    }

    System.Collections.IEnumerator CustomStart()
    {
        // Yields while a disable pass is running, so rows are not added while the list is being
        // emptied.
        while (disabeling)
        {
            yield return null;
        }
        scrollRect.enabled = true;
        // The list is sorted before the loop, so rows appear in sorted order.
        ToDoHandler.getInstance().Achivements.Sort();
        for (int i = 0; i < ToDoHandler.getInstance().Achivements.Count; i++)
        {
            var task = ToDoHandler.getInstance().Achivements[i];
            var achivement = Singleton<GameObjectPooling>.Instance.getAchivementObject();
            // Passing false keeps the pooled row's local layout values instead of its old world
            // position.
            achivement.transform.SetParent(contentParent, false);
            // Length must be cleared before Capacity, because setting Capacity below Length
            // throws.
            sb.Length = 0;
            sb.Capacity = 0;
            // For CurrentCount 3 and Target 10, this builds "3/10". Hindi text uses a converted
            // glyph instead of the slash.
            sb.Append(task.CurrentCount);
            if (LocalizationManager.Language.Equals("Hindi"))
            {
                sb.Append(UnicodeToKrutidev.changeHindiGlyph("@"));
            }
            else
            {
                sb.Append("/");
            }
            sb.Append(task.Target);
            string title = ToDoHandler.getAchivementsTitle(task.ID);
            string messege = ToDoHandler.getAchivementsMessege(task.ID);
            achivement.setData(sb.ToString(), title, messege, task.XpReward.ToString(), task.GemReward.ToString(), task.Type, task.ItemID, task.CurrentCount, task.Target, task.XpReward, task.GemReward, task, task.Claimed);
            achivement.gameObject.SetActive(true);
            Vector3 v3 = achivement.transform.localPosition;
            v3.z = 0;
            achivement.transform.localPosition = v3;
            scrollRect.verticalNormalizedPosition = 1;
            achivementObjectsFromPool.Add(achivement);
            // Places one row per frame, so 20 achievements take 20 frames to appear.
            yield return null;
        }
        scrollToAchivement();
    }
    public void OnScroll(Vector2 v2)
    {
        if (v2.y <= 0)
        {

        }
    }

    public void scrollToAchivement()
    {
        scrollRect.verticalNormalizedPosition = 1;
    }

    void OnDisable()
    {
        disabeling = true;
        if (corutine != null)
        {
            StopCoroutine(corutine);
        }
        // Returns every placed row to the pool, even if the coroutine was stopped partway.
        for (int i = 0; i < achivementObjectsFromPool.Count; i++)
        {
            Singleton<GameObjectPooling>.Instance.addBackToAchivemtPool(achivementObjectsFromPool[i]);
        }
        achivementObjectsFromPool.Clear();
        ToDoHandler.getInstance().Achivements.Sort();
        disabeling = false;
    }
}
