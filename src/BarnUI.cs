using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The barn page: goods stored against the barn's capacity, and a trash button that throws away
/// one unit of the chosen product, offered only when the server's "isTrashEnabled" allows it.
/// </summary>
public class BarnUI : MonoBehaviour
{
    public static bool isTrashEnabled = true;

    public Text barnCount;
    public Text barnCapacity;
    public GameObject trashButton;

    public int SelectedProduct = -1;

    void OnEnable()
    {
        refresh();
    }

    void refresh()
    {
        if (barnCount != null)
        {
            barnCount.text = Inventory.Instance.totalItemsOrganic().ToString();
        }
        if (barnCapacity != null && GameEngine.xpDetails != null)
        {
            barnCapacity.text = GameEngine.xpDetails.BARN_CAPACITY.ToString();
        }
        if (trashButton != null)
        {
            trashButton.SetActive(isTrashEnabled && SelectedProduct != -1);
        }
    }

    public void selectProduct(int id)
    {
        SelectedProduct = id;
        refresh();
    }

    /// <summary>Removes one stored unit of the chosen product; false when trash is off or none is left.</summary>
    public bool trashSelected()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        ProductInfo info = SelectedProduct == -1 ? null : Inventory.GetProduct(SelectedProduct);
        if (!isTrashEnabled || info == null || info.OrganicCount <= 0)
        {
            return false;
        }
        info.OrganicCount -= 1;
        SoundManager.Play(SOUND.RECYCLE);
        refresh();
        return true;
    }
}
