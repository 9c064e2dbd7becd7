/*
 * Fills one row of a sold-products summary: earnings after a localised plus sign, the sold count
 * after an x, and the product icon.
 */
using UnityEngine;
using Assets.SimpleLocalization;
using UnityEngine.UI;

public class ProductSold : MonoBehaviour
{

    public Text earningsFromProduct, soldCount;
    public Image Icon;
    public void setData(int earnings, int _soldCount, Sprite sp)
    {
        earningsFromProduct.text = Util.AppendString(LocalizationManager.getKritidevString("+"), earnings.ToString());
        soldCount.text = Util.AppendString("x", _soldCount.ToString());
        earningsFromProduct.font = Localise.getFont();
        Icon.sprite = sp;
    }
}
