using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IsoTools;
using Analytics;

/// <summary>
/// The view of one item on the town map (factory, house, market, decorative): it holds the MapItem,
/// stands on the iso grid (iso x is the item's row, iso y its column, size its rows and columns),
/// shows the item's state (being built, goods waiting), and takes part in editing, selection and the
/// tutorial hand. MapEngine places, moves and confirms it; a tap takes the camera to it, which opens it
/// after the glide.
/// </summary>
public class MapItemView : IsoObject
{
    public FACTORY_TYPE FactoryType;
    public Decorative_type decorative_type = Decorative_type.NONE;
    /// <summary>Whether the player may pick the item up and move it.</summary>
    public bool Editable = true;
    /// <summary>FactoryMode: FACTORY_STATE (finished or editing); State: the item's state number.</summary>
    public Animator FactoryModeAnim;
    /// <summary>Flip: the flip chosen for decoratives and fences.</summary>
    public Animator flipAnimation;
    public MapItemLayer Layer;
    public GameObject EditModeTile;
    /// <summary>One tile per footprint cell, named by row and column ("01"), coloured by MapEngine while dragging.</summary>
    public Transform BaseTiles;
    /// <summary>Holds one icon per product waiting to be collected, named after the product id.</summary>
    public Transform parentForShowIcon;
    public GameObject constructionObject;
    public GameObject helpHand;
    public GameObject highlight;
    public GameObject petObject;

    public List<PRODUCT_IDS> CollectionProduct = new List<PRODUCT_IDS>();
    public bool OnceCameOnScreen;
    /// <summary>While set, the tutorial hand of this item stays hidden.</summary>
    public bool disabledHelp;

    private MapItem item;
    private int shownState = -1;
    private string petHouseId;

    public MapItem Item
    {
        get { return item; }
        set { item = value; }
    }

    public float positionX
    {
        get { return position.x; }
        set { position = new Vector3(value, position.y, position.z); }
    }

    public float positionY
    {
        get { return position.y; }
        set { position = new Vector3(position.x, value, position.z); }
    }

    /// <summary>Puts the view on its item's cell and shows the item's flip, state and goods.</summary>
    public void Set()
    {
        if (item == null)
        {
            return;
        }
        position = new Vector3(item.MapItemPositionRow, item.MapItemPositionCol, 0);
        if (flipAnimation != null)
        {
            flipAnimation.SetInteger(SupermallConstants.Flip, item.FlipAnimID);
        }
        else if (Layer != null && item.FlipID % 2 == 1)
        {
            Vector3 s = Layer.transform.localScale;
            Layer.transform.localScale = new Vector3(-Mathf.Abs(s.x), s.y, s.z);
        }
        if (FactoryType == FACTORY_TYPE.DOG_HOUSE || FactoryType == FACTORY_TYPE.CAT_HOUSE)
        {
            petHouseId = item.UniqueId;
        }
        refreshCollectIcons();
    }

    /// <summary>Shows the construction look while the item is being built and the normal look otherwise.</summary>
    public void ChangeConstructionAnim()
    {
        if (item == null)
        {
            return;
        }
        shownState = item.State;
        bool building = item.State == MapItem.STATE_BUILD && item.FactoryDetails != null;
        if (constructionObject != null)
        {
            constructionObject.SetActive(building);
        }
        if (FactoryModeAnim != null)
        {
            FactoryModeAnim.SetInteger(SupermallConstants.State, shownState);
        }
    }

    /// <summary>Starts building a newly bought factory for its build time.</summary>
    public void StartConstruction()
    {
        FactoryDetails details = item == null ? null : item.FactoryDetails;
        if (details == null)
        {
            return;
        }
        item.StartConstruction(details.BuildTime);
        ChangeConstructionAnim();
    }

    /// <summary>
    /// Called by MapEngine every frame: follows the item's state, keeps one icon per product waiting
    /// to be collected (hidden while an item is being edited), and replays the flip animation of a
    /// fence the first time it comes on screen.
    /// </summary>
    public void CustomLateUpdate(bool anyItemSelected)
    {
        if (item == null)
        {
            return;
        }
        if (shownState != item.State)
        {
            ChangeConstructionAnim();
        }
        refreshCollectIcons();
        if (parentForShowIcon != null && parentForShowIcon.gameObject.activeSelf == anyItemSelected)
        {
            parentForShowIcon.gameObject.SetActive(!anyItemSelected);
        }
        if (!OnceCameOnScreen && CameraController.mainCamera != null && Util.isOnScreen(transform.position))
        {
            OnceCameOnScreen = true;
            if (flipAnimation != null && isFenceType(decorative_type))
            {
                flipAnimation.SetInteger(SupermallConstants.Flip, item.FlipAnimID);
            }
        }
    }

    private void refreshCollectIcons()
    {
        for (int i = CollectionProduct.Count - 1; i >= 0; i--)
        {
            if (!item.ProductToCollect.Contains(CollectionProduct[i]))
            {
                removeIcon(CollectionProduct[i]);
                CollectionProduct.RemoveAt(i);
            }
        }
        foreach (PRODUCT_IDS id in item.ProductToCollect)
        {
            if (!CollectionProduct.Contains(id))
            {
                CollectionProduct.Add(id);
                if (parentForShowIcon != null)
                {
                    GameObject icon = new GameObject(id.ToString());
                    icon.AddComponent<SpriteRenderer>().sprite = productIcon(id);
                    icon.transform.SetParent(parentForShowIcon);
                    icon.transform.localPosition = new Vector3(0, 0.4f * (CollectionProduct.Count - 1), 0);
                }
            }
        }
    }

    private static Sprite productIcon(PRODUCT_IDS id)
    {
        return LoadAllAssets.Instance != null ? LoadAllAssets.GetProductIcon(id) : null;
    }

