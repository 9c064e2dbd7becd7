using UnityEngine;

/// <summary>
/// The store's inventory button: texts about the inventory float from it, and it is highlighted
/// for a few seconds when the trolley runs empty while customers still want goods.
/// </summary>
public class InvetoryView : Singleton<InvetoryView>
{
    public Animator animator;
    public float highlightTime = 3f;
    float highlightLeft;

    public void highlight()
    {
        highlightLeft = highlightTime;
        if (animator != null)
        {
            animator.SetInteger(SupermallConstants.State, 1);
        }
    }

    void Update()
    {
        if (highlightLeft <= 0)
        {
            return;
        }
        highlightLeft -= Time.deltaTime;
        if (highlightLeft <= 0 && animator != null)
        {
            animator.SetInteger(SupermallConstants.State, 0);
        }
    }
}
