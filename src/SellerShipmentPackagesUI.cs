using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sam's shipment packages, one row each (icon, quantity, price, restock time left). A package
/// is bought with coins; while it restocks its skip button, shown only when the server's
/// "enableSkipSam" allows it, ends the wait for gems (Util.CalculateGems of the time left).
/// </summary>
public class SellerShipmentPackagesUI : MonoBehaviour
{
    public static bool EnableSkip = true;

    public Image[] icons = new Image[0];
    public Text[] qtyTexts = new Text[0];
    public Text[] priceTexts = new Text[0];
    public Text[] timeTexts = new Text[0];
    public Button[] buyButtons = new Button[0];
    public GameObject[] skipButtons = new GameObject[0];
    public Text[] skipCostTexts = new Text[0];

    Seller seller;

    void OnEnable()
    {
        seller = Market.getSamSeller();
        refresh();
    }

    void Update()
    {
        refresh();
    }

    SellerProduct package(int i)
    {
        return seller != null && i >= 0 && i < seller.Packages.Length ? seller.Packages[i] : null;
    }

    public static int getSkipCost(SellerProduct p)
    {
        return p.Job == null ? 0 : Util.CalculateGems(p.Job.RemainingTime);
    }

    void refresh()
    {
        for (int i = 0; seller != null && i < seller.Packages.Length; i++)
        {
            SellerProduct p = seller.Packages[i];
            bool restocking = !p.IsAvailable;
            if (i < icons.Length && icons[i] != null) icons[i].sprite = LoadAllAssets.GetProductIcon(p.ProductId);
            if (i < qtyTexts.Length && qtyTexts[i] != null) qtyTexts[i].text = Util.AppendString("x", p.Qty.ToString());
            if (i < priceTexts.Length && priceTexts[i] != null) priceTexts[i].text = p.Price.ToString();
            if (i < timeTexts.Length && timeTexts[i] != null) timeTexts[i].text = restocking ? Util.GetTimeStringfromMilliseconnds(p.Job.RemainingTime) : string.Empty;
            if (i < buyButtons.Length && buyButtons[i] != null) buyButtons[i].interactable = !restocking && XP.Coins >= p.Price;
            if (i < skipButtons.Length && skipButtons[i] != null) skipButtons[i].SetActive(EnableSkip && restocking);
            if (i < skipCostTexts.Length && skipCostTexts[i] != null) skipCostTexts[i].text = getSkipCost(p).ToString();
        }
    }

    /// <summary>Pays the package's coins and stores its goods; false when restocking or short of coins.</summary>
    public bool Buy(int index)
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        SellerProduct p = package(index);
        bool bought = p != null && p.Buy();
        if (bought)
        {
            Game.GameData.TotalShipenetsPurchased++;
        }
        refresh();
        return bought;
    }

    /// <summary>Ends a package's restock for gems; false when skipping is off or gems are short.</summary>
    public bool Skip(int index)
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        SellerProduct p = package(index);
        if (!EnableSkip || p == null || p.Job == null)
        {
            return false;
        }
        int cost = getSkipCost(p);
        if (XP.Gems < cost)
        {
            return false;
        }
        XP.Gems -= cost;
        p.Job.FinishThisTask();
        refresh();
        return true;
    }
}
