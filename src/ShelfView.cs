using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shelf in the store scene: shows its Shelf's product and count, holds the queue of customers
/// picking from it, and gets dirty as goods are taken (the hero cleans it when stocking it).
/// </summary>
public class ShelfView : MonoBehaviour
{
    public int shelfID;
    public Shelf Shelf;
    public Tile tile;
    /// <summary>Where customers and the hero stand to use the shelf; the shelf itself when unset.</summary>
    public Transform standPoint;
    public GameObject ExlamationIcon;
    public Image ProgressBar;
    public Text Count;
    public SpriteRenderer[] products = new SpriteRenderer[0];
    public DirtInfo dirtPrefab;
    /// <summary>Units sold from the shelf before it gets a dirt spot.</summary>
    public int soldPerDirt = 10;
    public List<Customer> Que = new List<Customer>();
    public DirtInfo Dirt;
    int soldSinceClean;

    void Awake()
    {
        if (Shelf == null)
        {
            Shelf = new Shelf();
            Shelf.ShelfID = shelfID;
        }
        Shelf.ShelfView = this;
    }

    public Vector3 StandPosition
    {
        get { return standPoint != null ? standPoint.position : transform.position; }
    }

    /// <summary>Shows the product on as many places as the shelf's fill calls for, and the count.</summary>
    public void SetShelfProduct()
    {
        int capacity = Mathf.Max(1, Singleton<SupermallEngine>.Instance.GetShelfCapacity(Shelf));
        int shown = Mathf.CeilToInt(products.Length * Mathf.Min(1f, Shelf.CurrentItemsCount / (float)capacity));
        Sprite sprite = null;
        if (shown > 0 && Shelf.CurrentItemId >= 0 && LoadAllAssets.Instance != null)
        {
            sprite = LoadAllAssets.GetProductIcon((PRODUCT_IDS)Shelf.CurrentItemId);
        }
        for (int i = 0; i < products.Length; i++)
        {
            if (products[i] == null) continue;
            products[i].sprite = sprite;
            products[i].enabled = i < shown;
        }
        if (Count != null)
        {
            Count.text = Shelf.CurrentItemsCount.ToString();
        }
    }

    /// <summary>Counts units sold; every soldPerDirt units leave a dirt spot if none lies there yet.</summary>
    public void AddSold(int count)
    {
        soldSinceClean += count;
        if (soldSinceClean >= soldPerDirt && Dirt == null && dirtPrefab != null)
        {
            Dirt = Instantiate(dirtPrefab);
            Dirt.transform.position = transform.position;
            Dirt.shelfview = this;
            Dirt.collected = false;
            Dirt.gameObject.SetActive(true);
            Dirt.SetLayer();
        }
    }

    public void Clean()
    {
        soldSinceClean = 0;
        if (Dirt != null)
        {
            Dirt.collected = true;
            Destroy(Dirt.gameObject);
            Dirt = null;
        }
    }

    /// <summary>
    /// A tap on the shelf: while shelves are being assigned it opens the product choice, during
    /// play it sends the hero to stock it.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        if (Shelf.Locked || UIManager.isUIActive)
        {
            return;
        }
        if (SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF)
        {
            ShelfViewUI.Instance.Open(this);
        }
        else if (SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY && !SupermallEngine.Pause)
        {
            Singleton<HeroController>.Instance.FillShelf(this);
        }
    }
}
