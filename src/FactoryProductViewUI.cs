using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One product a factory makes, on the factory production screen: icon, name, production time
/// and how many are stored; a click queues one run unless the product is still locked by level
/// or the factory's queue is full.
/// </summary>
public class FactoryProductViewUI : MonoBehaviour
{
    public Image icon;
    public Text nameText;
    public Text timeText;
    public Text countText;
    public GameObject lockObject;
    public Button button;

    ProductionItem slot;

    public bool IsLocked
    {
        get { return slot == null || IsLockedProduct(slot.ProductInfo); }
    }

    /// <summary>A product still locked at the player's level (or unknown), wherever a factory offers it.</summary>
    public static bool IsLockedProduct(ProductInfo info)
    {
        return info == null || info.LevelForUnlock > XP.CurrentXP;
    }

    public void SetData(ProductionItem item)
    {
        slot = item;
        ProductInfo info = item.ProductInfo;
        if (icon != null) icon.sprite = LoadAllAssets.GetProductIcon(item.ItemID);
        if (nameText != null) nameText.text = Inventory.getProductNameLocalised((int)item.ItemID);
        if (timeText != null) timeText.text = info != null ? Util.GetTimeStringfromMilliseconnds(info.Time) : string.Empty;
        if (countText != null) countText.text = info != null ? info.OrganicCount.ToString() : "0";
        if (lockObject != null) lockObject.SetActive(IsLocked);
        if (button != null) button.interactable = !IsLocked;
    }

    public bool OnClick()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (IsLocked || slot.Owner == null || !slot.Owner.AddToProductionQueue(slot.ItemID))
        {
            return false;
        }
        RefreshScreen(slot.Owner);
        return true;
    }

    /// <summary>Rebuilds the production screen for the map item's view, when the screen and the view exist.</summary>
    public static void RefreshScreen(MapItem item)
    {
        if (FactoryProductionViewScreen.Instance == null || item == null)
        {
            return;
        }
        foreach (MapItemView view in FindObjectsOfType<MapItemView>())
        {
            if (view.Item == item)
            {
                FactoryProductionViewScreen.Instance.SetData(view);
                return;
            }
        }
    }
}
