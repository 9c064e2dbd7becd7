using UnityEngine;
using Analytics;

/// <summary>
/// The build page of the map (UI_PAGES_ID.PLANT_FACTORY) with its factories and decoratives tabs.
/// Buying an item puts a preview of it on a free place of the map in MapEngine's buy mode, where it
/// is dragged and then confirmed (paid) or cancelled by MapEngine.
/// </summary>
public class PlantFactoryUI : MonoBehaviour
{
    /// <summary>The tab the page opens on.</summary>
    public static TAB_SELECTED SelectedTab = TAB_SELECTED.FACTORIES;

    /// <summary>Decorative type placed last from this page.</summary>
    public int PrevPlantedFactory = -1;
    /// <summary>The tutorial hand on the page; while it shows, placing cannot be cancelled.</summary>
    public GameObject uiHand;
    public GameObject factoriesTab;
    public GameObject decorativesTab;

    void Awake()
    {
        if (uiHand == null)
        {
            uiHand = new GameObject("PlantFactoryHand");
            uiHand.transform.SetParent(transform);
            uiHand.SetActive(false);
        }
    }

    void OnEnable()
    {
        ShowTab(SelectedTab);
    }

    public void ShowTab(TAB_SELECTED tab)
    {
        SelectedTab = tab;
        if (factoriesTab != null)
        {
            factoriesTab.SetActive(tab == TAB_SELECTED.FACTORIES);
        }
        if (decorativesTab != null)
        {
            decorativesTab.SetActive(tab == TAB_SELECTED.DECORATIVES);
        }
    }

    /// <summary>Whether the item can be bought now: unlocked, room left for it, and enough coins or gems (a stored item is free).</summary>
    public static bool CanBuy(FACTORY_TYPE type, Decorative_type decorative)
    {
        if (type == FACTORY_TYPE.DECORATIVE)
        {
            DecorativeDetails d = Decoratives.GetDecorative(decorative);
            if (d == null || d.UnlockLevel > XP.CurrentXP)
            {
                return false;
            }
            foreach (StoredItem s in MapInfo.Instance.StoredItems)
            {
                if (s.factoryType == type && s.decorativeType == decorative && s.count > 0)
                {
                    return true;
                }
            }
            return d.PriceType == PRICE_TYPE.GEMS ? XP.Gems >= d.PricePerDecorative : XP.Coins >= d.PricePerDecorative;
        }
        FactoryDetails f = Factory.GetFactory(type);
        return f != null && f.PlantedCount < f.MaxFactories && XP.Coins >= f.getFactoryPrice();
    }

    /// <summary>
    /// Starts placing the item: its preview stands on the first free place found for it, and the map
    /// goes into buy mode. False when it cannot be bought or no place is free.
    /// </summary>
    public bool BuyItem(FACTORY_TYPE type, Decorative_type decorative)
    {
        MapEngine engine = MapEngine.Instance;
        if (engine == null || engine.MapMode != MapEngine.MAP_MODE.STATE_NORMAL || !CanBuy(type, decorative))
        {
            return false;
        }
        MapItemView view = Instantiate<MapItemView>(engine.GetFactoryObject(type, decorative).gameObject);
        view.transform.SetParent(engine.transform);
        view.transform.localScale = Vector3.one;
        // The preview's item covers no cells until it is bought: cancelling writes its cells back.
        view.Item = new MapItem((int)type, (int)decorative, false);
        view.Item.getTotalRows = 0;
        view.Item.getTotalCols = 0;
        int[] cell = engine.getNewLocationForPlantingFactory((int)type, (int)decorative, (int)view.size.x, (int)view.size.y);
        if (cell[0] < 0 || cell[1] < 0)
        {
            Destroy(view.gameObject);
            return false;
        }
        view.position = new Vector3(cell[0], cell[1], 0);
        view.gameObject.layer = LayerMask.NameToLayer(SupermallConstants.LAYER_BUY_FOR);
        if (view.Layer != null)
        {
            view.Layer.SetLayerForEdit(Vector3.zero);
        }
        UIManager.HidePage(UI_PAGES_ID.PLANT_FACTORY);
        engine.menuItem = view;
        engine.MapMode = MapEngine.MAP_MODE.STATE_BUY;
        engine.dragMenuItem = true;
        if (view.FactoryModeAnim != null)
        {
            view.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)FACTORY_STATE.EDIT);
        }
        if (view.EditModeTile != null)
        {
            view.EditModeTile.SetActive(true);
        }
        engine.handleFactoryCreteBUtton(false);
        engine.handleFlipButton(type, decorative);
        engine.handlePolyGonCollider(view, true);
        if (engine.editMenuAnimator != null)
        {
            engine.editMenuAnimator.SetTrigger(SupermallConstants.up);
        }
        CameraController.moveCameraToDest(view.gameObject, false);
        return true;
    }
}
