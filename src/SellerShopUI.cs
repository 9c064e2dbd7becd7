/*
 * Fills the seller page from a Seller and handles its buy buttons. SetData draws one row per
 * button and wires each button to Buy with its index. Buy makes the purchase through
 * SellerProduct.Buy and refreshes the coins and the store's products. It then calls SetData again
 * with the same seller and callback, so the rows show the new restock state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A market seller's shop page: one row per package (product, quantity, price, or the time left
/// while it restocks). Buying pays the coins and puts the goods into the inventory
/// (SellerProduct.Buy); short of coins, the coins page opens.
/// </summary>
public class SellerShopUI : Singleton<SellerShopUI>
{
    public Text sellerName;
    public Button[] buyButtons = new Button[0];
    public Image[] icons = new Image[0];
    public Text[] qtyTexts = new Text[0];
    public Text[] priceTexts = new Text[0];
    Seller seller;
    Action onBought;

    /// <summary>Shows the seller's packages; onBought, if given, runs after each purchase.</summary>
    public void SetData(Seller _seller, Action _onBought)
    {
        seller = _seller;
        onBought = _onBought;
        if (seller == null)
        {
            return;
        }
        seller.Seen = true;
        if (sellerName != null)
        {
            sellerName.text = seller.Name;
        }
        for (int i = 0; i < buyButtons.Length; i++)
        {
            bool shown = i < seller.Packages.Length;
            buyButtons[i].gameObject.SetActive(shown);
            if (!shown) continue;
            SellerProduct package = seller.Packages[i];
            // A fresh copy on each pass, because otherwise the lambda would capture the shared
            // loop variable and every button would call Buy with the loop's final value.
            int index = i;
            // SetData runs again after each purchase; without clearing, one tap would call Buy
            // once for every earlier redraw.
            buyButtons[i].onClick.RemoveAllListeners();
            buyButtons[i].onClick.AddListener(() => Buy(index));
            buyButtons[i].interactable = package.IsAvailable;
            if (i < icons.Length && LoadAllAssets.Instance != null) icons[i].sprite = LoadAllAssets.GetProductIcon(package.ProductId);
            if (i < qtyTexts.Length) qtyTexts[i].text = Util.AppendString("x", package.Qty.ToString());
            // Job is set whenever IsAvailable is false, so RemainingTime can be read here.
            if (i < priceTexts.Length) priceTexts[i].text = package.IsAvailable ? package.Price.ToString() : Util.GetTimeStringfromMilliseconnds(package.Job.RemainingTime);
        }
        UiTest store = FindObjectOfType<UiTest>();
        if (store != null)
        {
            store.setMarketDealCount(0);
        }
    }

    public void Buy(int index)
    {
        // Expects SetData to have set a seller first.
        SellerProduct package = seller.Packages[index];
        if (!package.IsAvailable)
        {
            return;
        }
        // Restocking was ruled out above, so false here means the coins are short.
        if (!package.Buy())
        {
            UIManager.Instance.openCoinsPage();
            return;
        }
        SoundManager.Play(SOUND.ITEM_READY);
        UpdateCoins.SetCoins();
        SupermallEngine engine = FindObjectOfType<SupermallEngine>();
        if (engine != null)
        {
            engine.RefreshProducts();
        }
        SetData(seller, onBought);
        if (onBought != null)
        {
            onBought();
        }
    }

    public void Close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.SELLER_SHOP);
    }
}
