using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The roadside shop page: one row per sale slot showing what is on sale, how many and the price,
/// and a mark on the slots a buyer took. It shows the player's own slots, or, with friendsShop set
/// (the shop of the friends scene), the slots of the friend being visited, which buySlot buys.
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

    /// <summary>A slot button of the friend's shop: the server sells the slot; its answer gives the goods for the coins.</summary>
    public void buySlot(int index)
    {
        JSONObject jc = new JSONObject();
        jc.Add("slot", index);
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.PURCHASE_SALE, new Purchase(this, index), null, jc);
    }

    /// <summary>The answer to buySlot: the seller's profile with the slot now sold.</summary>
    private class Purchase : HttpRequestCallback
    {
        private readonly RoadsideShopUi page;
        private readonly int index;

        public Purchase(RoadsideShopUi page, int index)
        {
            this.page = page;
            this.index = index;
        }

        public override void PurchaseResponce(JSONNode json)
        {
            if ((string)json["Result"] != "OK")
            {
                return;
            }
            PlayerProfile.SelectedFriend.setData(json["Data"]);
            SaleSlot slot = PlayerProfile.SelectedFriend.SaleSlots[index];
            XP.Coins -= slot.Price;
            Inventory.GetProduct((PRODUCT_IDS)slot.ItemToBeSold).AddCount(slot.Qty, true, false);
            page.updateUi();
        }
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
