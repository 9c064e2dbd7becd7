using UnityEngine;
using UnityEngine.UI;
using Analytics;

/// <summary>
/// The popup over a tapped factory on the map: its products to start, the edit (move) button, and
/// the barn animation that runs while harvested crops fly to the barn (cropsCount of them).
/// Choosing a product queues it in the factory while the drag of its icon runs.
/// </summary>
public class ShowInputUI : MonoBehaviour
{
    public static ShowInputUI Instance;
    /// <summary>Crops in flight to the barn (HudEffect counts them up on start and down on arrival).</summary>
    public static int cropsCount;
    /// <summary>A product icon of the popup is being dragged; the map ignores touches until release.</summary>
    public static bool enableDrag;
    public static bool selectedItemEnabled;

    public GameObject panel;
    public GameObject EditButton;
    public Animator BarnEffect;
    public Text FactoryName;
    /// <summary>One button per product of the factory shown, the product's icon on it; the buttons past its products are hidden.</summary>
    public Button[] productButtons;

    private MapItemView selected;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Opens the popup over the factory.</summary>
    public void ShowObject(MapItemView view)
    {
        selected = view;
        if (panel != null)
        {
            panel.SetActive(true);
            panel.transform.position = view.transform.position;
        }
        if (EditButton != null)
        {
            EditButton.SetActive(view.Editable);
        }
        if (FactoryName != null)
        {
            FactoryName.text = Factory.getFactoryName(view.FactoryType);
        }
        PRODUCT_IDS[] products = view.Item.FactoryDetails.FactoryItems;
        for (int i = 0; i < productButtons.Length; i++)
        {
            productButtons[i].gameObject.SetActive(i < products.Length);
            if (i < products.Length)
            {
                productButtons[i].GetComponent<Image>().sprite = LoadAllAssets.GetProductIcon(products[i]);
                productButtons[i].interactable = !FactoryProductViewUI.IsLockedProduct(Inventory.GetProduct(products[i]));
            }
        }
        if (MapEngine.Instance != null)
        {
            MapEngine.Instance.SelectedMapItemView = view;
        }
    }

    /// <summary>Closes the popup; with resetDrag any drag in progress is dropped too.</summary>
    public void DisableObject(bool resetDrag)
    {
        if (panel != null)
        {
            panel.SetActive(false);
        }
        selected = null;
        if (resetDrag)
        {
            enableDrag = false;
            selectedItemEnabled = false;
        }
    }

    public bool isActive()
    {
        return panel != null && panel.activeSelf && selected != null;
    }

    /// <summary>
    /// The product at index of the factory is picked up: it is queued in the factory (false when the
    /// product is locked at the player's level, the queue is full or the factory is still being built)
    /// and its details are shown.
    /// </summary>
    public bool SelectProduct(int index)
    {
        if (selected == null || selected.Item == null || selected.Item.FactoryDetails == null)
        {
            return false;
        }
        PRODUCT_IDS[] products = selected.Item.FactoryDetails.FactoryItems;
        if (index < 0 || index >= products.Length || FactoryProductViewUI.IsLockedProduct(Inventory.GetProduct(products[index])))
        {
            return false;
        }
        enableDrag = true;
        selectedItemEnabled = true;
        Singleton<ProductInputDetails>.Instance.showUi(products[index]);
        bool queued = selected.Item.AddToProductionQueue(products[index]);
        if (queued)
        {
            ToDoHandler.getInstance().updateTask((int)products[index], TaskType.Create_Product, 1);
        }
        return queued;
    }

    /// <summary>The edit button: the factory is lifted for moving.</summary>
    public void Edit()
    {
        if (selected != null)
        {
            MapEngine.Instance.goForEditForThisItem(selected);
        }
    }

    /// <summary>Opens the factory's production screen (queue, products and shelves).</summary>
    public void OpenProduction()
    {
        MapItemView view = selected;
        if (view == null)
        {
            return;
        }
        DisableObject(true);
        UIManager.ShowPage(UI_PAGES_ID.ITEM_PRODUCTION);
        FactoryProductionViewScreen.Instance.SetData(view);
    }
}
