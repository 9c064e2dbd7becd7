/*
 * Shows an XP amount on a pooled effect object and adds it to the XP total. After a delay, it
 * plays the HUD XP effect and returns the object to the pool. setData must run before
 * DestroyEffect, and the called flag stops the delayed step from being scheduled twice.
 */
using UnityEngine;
using UnityEngine.UI;
public class XPEffect : MonoBehaviour
{
    public int setXp { get; set; }
    public Text text;
    public bool called = false;

    public void setData()
    {
        called = false;

        text.text = Util.AppendString(setXp.ToString(), SupermallConstants.XP);
        text.transform.parent.localScale = new Vector3(0.005137086f, 0.005137086f, 0.005137086f);
        // The XP is added here, when the effect is set up, not when it finishes.
        XP.CurrentSubXP += setXp;
    }

    public void DestroyEffect()
    {
        if (called == false)
        {
            // Invoke looks the method up by name, so renaming DestroyObject breaks this call.
            Invoke("DestroyObject", 2);
        }
        called = true;
    }

    public void DestroyObject()
    {
        if (this.gameObject != null)
        {
            called = true;

            // In the map scene HudEffect.Insatnce is used without a null check and gets true; in
            // other scenes it is used only if it exists and gets false.
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.XP, setXp.ToString(), null, true);
            }
            else
            {
                if (HudEffect.Insatnce != null)
                {
                    HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.XP, setXp.ToString(), null, false);
                }
            }
            // Resetting the flag lets a reused pooled object schedule its removal again.
            called = false;
            Singleton<GameObjectPooling>.Instance.addEffectBackToSeedPool(this);
        }
    }
}
