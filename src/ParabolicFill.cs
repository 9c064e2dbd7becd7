/*
 * Flies product sprites from a start point onto a shelf view, moving one unit of stock from the
 * trolley to the shelf as each sprite lands. Fill stores the shelf, count and start, and launches
 * StartAnim, which spawns count copies 0.1 s apart. Update moves the copies along a parabola that
 * peaks at arcHeight halfway and calls Arrived on landing. After count arrivals it shows a UI
 * effect under the shelf and destroys its own game object.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class ParabolicFill : MonoBehaviour {
    [Tooltip("Position we want to hit")]
    Vector3 startPos;
    Transform targetPos;

    [Tooltip("Horizontal speed, in units/sec")]
    public float speed = 8;

    [Tooltip("How high the arc should be, in units")]
    public float arcHeight = 1;
    public Transform product;
    /// <summary>
    /// Number of sprites to spawn and of arrivals before the object destroys itself; set by Fill.
    /// </summary>
    int count = 4;
    Vector3 vTargetPos;
    ShelfView shelfView;
    public List<Transform> AnimationItem;
    int destroyCount;
    IEnumerator StartAnim(  Sprite sp)
    {
        if(AnimationItem == null)
        {
            AnimationItem = new List<Transform>();
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < count; i++)
        {
            Transform trm = Instantiate(product);
            // Each copy gets the sprite and the front UI sorting layer, leaving the prefab itself
            // unchanged.
            trm.GetComponent<SpriteRenderer>().sprite = sp;
            trm.GetComponent<SpriteRenderer>().sortingLayerName = SupermallConstants.FrontUI;
            trm.position = startPos;
            trm.SetParent(this.transform);

            this.AnimationItem.Add(trm);
            yield return new WaitForSeconds(0.1f);
        }
    }
    void Update()
    {
        for(int i=0;i<AnimationItem.Count;i++)
        {
            // Compute the next position, with arc added in
            float x0 = startPos.x;
            float x1 = targetPos.position.x;
            float dist = x1 - x0;
            float nextX = Mathf.MoveTowards(AnimationItem[i].position.x, x1, speed * Time.deltaTime);
            float baseY = Mathf.Lerp(startPos.y, targetPos.position.y, (nextX - x0) / dist);
            float arc = arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            Vector3 nextPos = new Vector3(nextX, baseY + arc, AnimationItem[i].position.z);

            AnimationItem[i].position = nextPos;
            vTargetPos = targetPos.position;
            vTargetPos.z = nextPos.z;
            // Do something when we reach the target
            if (nextPos == vTargetPos)
                Arrived(AnimationItem[i]);
        }
    }
    void Arrived(Transform trm)
    {

        // Tries to move one unit of the shelf's current item from the trolley; the return value is
        // how many units actually moved.
        int movedCount = Trolley.getInstance().fillFromTrolley(1, shelfView.Shelf.CurrentItemId);
        ProductInfo info = Inventory.GetProduct(shelfView.Shelf.CurrentItemId);


        // When nothing moved, a message is picked by cause. A full shelf is checked first, then a
        // trolley that holds other items. Otherwise the trolley is empty, and the inventory view
        // is also highlighted if a customer can take an order.
        if (movedCount < 1)
        {
            if (shelfView.Shelf.CurrentItemsCount == Singleton<SupermallEngine>.Instance.GetShelfCapacity(shelfView.Shelf))
            {
                Singleton<TextManager>.Instance.addText(shelfView.gameObject, TextManager.TEXTS.SHELF_LIMIT_REACHED, Inventory.getProductNameLocalised(info.Id));
            }
            else if (Trolley.getInstance().CurrentItemsCount > 0)
            {
                Singleton<TextManager>.Instance.addText(shelfView.gameObject, TextManager.TEXTS.DONT_HAVE_THIS_ITEM, Inventory.getProductNameLocalised(info.Id));
            }
            else
            {
                Singleton<TextManager>.Instance.addText(Singleton<InvetoryView>.Instance.gameObject, TextManager.TEXTS.INVENTORY_IS_EMPTY);
                if (Trolley.getInstance().CurrentItemsCount <= 0 && Singleton<SupermallEngine>.Instance.isCustomerAvailableForOrder())
                {
                    Singleton<InvetoryView>.Instance.highlight();
                }
            }
        }
        else
        {
            // Element 0 of RemoveCount's result is the organic count added to the shelf alongside
            // the plain item count.
            var removeCount = info.RemoveCount(movedCount);
            shelfView.Shelf.AddCurrentItemsCount(movedCount);
            shelfView.Shelf.addOrganicProductCount(removeCount[0]);
            // Resets the shelf's progress bar and refreshes its count label and product sprite to
            // match the new count.
            shelfView.ProgressBar.fillAmount = 0;
            shelfView.Count.text = shelfView.Shelf.CurrentItemsCount.ToString() ;
            shelfView.SetShelfProduct();
        }
        AnimationItem.Remove(trm);
        Destroy(trm.gameObject);
        destroyCount++;
        // Every arrival is counted, whether stock moved or not, so the effect and the self-destroy
        // happen after exactly count landings.
        if (destroyCount >= count)
        {
            Singleton<SupermallEngine>.Instance.showUIEffect(this.shelfView.transform.position + new Vector3(0, -0.5f, 0), 1);
            Destroy(this.gameObject);
        }
    }
    static Quaternion LookAt2D(Vector2 forward)
    {
        return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
    }

    public void Fill(Transform startPosi, Sprite productUI, int _count, ShelfView shelfView)
    {
        this.shelfView = shelfView;
        this.count = _count;
        destroyCount = 0;
        this.startPos = startPosi.position;
        targetPos = shelfView.transform;
        StartCoroutine(StartAnim(productUI));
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
