using UnityEngine;

/// <summary>
/// The drawn part of a map item (MapItemView.Layer): it sets the drawing order of the item's sprites,
/// from the item's tile while it stands on the map and above every tile while it is being edited.
/// Flipping mirrors its x scale.
/// </summary>
public class MapItemLayer : MonoBehaviour
{
    /// <summary>Sorting order added while editing: beyond the last tile index of the 90x90 map.</summary>
    public const int EDIT_ORDER = MapInfo.SIZE * MapInfo.SIZE + LayerConstant.maxValueSub;

    private SpriteRenderer[] renderers;
    private int[] baseOrders;

    private void collect()
    {
        if (renderers != null)
        {
            return;
        }
        renderers = GetComponentsInChildren<SpriteRenderer>(true);
        baseOrders = new int[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            baseOrders[i] = renderers[i].sortingOrder;
        }
    }

    /// <summary>offset.y is the item's tile order (Util.getLayerValue).</summary>
    public void SetLayerForNormal(Vector3 offset)
    {
        apply(LayerConstant.LAYER_FACTORY_NORMAL + (int)offset.y);
    }

    public void SetLayerForEdit(Vector3 offset)
    {
        apply(EDIT_ORDER + (int)offset.y);
    }

    private void apply(int order)
    {
        collect();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].sortingOrder = baseOrders[i] + order;
            }
        }
    }
}
