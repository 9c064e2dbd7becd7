// Replacement for the isometric library IsoTools, written from the game's callers (CameraController,
// MapEngine): a 2:1 isometric projection between iso cells and world (screen-plane) points, and
// depth sorting of the isometric objects. Tile sizes default to the game's own grid (FactoryGridMap).
using System.Collections.Generic;
using UnityEngine;

namespace IsoTools
{
    public class IsoWorld : MonoBehaviour
    {
        /// <summary>Width of one tile's diamond in world units.</summary>
        public float tileSize = 1.58f;
        /// <summary>Diamond height over width: 0.5 is the 2:1 projection.</summary>
        public float tileRatio = 0.5f;
        /// <summary>World units one iso z step rises on screen.</summary>
        public float tileHeight = 0.79f;
        /// <summary>Transform z of the front-most object, and the z step between sorted objects.</summary>
        public float startDepth = 1f;
        public float stepDepth = 0.01f;

        internal static readonly List<IsoObject> objects = new List<IsoObject>();
        private static IsoWorld instance;

        public static IsoWorld Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<IsoWorld>();
                }
                if (instance == null)
                {
                    instance = new GameObject("IsoWorld").AddComponent<IsoWorld>();
                }
                return instance;
            }
        }

        /// <summary>Iso point (x, y on the ground, z up) to world point: x runs up-right, y up-left.</summary>
        public Vector2 IsoToScreen(Vector3 iso)
        {
            float halfW = tileSize * 0.5f;
            float halfH = tileSize * tileRatio * 0.5f;
            return new Vector2((iso.x - iso.y) * halfW, (iso.x + iso.y) * halfH + iso.z * tileHeight);
        }

        /// <summary>World point to the iso point on the ground (z = 0) drawn there.</summary>
        public Vector3 ScreenToIso(Vector2 pos)
        {
            float xMinusY = pos.x / (tileSize * 0.5f);
            float xPlusY = pos.y / (tileSize * tileRatio * 0.5f);
            return new Vector3((xPlusY + xMinusY) * 0.5f, (xPlusY - xMinusY) * 0.5f, 0f);
        }

        /// <summary>Orders the enabled iso objects back to front (an object wholly further along x or y
        /// is behind) and gives each a transform z, the back-most the largest.</summary>
        public void SortIsoObjects()
        {
            objects.RemoveAll(o => o == null);
            List<IsoObject> list = new List<IsoObject>(objects);
            list.Sort((a, b) => (b.position.x + b.position.y).CompareTo(a.position.x + a.position.y));
            int n = list.Count;
            int[] state = new int[n];
            List<IsoObject> order = new List<IsoObject>(n);
            for (int i = 0; i < n; i++)
            {
                Visit(i, list, state, order);
            }
            for (int k = 0; k < n; k++)
            {
                Transform t = order[k].transform;
                Vector3 p = t.position;
                t.position = new Vector3(p.x, p.y, startDepth + (n - 1 - k) * stepDepth);
            }
        }

        private static void Visit(int i, List<IsoObject> list, int[] state, List<IsoObject> order)
        {
            if (state[i] != 0)
            {
                return;
            }
            state[i] = 1;
            for (int j = 0; j < list.Count; j++)
            {
                if (state[j] == 0 && IsBehind(list[j], list[i]))
                {
                    Visit(j, list, state, order);
                }
            }
            state[i] = 2;
            order.Add(list[i]);
        }

        private static bool IsBehind(IsoObject a, IsoObject b)
        {
            return a.position.x >= b.position.x + b.size.x || a.position.y >= b.position.y + b.size.y;
        }
    }

    /// <summary>An object placed on the iso grid: position is its near corner in cells, size its
    /// footprint. Setting position moves the transform to the projected point, keeping its z.</summary>
    public class IsoObject : MonoBehaviour
    {
        private Vector3 isoPosition;
        public Vector3 size = Vector3.one;

        public Vector3 position
        {
            get { return isoPosition; }
            set
            {
                isoPosition = value;
                Vector2 p = IsoWorld.Instance.IsoToScreen(value);
                transform.position = new Vector3(p.x, p.y, transform.position.z);
            }
        }

        protected virtual void OnEnable()
        {
            if (!IsoWorld.objects.Contains(this))
            {
                IsoWorld.objects.Add(this);
            }
        }

        protected virtual void OnDisable()
        {
            IsoWorld.objects.Remove(this);
        }
    }
}
