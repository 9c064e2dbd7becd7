using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's stock bar: how full the shelves in use are against their capacity. When the
/// shelves stand empty before the day and the inventory has nothing for them, the market's seller
/// popup (samPopup) points the player to the market.
/// </summary>
public class StoreCapacityBarControl : Singleton<StoreCapacityBarControl>
{
    public Image bar;
    public Text percentText;
    public GameObject samPopup;

    bool shown;

    void Update()
    {
        SupermallEngine engine = Singleton<SupermallEngine>.Instance;
        int held = 0, capacity = 0;
        foreach (Shelf shelf in engine.Info.Shelves)
        {
            if (shelf.Locked || shelf.CurrentItemId < 0) continue;
            held += shelf.CurrentItemsCount;
            capacity += engine.GetShelfCapacity(shelf);
        }
        float fill = capacity > 0 ? Mathf.Clamp01(held / (float)capacity) : 0;
        if (bar != null) bar.fillAmount = fill;
        if (percentText != null) percentText.text = Mathf.RoundToInt(fill * 100) + "%";
        if (samPopup != null && SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF && XP.CurrentDAY > 2
            && held == 0 && Inventory.Instance.totalItemAssignShelf() == 0 && !samPopup.activeSelf && !shown)
        {
            shown = true;
            samPopup.SetActive(true);
        }
    }
}
