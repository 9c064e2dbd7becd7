using UnityEngine;
using Analytics;

/// <summary>The deal seller standing on the map: a tap opens his shop with Sam's packages.</summary>
public class DealSeller : MonoBehaviour
{
    public static DealSeller Instance;

    void Awake()
    {
        Instance = this;
    }


    public void customOnMouseUpAsButton()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.ShowPage(UI_PAGES_ID.SELLER_SHOP);
        Singleton<SellerShopUI>.Instance.SetData(Market.getSamSeller(), null);
    }
}