    private void removeIcon(PRODUCT_IDS id)
    {
        if (parentForShowIcon == null)
        {
            return;
        }
        Transform icon = parentForShowIcon.Find(id.ToString());
        if (icon != null)
        {
            Destroy(icon.gameObject);
        }
    }

    /// <summary>Whether a tap on something on the map counts: the map at rest, the camera still, not through the UI.</summary>
    public static bool IsMapTapped()
    {
        MapEngine engine = MapEngine.Instance;
        return engine != null && engine.MapMode == MapEngine.MAP_MODE.STATE_NORMAL && !CameraController.isMoving && !engine.IsPointerOverUIObject();
    }

    /// <summary>
    /// The engine's tap on the item's collider: on the map at rest, not through the UI, the camera glides to the
    /// item, which opens on arrival (CustomMouseUp).
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (!IsMapTapped())
        {
            return;
        }
        CameraController.clickedItemView = this;
        CameraController.moveCameraToDest(gameObject);
    }

    /// <summary>
    /// The tap on the item, once the camera has reached it: a factory being built shows its time
    /// left, one with goods waiting gives them to the barn, an idle one opens its input choices;
    /// the roadside shop, the market and the lucky wheel open their pages.
    /// </summary>
    public void CustomMouseUp()
    {
        if (MapEngine.Instance != null && MapEngine.Instance.MapMode != MapEngine.MAP_MODE.STATE_NORMAL)
        {
            return;
        }
        if (helpHand != null && helpHand.activeSelf)
        {
            helpHand.SetActive(false);
            MapEngine.isCreateCreamFtueShow = false;
        }
        highlighTheObject(false);
        if (GetComponent<SpinWheelDummy>() != null)
        {
            Singleton<SpinWheelUIHandler>.Instance.gameObject.SetActive(true);
            return;
        }
        switch (FactoryType)
        {
            case FACTORY_TYPE.SALE_FACTORY:
                UIManager.ShowPage(UI_PAGES_ID.RoadsideShopUI);
                return;
            case FACTORY_TYPE.MARKET:
                ShopScreen.Instance.setData(0);
                UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
                return;
            case FACTORY_TYPE.SUPERMALL:
            case FACTORY_TYPE.GLASS_SUPERMALL:
                MapEngine.Instance.SuperMarket();
                return;
        }
        if (item == null || item.FactoryDetails == null)
        {
            return;
        }
        if (item.State == MapItem.STATE_BUILD)
        {
            if (ShowTimeUI.Instance != null)
            {
                ShowTimeUI.Instance.ShowObject(this);
            }
        }
        else if (item.ProductToCollect.Count > 0)
        {
            CollectProducts();
        }
        else if (ShowInputUI.Instance != null)
        {
            ShowInputUI.Instance.ShowObject(this);
        }
    }

    /// <summary>Moves every product waiting here into the inventory, with its flight to the barn.</summary>
    public void CollectProducts()
    {
        foreach (PRODUCT_IDS id in item.ProductToCollect)
        {
            Inventory.AddProductUnitQty(id);
            if (HudEffect.Insatnce != null)
            {
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, "1", productIcon(id), true);
            }
        }
        item.ProductToCollect.Clear();
        item.State = item.QueueForProduction.Count > 0 ? MapItem.STATE_PRODUCING : MapItem.STATE_IDLE;
        refreshCollectIcons();
        SoundManager.Play(SOUND.BTN_CLICK);
    }

    public void highlighTheObject(bool on)
    {
        if (highlight != null)
        {
            highlight.SetActive(on);
        }
    }

    /// <summary>Shows the tutorial hand over the item after the delay, unless the hand was disabled meanwhile by a tap.</summary>
    public void showHandOnThisItem(float delay)
    {
        StartCoroutine(showHandAfter(delay));
    }

    private IEnumerator showHandAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        disabledHelp = false;
        if (helpHand != null && MapEngine.isCreateCreamFtueShow)
        {
            helpHand.SetActive(true);
        }
    }

    public bool isFenceType(Decorative_type type)
    {
        return Util.isFenceType(type, FactoryType);
    }

    /// <summary>A placed decorative gives its XP, flying to the XP bar.</summary>
    public void addXpForDecorative()
    {
        DecorativeDetails details = Decoratives.GetDecorative(decorative_type);
        if (details == null || details.XpToReward <= 0)
        {
            return;
        }
        XP.CurrentSubXP += details.XpToReward;
        if (HudEffect.Insatnce != null)
        {
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.XP, details.XpToReward.ToString(), null, true);
        }
        else
        {
            XP.Instance.UpgradeXP();
        }
    }

    public void addDog()
    {
        addPet(true);
    }

    public void addCat()
    {
        addPet(false);
    }

    private void addPet(bool isDog)
    {
        PetData pet = new PetData(isDog);
        pet.houseId = item.UniqueId;
        Inventory.Instance.pets.Add(pet);
        petHouseId = pet.houseId;
        if (petObject != null)
        {
            petObject.SetActive(true);
            petObject.transform.position = transform.position;
        }
    }

    /// <summary>After a dog or cat house is moved, its pet belongs to the new cell and walks from there.</summary>
    public void changeDogSourcePostion()
    {
        string newId = item.UniqueId;
        foreach (PetData pet in Inventory.Instance.pets)
        {
            if (pet.houseType == FactoryType && pet.houseId == petHouseId)
            {
                pet.houseId = newId;
            }
        }
        petHouseId = newId;
        ANodeMap node = GridMap.GetNode(new int[2] { item.MapItemPositionRow, item.MapItemPositionCol });
        if (node != null)
        {
            node.walkable = true;
        }
        if (petObject != null)
        {
            petObject.transform.position = transform.position;
        }
    }
}
