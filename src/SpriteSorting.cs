/*
 * Recomputes draw order every frame from the object's vertical position. Update derives
 * SortingOrder from y and, if Root is set, pushes orders onto Root's children according to Type.
 * TreeSet uses renderers collected once in Start, and SHELF numbers child and grandchild renderers
 * or canvases in sequence. DIRT and the default types are offset from the base, while CUSTOMER and
 * BUCKET set this object's own renderer. With no Root, only the SortingOrder field changes.
 */
using UnityEngine;

public class SpriteSorting : MonoBehaviour
{
    public int SortingOrder;
    public ObjectType Type;
    public Transform Root;
    public enum ObjectType
    {
        NONE, SHELF, CUSTOMER, HERO_BACK, HERO_FRONT, BUCKET,DIRT,TreeSet
    }
    SpriteRenderer[] renderers ;
    float tileRatio = 1.5f, tileAngle = 45, tileSize = 5, tileHeight = 5;
    private bool prevState = true;
    private bool isFirstTime = true;

    void Start()
    {
        if(Type == ObjectType.TreeSet)
        {
            renderers = Root.GetComponentsInChildren<SpriteRenderer>();
        }
    }
    void Update()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
           // The map scene uses the rounded y directly, so higher objects get higher orders.
           SortingOrder= Mathf.RoundToInt(transform.position.y);
        }else
        {
            // Other scenes scale by -1000, so a smaller y draws in front: y 1.1 gives -1100, which
            // is above the -2300 that y 2.3 gives.
            SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);
        }


        if(Root != null)
        {
            int ordering = SortingOrder;
            if (Type == ObjectType.TreeSet && renderers!=null) {
                for (int i = 0; i < renderers.Length; i++)
                {
                    // Each tree renderer adds its own truncated y and a running step, so renderers
                    // sharing a base still get distinct orders; all of them are moved to the
                    // default layer.
                    renderers[i].sortingOrder = ordering + (int)renderers[i].gameObject.transform.position.y;
                    renderers[i].sortingLayerName = SupermallConstants.defaultLayer;
                    ordering++;
                }
            }else
            {


                for (int i = 0; i < Root.childCount; i++)
                {

                    switch (Type)
                    {
                        // Reached only when Start collected no renderers array, and in that case
                        // nothing is set.
                        case ObjectType.TreeSet:
                            break;
                        case ObjectType.SHELF:
                            SpriteRenderer spriteRenderer = Root.GetChild(i).GetComponent<SpriteRenderer>();
                            if (spriteRenderer != null)
                            {
                                // Orders count up from SortingOrder + 1 across all children in
                                // child order.
                                ordering++;
                                spriteRenderer.sortingOrder = ordering;
                            }
                            else
                            {
                                Transform trm = Root.GetChild(i).transform;
                                for(int j=0;j< trm.childCount;j++)
                                {
                                    // The step advances for every grandchild, even one with
                                    // neither a SpriteRenderer nor a Canvas.
                                    ordering++;
                                    spriteRenderer = trm.GetChild(j).GetComponent<SpriteRenderer>();
                                    if (spriteRenderer != null)
                                    {
                                        spriteRenderer.sortingOrder = ordering;
                                    }else
                                    {
                                        Canvas spriteRendererCanvas = trm.GetChild(j).GetComponent<Canvas>();
                                        if(spriteRendererCanvas != null)
                                        {
                                            spriteRendererCanvas.sortingOrder = ordering;
                                        }
                                    }
                                }
                            }
                            break;
                        case ObjectType.CUSTOMER:
                            // Sets this object's own renderer, which is repeated once for each
                            // child of Root.
                            GetComponent<Renderer>().sortingOrder = SortingOrder;
                            break;
                        case ObjectType.BUCKET:
                            GetComponent<Renderer>().sortingOrder = SortingOrder;
                            break;
                        case ObjectType.DIRT:
                            spriteRenderer = Root.GetChild(i).GetComponent<SpriteRenderer>();
                            // All dirt children share one order, 13 above the base.
                            spriteRenderer.sortingOrder = SortingOrder + 13;
                            break;
                        default:
                            spriteRenderer = Root.GetChild(i).GetComponent<SpriteRenderer>();
                            if (spriteRenderer != null)
                            {
                                // Child i gets base + i, so a base of -2300 gives -2300, -2299 and
                                // so on.
                                spriteRenderer.sortingOrder = SortingOrder + i;
                            }else 
                            {
                                Canvas spriteRendererCanvas = Root.GetChild(i).GetComponent<Canvas>();
                                if(spriteRendererCanvas != null)
                                {
                                    spriteRendererCanvas.sortingOrder = SortingOrder + i;
                                }
                            }
                            break;
                    }
                }
                // A Root without children falls back to this object's own renderer.
                if (Root.childCount == 0)
                {
                    GetComponent<Renderer>().sortingOrder = SortingOrder;
                }
            }
        }
    }
}
