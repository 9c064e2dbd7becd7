using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stored product in the storage screen's list: its icon and stock; a click picks it for the
/// sale slot being edited.
/// </summary>
public class ShopProductUi : MonoBehaviour
{
    public Image icon;
    public Text countText;

    ProductDetails details;

    public void setData(ProductDetails _details)
    {
        details = _details;
        if (icon != null) icon.sprite = LoadAllAssets.GetProductIconO(details.pInfo.OrganincProductIconName);
        if (countText != null) countText.text = details.OriginalQty.ToString();
    }

    public void OnClick()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (details != null)
        {
            Singleton<StroageUI>.Instance.selectProdcut(details);
        }
    }
}
