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
    }

    public class BaseEventData : AbstractEventData
    {
        /// <summary>
        /// Unlike Unity, which keeps the event system for the event data's own lookups, this stub
        /// drops the argument.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float index;
        public int depth;
        public override string ToString() => "Name: " + gameObject + " depth: " + depth + " index: " + index;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { }

    /// <summary>
    /// The scene's event system. RaycastAll hit-tests every active Graphic that is a raycast target: its
    /// RectTransform must contain the screen point and every ICanvasRaycastFilter on it and its parents must
    /// accept the point. Results come top-most first (higher canvas sorting order, then later in the hierarchy).
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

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
            // The order uses only the canvas sorting order, then the hierarchy position. Unity
            // also sorts by raycaster, sorting layer and render depth. Its GraphicRaycaster
            // reports a graphic's render depth as depth, where this stub uses the hierarchy
            // nesting count.
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : -ComparePaths(a.path, b.path));
            for (int i = 0; i < hits.Count; i++)
            {
                var g = hits[i].g;
                raycastResults.Add(new RaycastResult
                {
                    gameObject = g.gameObject, index = i, depth = hits[i].path.Count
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
                // This walk checks every ancestor up to the root. Unity stops applying parent
                // groups after a CanvasGroup with ignoreParentGroups, and stops at a canvas that
                // overrides sorting.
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
