using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The product choice of a shelf, opened by tapping a shelf while shelves are being assigned: it
/// lists the products the inventory offers; choosing one gives it to the shelf (units of the old
/// product on it go back to the inventory) and flies the product into the panel's slots
/// (ParabolicAnimation), after which the panel closes.
/// </summary>
public class ShelfViewUI : Singleton<ShelfViewUI>
{
    public GameObject panel;
    public Button[] productButtons = new Button[0];
    public Image[] productIcons = new Image[0];
    public Text[] productCounts = new Text[0];
    public Image[] slots = new Image[0];
    ShelfView shelfView;
    readonly List<ProductInfo> offered = new List<ProductInfo>();
    Sprite productSprite;

    public void Open(ShelfView view)
    {
        shelfView = view;
        SupermallEngine engine = Singleton<SupermallEngine>.Instance;
        engine.RefreshProducts();
        offered.Clear();
        offered.AddRange(engine.ProductItemAvailableInInvetory);
        for (int i = 0; i < productButtons.Length; i++)
        {
            bool shown = i < offered.Count;
            productButtons[i].gameObject.SetActive(shown);
            if (!shown) continue;
            int index = i;
            productButtons[i].onClick.RemoveAllListeners();
            productButtons[i].onClick.AddListener(() => SelectProduct(offered[index].Id));
            if (i < productCounts.Length) productCounts[i].text = offered[i].Qty.ToString();
            if (i < productIcons.Length && LoadAllAssets.Instance != null) productIcons[i].sprite = LoadAllAssets.GetProductIcon((PRODUCT_IDS)offered[i].Id);
        }
        foreach (Image slot in slots)
        {
            slot.gameObject.SetActive(false);
        }
        if (panel != null)
        {
            panel.SetActive(true);
        }
    }

    /// <summary>Gives the open shelf the product; the shelf's old units go back to the inventory.</summary>
    public void SelectProduct(int productId)
    {
        if (shelfView == null)
        {
            return;
        }
        Shelf shelf = shelfView.Shelf;
        if (shelf.CurrentItemId != productId)
        {
            ProductInfo old = Inventory.GetProduct(shelf.CurrentItemId);
            int organic = shelf.OrganicProductCount;
            if (old != null)
            {
                old.AddCount(organic, true, false);
                old.AddCount(shelf.CurrentItemsCount - organic, false, false);
            }
            shelf.AddCurrentItemsCount(-shelf.CurrentItemsCount);
            shelf.CurrentItemId = productId;
        }
        if (shelfView.ExlamationIcon != null)
        {
            shelfView.ExlamationIcon.SetActive(false);
        }
        Singleton<SupermallEngine>.Instance.RefreshProducts();
        shelfView.SetShelfProduct();
        productSprite = LoadAllAssets.Instance != null ? LoadAllAssets.GetProductIcon((PRODUCT_IDS)productId) : null;
        if (slots.Length > 0 && ParabolicAnimation.Instance != null && ParabolicAnimation.Instance.targetPos != null)
        {
            ParabolicAnimation.Instance.count = slots.Length;
            ParabolicAnimation.Instance.Fill(shelfView.transform, productSprite);
        }
        else
        {
            for (int i = 0; i < slots.Length; i++)
            {
                SetShelfSlot(i);
            }
            Close();
        }
    }

    public void SetShelfSlot(int index)
    {
        if (index >= 0 && index < slots.Length)
        {
            slots[index].sprite = productSprite;
            slots[index].gameObject.SetActive(true);
        }
    }

    public void Close()
    {
        if (panel != null)
        {
            panel.SetActive(false);
        }
        shelfView = null;
    }
}
