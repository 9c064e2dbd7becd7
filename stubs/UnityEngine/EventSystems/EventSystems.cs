// Part of the stand-in for the Unity engine: the event system (UIBehaviour, EventSystem with a real hit test over the UI's graphics, pointer data, raycast results).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual bool used => m_Used;
        public virtual void Use() { m_Used = true; }
        public virtual void Reset() { m_Used = false; }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public float index;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
        public bool isValid => gameObject != null;
        public void Clear() { this = default; }
        public override string ToString() => "Name: " + gameObject + " depth: " + depth + " index: " + index;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>
    /// The scene's event system. RaycastAll hit-tests every active Graphic that is a raycast target: its
    /// RectTransform must contain the screen point and every ICanvasRaycastFilter on it and its parents must
    /// accept the point. Results come top-most first (higher canvas sorting order, then later in the hierarchy).
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        GameObject m_Selected;

        public static EventSystem current
        {
            get
            {
                if (s_Current != null && s_Current.isActiveAndEnabled) return s_Current;
                foreach (var es in FindObjectsOfType<EventSystem>())
                    if (es.isActiveAndEnabled) return s_Current = es;
                return s_Current != null ? s_Current : null;
            }
            set => s_Current = value;
        }

        public GameObject currentSelectedGameObject => m_Selected != null ? m_Selected : null;
        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { m_Selected = selected; }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { pointerId = pointerId, position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(Graphic g, int order, List<int> path)>();
            foreach (var g in FindObjectsOfType<Graphic>())
            {
                if (!g.raycastTarget || !g.IsActive() || g.rectTransform == null) continue;
                Canvas canvas = g.canvas;
                Camera cam = EventCamera(canvas);
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam)) continue;
                if (!PassesFilters(g, eventData.position, cam)) continue;
                hits.Add((g, canvas != null ? canvas.sortingOrder : 0, HierarchyPath(g.transform)));
            }
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : -ComparePaths(a.path, b.path));
            for (int i = 0; i < hits.Count; i++)
            {
                var g = hits[i].g;
                raycastResults.Add(new RaycastResult
                {
                    gameObject = g.gameObject, index = i, depth = hits[i].path.Count, sortingOrder = hits[i].order,
                    screenPosition = eventData.position, worldPosition = g.transform.position,
                    distance = EventCamera(g.canvas) is Camera c && c != null ? Vector3.Distance(c.transform.position, g.transform.position) : 0f
                });
            }
        }

        static Camera EventCamera(Canvas canvas)
        {
            if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay) return null;
            return canvas.worldCamera != null ? canvas.worldCamera : (canvas.renderMode == RenderMode.WorldSpace ? Camera.main : null);
        }

        static bool PassesFilters(Graphic g, Vector2 screenPoint, Camera cam)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.blocksRaycasts) return false;
                foreach (var filter in t.GetComponents<ICanvasRaycastFilter>())
                {
                    if (filter is Behaviour b && !b.enabled) continue;
                    if (!filter.IsRaycastLocationValid(screenPoint, cam)) return false;
                }
            }
            return true;
        }

        static List<int> HierarchyPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }

        static int ComparePaths(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
