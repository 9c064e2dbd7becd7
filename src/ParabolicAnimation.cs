/*
 * Flies a batch of product sprites along an arc from a start point to a target transform, filling
 * shelf slots as they land. Fill sets the prefab's sprite, records the start and runs StartAnim,
 * which spawns count copies 0.1 s apart as children. Update moves every spawned item each frame.
 * Arrived removes the item and fills the next slot, and once the list is empty it plays a sound
 * and closes the shelf view.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ParabolicAnimation : MonoBehaviour
{
    [Tooltip("Position we want to hit")]
    public Vector3 startPos;

    [Tooltip("Position we want to hit")]
    public Transform targetPos;

    [Tooltip("Horizontal speed, in units/sec")]
    public float speed = 8;

    [Tooltip("How high the arc should be, in units")]
    public float arcHeight = 1;
    public Transform product;
    public int count = 4;
    SpriteRenderer Product_ui;
    /// <summary>
    /// Set in Start to the most recently started instance.
    /// </summary>
    public static ParabolicAnimation Instance;
    public List<Transform> AnimationItem;
    int destroyCount;
    Vector3 vTargetPos;

    public void Start()
    {
        // This is the prefab's own renderer, so a sprite set in Fill is carried by every copy
        // spawned afterwards.
        Product_ui = product.GetComponent<SpriteRenderer>();
        Instance = this;
    }
    IEnumerator StartAnim()
    {
        if (AnimationItem == null)
        {
            AnimationItem = new List<Transform>();
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < count; i++)
        {
            Transform trm = Instantiate(product);
            trm.position = startPos;
            trm.SetParent(transform);

            this.AnimationItem.Add(trm);
            yield return new WaitForSeconds(0.1f);
        }
    }
    void Update()
    {
        for (int i = 0; i < AnimationItem.Count; i++)
        {
            // Compute the next position, with arc added in
            float x0 = startPos.x;
            float x1 = targetPos.position.x;
            float dist = x1 - x0;
            float nextX = Mathf.MoveTowards(AnimationItem[i].position.x, x1, speed * Time.deltaTime);
            float baseY = Mathf.Lerp(startPos.y, targetPos.position.y, (nextX - x0) / dist);
            // Parabola that is zero at both ends and equals arcHeight halfway: at nextX = x0 +
            // dist/2 the product is -dist²/4, and dividing by -0.25·dist² gives 1.
            float arc = arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            Vector3 nextPos = new Vector3(nextX, baseY + arc, AnimationItem[i].position.z);

            AnimationItem[i].position = nextPos;
            // Arrival needs an exact match. MoveTowards lands exactly on x1, so the lerp returns
            // the target y and the arc is zero. Copying z makes the comparison depend only on x
            // and y.
            vTargetPos = targetPos.position;
            vTargetPos.z = nextPos.z;
            // Do something when we reach the target
            if (nextPos == vTargetPos)
                Arrived(AnimationItem[i]);
        }
    }
    void Arrived(Transform trm)
    {
        AnimationItem.Remove(trm);
        Destroy(trm.gameObject);
        // Slots are filled in arrival order, 0, 1, 2 and so on, with the counter reset by Fill.
        ShelfViewUI.Instance.SetShelfSlot(destroyCount);
        destroyCount++;
        if (AnimationItem.Count == 0)
        {
            SoundManager.Play(SOUND.ShelF_Product_Changed);
            ShelfViewUI.Instance.Close();
        }
    }
    static Quaternion LookAt2D(Vector2 forward)
    {
        return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
    }

    public void Fill(Transform startPosi, Sprite productUI)
    {
        destroyCount = 0;
        Product_ui.sprite = productUI;
        Product_ui.sortingLayerName = SupermallConstants.FrontUI;
        startPos = startPosi.position;
        StartCoroutine(StartAnim());
    }

    public void DestroyGameObjects()
    {
        for(int i = 0 ; i < transform.childCount;i++)
        {
            AnimationItem.Remove(transform.GetChild(i));
            Destroy(transform.GetChild(i).gameObject);
        }
    }

}
