/*
 * Shows one factory's production page. SetData clears and rebuilds three things from the chosen
 * map item: the product list, the production queue and the collection shelves. It also passes the
 * first queued job to the current-production widget. The static Instance lets shelves and queue
 * items reach the screen; FactoryShelfUI calls CollectItem when a filled shelf is tapped, which
 * moves the product into the inventory and updates the map item's collect list and icons.
 * SetProductOnTop puts a finished product on the first empty shelf and SetProductQty refreshes
 * product views in place, so both need SetData to have run for the current factory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FactoryProductionViewScreen : MonoBehaviour {

	public Transform FactoryProductParent;
	/// <summary>
	/// Prefab cloned once per factory item in SetData; QueueItem below is cloned once per queued
	/// job.
	/// </summary>
	public FactoryProductViewUI FactoryProduct;
	public FactoryProductQueueViewUI QueueItem;

	public Transform QueueItemParent;
	public Sprite[] ShelfSprite;
	/// <summary>
	/// Each shelf has an Image on child 0 showing the product and a FactoryShelfUI holding its id;
	/// SetData fills shelf i from ProductToCollect[i].
	/// </summary>
	public Transform[] Shelves;


	/// <summary>
	/// Marks an empty shelf. SetProductOnTop recognises free shelves by the sprite name
	/// "Transparent", so this asset must keep that name.
	/// </summary>
	public Sprite Transparent;
	public Text FactoryName;
    /// <summary>
    /// The queue view built for the job at index 0, the one being worked on.
    /// </summary>
    public FactoryProductQueueViewUI CurrentWorkingQueueItem;

    /// <summary>
    /// Stored by SetData and read by CollectItem, SetProductQty and Item.
    /// </summary>
    MapItemView mapItemView;

    /// <summary>
    /// Set in Awake; FactoryShelfUI and SetData's queue loop reach the screen through it.
    /// </summary>
    public static FactoryProductionViewScreen Instance;

    /// <summary>The map item whose production the screen shows.</summary>
    public MapItem Item { get { return mapItemView != null ? mapItemView.Item : null; } }

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Rebuilds the whole screen for one factory. Shelves are blanked first (picture and product) so
    /// that a factory with fewer goods to collect does not keep goods from the previous one.
    /// </summary>
    public void SetData(MapItemView _mapItemView)
    {
        for (int i = 0; i < Shelves.Length; i++)
        {
            Shelves[i].GetChild(0).GetComponent<Image>().sprite = Transparent;
            Shelves[i].GetComponent<FactoryShelfUI>().Id = PRODUCT_IDS.NONE;
        }

        // Reset comes first so that with an empty queue the widget stays cleared, since the later
        // SetData on it runs only for index 0.
        FactoryCurrentProductionItemUI.Insatance.ResetValue();

        FactoryCurrentProductionItemUI.Insatance.factoryType = _mapItemView.FactoryType;

        mapItemView = _mapItemView;
        // Used here only for the number of product views to build.
        FactoryDetails _factoryDetails = Factory.GetFactory(mapItemView.FactoryType);
        FactoryName.text = Util.UppercaseFirst(mapItemView.FactoryType.ToString());

        // Deleting previous children.
        for (int i = 0; i < FactoryProductParent.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the indices stay
            // stable while this loop runs.
            Destroy(FactoryProductParent.GetChild(i).gameObject);
        }

        // View i shows ProductionItems[i], so the list order follows the factory's item order;
        // SetProductQty relies on the same pairing.
        for (int i = 0; i < _factoryDetails.FactoryItems.Length; i++)
        {
            FactoryProductViewUI _factoryProduct = Instantiate(FactoryProduct);
            _factoryProduct.transform.SetParent(FactoryProductParent);
            // SetParent keeps world scale by default, so the local scale is reset to match the
            // prefab size under the canvas.
            _factoryProduct.transform.localScale = Vector3.one;
            _factoryProduct.SetData(mapItemView.Item.ProductionItems[i]);

        }


        for (int i = 0; i < QueueItemParent.childCount; i++)
        {
            Destroy(QueueItemParent.GetChild(i).gameObject);
        }

        for (int i = 0; i < mapItemView.Item.QueueForProduction.Count; i++)
        {
            var item = Instantiate(Instance.QueueItem);
            // The first queued job is the one in progress: its icon, production unit and job go to
            // the current-production widget, with 10 passed as the third argument.
            if (i == 0)
            {
                CurrentWorkingQueueItem = item;
                var _productInfo = Inventory.GetProduct(mapItemView.Item.QueueForProduction[i].ItemID);
                FactoryCurrentProductionItemUI.Insatance.SetData(LoadAllAssets.GetProductIcon(_productInfo.Name),_productInfo.ProductionUnit, 10, mapItemView.Item.QueueForProduction[i].Job);
            }
            item.transform.parent = Instance.QueueItemParent;
            item.transform.localScale = Vector3.one;
            item.SetData(mapItemView.Item.QueueForProduction[i], mapItemView.Item.QueueForProduction[i].ProductInfo);
        }

        // Shelves fill from index 0 in list order; the rest keep the blank set at the top.
        for (int i = 0; i < mapItemView.Item.ProductToCollect.Count; i++)
        {
			Shelves[i].GetChild(0).GetComponent<Image>().sprite = LoadAllAssets.GetProductIcon(mapItemView.Item.ProductToCollect[i]);

			Shelves[i].GetComponent<FactoryShelfUI>().Id = mapItemView.Item.ProductToCollect[i];

        }

    }

    public void Close()
    {
        // Stops the factory's looping sound before the page is hidden.
        SoundManager.Stop(SOUND.BAKERY_FACTORY);
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.ITEM_PRODUCTION);
    }

    /// <summary>
    /// Sets the product on top.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void SetProductOnTop(PRODUCT_IDS id)
    {
        // Only the first blank shelf gets the product; if every shelf is filled, nothing changes.
        for (int i = 0; i < Shelves.Length; i++)
        {
			Sprite _currentSprite = Shelves[i].GetChild(0).GetComponent<Image>().sprite;
            if (_currentSprite.name == "Transparent")
            {
				Shelves[i].GetChild(0).GetComponent<Image>().sprite = LoadAllAssets.GetProductIcon(id);
				Debug.Log(Shelves[i].name);
				Shelves[i].GetComponent<FactoryShelfUI>().Id = id;
                break;
            }
        }
    }

    /// <summary>
    /// Sets the cuurent quantity of product on slider.
    /// </summary>
    public void SetProductQty()
    {
        // Child i was created for ProductionItems[i] in SetData, so the same index pairs them
        // again.
        for (int i = 0; i < FactoryProductParent.childCount; i++)
        {
            FactoryProductViewUI _factoryProduct = FactoryProductParent.GetChild(i).GetComponent<FactoryProductViewUI>();
            _factoryProduct.SetData(mapItemView.Item.ProductionItems[i]);
        }
    }

    /// <summary>
    /// Collecting item onlcick
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void CollectItem(PRODUCT_IDS id)
    {
        // One unit goes to the inventory per tap.
        Inventory.AddProductUnitQty(id);
        Debug.Log("Collected");
        // List.Remove drops only the first match. For example, [Milk, Milk, Egg] minus Milk gives
        // [Milk, Egg], and the Milk icon on the map stays because Milk is still listed. Collecting
        // Egg then leaves [Milk], and the Egg icon is destroyed.
        mapItemView.Item.ProductToCollect.Remove(id);
        if (mapItemView.Item.ProductToCollect.Count > 0)
        {
            if (!mapItemView.Item.ProductToCollect.Contains(id))
            {
                mapItemView.CollectionProduct.Remove(id);
                Transform _child = mapItemView.parentForShowIcon.Find(id.ToString());
                Destroy(_child.gameObject);
            }
        }
        else
        {
            // The last product was collected, so the factory goes back to idle.
            mapItemView.Item.State = MapItem.STATE_IDLE;
        }
        SoundManager.Play(SOUND.BTN_CLICK);
    }
}
