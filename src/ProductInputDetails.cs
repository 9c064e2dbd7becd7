using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's pop-up naming a product and the goods it takes; MapEngine closes it whenever the
/// map is touched or an item is edited.
/// </summary>
public class ProductInputDetails : MonoBehaviour
{
    public GameObject panel;
    public Text productName;

    public void showUi(PRODUCT_IDS id)
    {
        if (productName != null)
        {
            productName.text = Inventory.getProductNameLocalised((int)id);
        }
        (panel != null ? panel : gameObject).SetActive(true);
    }

    public void disableUi()
    {
        (panel != null ? panel : gameObject).SetActive(false);
    }
}
