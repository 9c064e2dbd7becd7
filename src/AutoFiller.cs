using UnityEngine;

/// <summary>
/// Stocks a shelf from the trolley: starts a ParabolicFill that flies count units of the product
/// onto the shelf, each arrival moving one unit from the inventory to the shelf.
/// </summary>
public class AutoFiller : Singleton<AutoFiller>
{
    public ParabolicFill fillPrefab;
    /// <summary>Where the units fly from (the trolley); the hero when unset.</summary>
    public Transform startPoint;
    Transform from;

    public ParabolicFill Fill(Sprite sprite, int count, ShelfView shelfView)
    {
        if (from == null)
        {
            from = new GameObject("FillFrom").transform;
            from.SetParent(transform);
        }
        Vector3 start = startPoint != null ? startPoint.position : Singleton<HeroController>.Instance.transform.position;
        if (Mathf.Abs(start.x - shelfView.transform.position.x) < 0.01f)
        {
            // ParabolicFill's arc divides by the horizontal distance.
            start.x -= 1f;
        }
        from.position = start;
        ParabolicFill fill = fillPrefab != null ? Instantiate(fillPrefab) : MakeFill();
        fill.gameObject.SetActive(true);
        fill.Fill(from, sprite, count, shelfView);
        return fill;
    }

    ParabolicFill MakeFill()
    {
        ParabolicFill fill = new GameObject("ParabolicFill").AddComponent<ParabolicFill>();
        GameObject unit = new GameObject("Unit");
        unit.AddComponent<SpriteRenderer>();
        unit.transform.SetParent(fill.transform);
        fill.product = unit.transform;
        return fill;
    }
}
