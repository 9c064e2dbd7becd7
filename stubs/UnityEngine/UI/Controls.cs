// Part of the stand-in for the Unity engine: UI controls and layout (Selectable, Button, ScrollRect, LayoutGroup, GridLayoutGroup); they keep their data.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        /// <summary>
        /// Unity's setter also refreshes the selectable's visual state; this one only stores the
        /// flag.
        /// </summary>
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    /// <summary>
    /// Scroll view. The normalized positions are computed from the content's rect against the viewport's rect
    /// (0 = left/bottom edge shown, 1 = right/top edge shown); setting one moves the content.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;

        RectTransform ViewRect => viewport != null ? viewport : transform as RectTransform;
        public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }

        /// <summary>The content's rect in the viewport's local space.</summary>
        bool ContentBounds(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            RectTransform view = ViewRect;
            if (content == null || view == null) return false;
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (var c in corners) { Vector2 p = view.InverseTransformPoint(c); min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
            return true;
        }

        float GetNormalizedPosition(int axis)
        {
            if (!ContentBounds(out Vector2 cMin, out Vector2 cMax)) return 0f;
            Rect view = ViewRect.rect;
            float viewMin = axis == 0 ? view.xMin : view.yMin, viewSize = axis == 0 ? view.width : view.height;
            float contentSize = cMax[axis] - cMin[axis];
            if (contentSize <= viewSize) return viewMin > cMin[axis] ? 1f : 0f;
            return (viewMin - cMin[axis]) / (contentSize - viewSize);
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (!ContentBounds(out Vector2 cMin, out Vector2 cMax)) return;
            Rect view = ViewRect.rect;
            float viewMin = axis == 0 ? view.xMin : view.yMin, viewSize = axis == 0 ? view.width : view.height;
            float offset = viewMin - value * ((cMax[axis] - cMin[axis]) - viewSize) - cMin[axis];
            if (Mathf.Abs(offset) < 1e-5f) return;
            Vector3 d = axis == 0 ? new Vector3(offset, 0, 0) : new Vector3(0, offset, 0);
            content.position += ViewRect.TransformVector(d);
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    /// <summary>
    /// Unity's GridLayoutGroup arranges its children in cells; here cellSize is only stored and no
    /// child is moved.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }
}
