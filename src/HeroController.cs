using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's shop assistant: sent to a shelf, it walks there with the trolley (filled from the
/// inventory up to its limit, as the auto-fill power-up does), cleans the shelf and stocks it; the
/// units fly from the trolley onto the shelf (AutoFiller), each one leaving the inventory. Shelves
/// tapped while busy wait their turn; speed shoes (TYPE_SKATE) double its speed.
/// </summary>
public class HeroController : Singleton<HeroController>
{
    public enum STATE
    {
        IDLE,
        WALKING,
        FILLING_SHELF
    }

    public Image TrollyFill;
    public float fillTime = SupermallDesigner.TIME_FOR_FILL_SHLEF;
    public float speed = 2f;
    /// <summary>Shelves waiting for the hero, in the order they were tapped.</summary>
    public List<ShelfView> nodesToWalk = new List<ShelfView>();
    STATE state = STATE.IDLE;
    ShelfView target;
    float fillTimer;
    StoreWalker walker;

    public STATE State { get { return state; } }
    /// <summary>The shelf being stocked while State is FILLING_SHELF.</summary>
    public Shelf FillingShelfView { get { return state == STATE.FILLING_SHELF && target != null ? target.Shelf : null; } }

    StoreWalker Walker
    {
        get
        {
            if (walker == null)
            {
                walker = StoreWalker.On(gameObject);
            }
            return walker;
        }
    }

    /// <summary>The points the hero still has to walk through.</summary>
    public List<Vector3> PathToFollow { get { return Walker.Path; } }

    public void setStateIdle()
    {
        state = STATE.IDLE;
        target = null;
        Walker.Stop();
    }

    public void fillTrollyImage()
    {
        if (TrollyFill != null)
        {
            Trolley trolley = Trolley.getInstance();
            TrollyFill.fillAmount = trolley.TrolleyLimit > 0 ? Mathf.Clamp01(trolley.CurrentItemsCount / (float)trolley.TrolleyLimit) : 0;
        }
    }

    public void FillShelf(ShelfView view)
    {
        if (view == target || nodesToWalk.Contains(view))
        {
            return;
        }
        nodesToWalk.Add(view);
    }

    void Update()
    {
        if (SupermallEngine.Pause || SupermallEngine.State != SupermallEngine.STATE.STATE_PLAY)
        {
            return;
        }
        Walker.speed = PowerUpHandler.Instance.IsEnabled(POWERUP_TYPE.TYPE_SKATE) ? speed * 2 : speed;
        switch (state)
        {
            case STATE.IDLE:
                if (nodesToWalk.Count > 0)
                {
                    target = nodesToWalk[0];
                    nodesToWalk.RemoveAt(0);
                    state = STATE.WALKING;
                    Walker.WalkTo(target.StandPosition);
                }
                break;
            case STATE.WALKING:
                if (!Walker.Walking)
                {
                    StartFilling();
                }
                break;
            case STATE.FILLING_SHELF:
                fillTimer += Time.deltaTime;
                if (fillTimer >= fillTime)
                {
                    state = STATE.IDLE;
                    target = null;
                }
                break;
        }
    }

    void StartFilling()
    {
        state = STATE.FILLING_SHELF;
        fillTimer = 0;
        target.Clean();
        Trolley trolley = Trolley.getInstance();
        trolley.fillTrolley();
        fillTrollyImage();
        Shelf shelf = target.Shelf;
        ProductInfo product = Inventory.GetProduct(shelf.CurrentItemId);
        if (product == null)
        {
            return;
        }
        int wanted = Singleton<SupermallEngine>.Instance.GetShelfCapacity(shelf) - shelf.CurrentItemsCount;
        int count = trolley.fillFromTrolley(wanted, shelf.CurrentItemId);
        if (count < 1)
        {
            if (wanted <= 0)
            {
                Singleton<TextManager>.Instance.addText(target.gameObject, TextManager.TEXTS.SHELF_LIMIT_REACHED, Inventory.getProductNameLocalised(product.Id));
            }
            else if (trolley.CurrentItemsCount > 0)
            {
                Singleton<TextManager>.Instance.addText(target.gameObject, TextManager.TEXTS.DONT_HAVE_THIS_ITEM, Inventory.getProductNameLocalised(product.Id));
            }
            else
            {
                Singleton<TextManager>.Instance.addText(Singleton<InvetoryView>.Instance.gameObject, TextManager.TEXTS.INVENTORY_IS_EMPTY);
                if (Singleton<SupermallEngine>.Instance.isCustomerAvailableForOrder())
                {
                    Singleton<InvetoryView>.Instance.highlight();
                }
            }
            return;
        }
        Sprite sprite = LoadAllAssets.Instance != null ? LoadAllAssets.GetProductIcon((PRODUCT_IDS)product.Id) : null;
        Singleton<AutoFiller>.Instance.Fill(sprite, count, target);
    }
}
