using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of a factory's production queue: the product's icon and its time, counting down
/// while the run is going and the full production time while it waits.
/// </summary>
public class FactoryProductQueueViewUI : MonoBehaviour
{
    public Image icon;
    public Text timeText;

    ProductionItem item;
    ProductInfo info;

    public ProductionItem Item { get { return item; } }

    public void SetData(ProductionItem _item, ProductInfo _info)
    {
        item = _item;
        info = _info;
        if (icon != null) icon.sprite = LoadAllAssets.GetProductIcon(item.ItemID);
        refresh();
    }

    void Update()
    {
        if (item != null)
        {
            refresh();
        }
    }

    void refresh()
    {
        if (timeText == null)
        {
            return;
        }
        long time = item.Job != null ? item.Job.RemainingTime : (info != null ? info.Time : 0);
        timeText.text = Util.GetTimeStringfromMilliseconnds(time);
    }
}
