using UnityEngine;

/// <summary>
/// A one-shot effect on the map (planting puff, sparkle): a copy is made per use, its animator plays
/// the chosen effect, and the copy removes itself after lifeTime seconds.
/// </summary>
public class EffectHandler : MonoBehaviour
{
    public Animator animator;
    public float lifeTime = 1.5f;

    public void changeEffect(int effectId)
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        if (animator != null)
        {
            animator.SetInteger(SupermallConstants.State, effectId);
        }
        Destroy(gameObject, lifeTime);
    }
}
