using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The roadside shop page: one row per sale slot showing what is on sale, how many and the price,
/// and a mark on the slots a buyer took. It shows the player's own slots, or, with friendsShop set
/// (the shop of the friends scene), the slots of the friend being visited.
/// </summary>
public class RoadsideShopUi : MonoBehaviour
{
    public bool friendsShop;
    public Text[] slotTexts;
    public GameObject[] soldMarks;

    void OnEnable()
    {
        updateUi();
    }

    private List<SaleSlot> Slots
    {
        get
        {
            if (friendsShop)
            {
                return PlayerProfile.SelectedFriend == null ? new List<SaleSlot>() : PlayerProfile.SelectedFriend.SaleSlots;
            }
            return PlayerProfile.getInstance().SaleSlots;
        }
    }

    /// <summary>A slot of the player's own shop is tapped: the storage page opens to put goods on sale in it.</summary>
    public void openSlot(int index)
    {
        UIManager.HidePage(UI_PAGES_ID.RoadsideShopUI);
        UIManager.ShowPage(UI_PAGES_ID.StorageUI);
        Singleton<StroageUI>.Instance.setData(Slots[index]);
    }

    public void updateUi()
    {
        List<SaleSlot> slots = Slots;
        for (int i = 0; slotTexts != null && i < slotTexts.Length; i++)
        {
            if (slotTexts[i] == null)
            {
                continue;
            }
            SaleSlot slot = i < slots.Count ? slots[i] : null;
            slotTexts[i].text = slot == null || slot.IsEmpty ? string.Empty
                : Util.AppendString(new string[] { Inventory.getProductNameLocalised(slot.ItemToBeSold), " x", slot.Qty.ToString(), "  ", slot.Price.ToString() });
        }
        for (int i = 0; soldMarks != null && i < soldMarks.Length; i++)
        {
            if (soldMarks[i] != null)
            {
                soldMarks[i].SetActive(i < slots.Count && slots[i].IsSold);
            }
        }
    }
}
