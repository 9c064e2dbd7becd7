using UnityEngine;

/// <summary>
/// A one-shot effect on the HUD (e.g. an unlock burst): MapEngine.showUIEffect copies it and sets
/// the animator's state; the copy removes itself after lifeTime seconds.
/// </summary>
public class UIEffectHandler : MonoBehaviour
{
    public Animator animator;
    public float lifeTime = 1.5f;

    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
            if (animator == null)
            {
                animator = gameObject.AddComponent<Animator>();
            }
        }
    }

    void OnEnable()
    {
        Destroy(gameObject, lifeTime);
    }
}
