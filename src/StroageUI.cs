/*
 * Runs a page for listing one product in a sale slot. setData fills a product grid from the
 * inventory, copies the slot into listedSlot and picks a starting product. The quantity, price and
 * direct buttons edit selectedProdcut and the live slot saleSot, then call updateUi, which calls
 * updateButtons. PutOnSale moves stock locally and sends an update request. PurchaseResponce
 * either goes to the shop page or undoes those stock moves. Closing with the button restores the
 * slot from listedSlot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using SimpleLocalization = Assets.SimpleLocalization;

public class StroageUI : Singleton<StroageUI>
{
	public LoadingRotator loadingRotater;
	public ScrollRect scrollrect;

	SaleSlot saleSot;
	// The slot as it was when the page opened, given back when the page is closed without saving.
	SaleSlot listedSlot;
	public Text currentbarnCount;

	public Text barnCapacity;

	public GameObject ShopProdcutPrefeb;
	public GameObject ShopProdcutNotAvaiable;

	public Text sellingCount;

	public Text sellingPrice;

	public Transform conteintParent;
	public Sprite defaultSprite;
	ProductDetails selectedProdcut;

	public GridLayoutGroup layout;

	public Button putOnSale;
	public Button minusQtyBtn;
	public Button plusQtyBtn;
	public Button minusPriceBtn;
	public Button plusPriceBtn;
	public Button leftDirectSettingBtn;
	public Button rightDirectSettingBtn;
	public static int maxPercentForProfit = 250;
	public Image selectedIcon;
	public Text putOnSaleText;

	public ProductDetails SelectedProdcut { get { return selectedProdcut; } }

	public void selectProdcut (ProductDetails pinfo)
	{

		// A different product already in the slot falls through and is replaced. The same product
		// returns without change. An empty slot (-1) goes on.
		if (saleSot.ItemToBeSold != pinfo.Id && saleSot.ItemToBeSold != -1) {
		} else if (saleSot.ItemToBeSold == pinfo.Id && saleSot.ItemToBeSold != -1) {
			return;

		}

		saleSot.ItemToBeSold = pinfo.Id;
		updateUi (true);
	}

	void updateUi (bool fromSelect = false)
	{  
		if (saleSot.ItemToBeSold == -1) {
			sellingCount.text = Util.AppendString ("0");
			sellingPrice.text = Util.AppendString ("0");
			sellingPrice.font = SimpleLocalization.Localise.getFont ();
			selectedProdcut = null;
			selectedIcon.sprite = defaultSprite;
		} else {
			int itemCount = 0;
			ProductInfo info = null;
			int itemPrice = 0;
			int prevValue = 0;

			// A new selection starts at half the stock, at least 1. For example, stock 7 gives 3,
			// and the price 3 * SellingCost is truncated and written into the slot.
			if (fromSelect) {
				info = Inventory.GetProduct (saleSot.ItemToBeSold);
				itemCount = info.OrganicCount / 2;
				if (itemCount < 1) 
				{
					itemCount = 1;
				}
				prevValue = 0;
				itemPrice = (int)(itemCount * info.SellingCost);
				saleSot.price = itemPrice;
			} else {
				info = Inventory.GetProduct (saleSot.ItemToBeSold);
				if (selectedProdcut.SellingQty > 0) {  
					itemPrice = saleSot.Price;
					itemCount = selectedProdcut.SellingQty;
					prevValue = selectedProdcut.PrevSellingQty;

				} else {
					itemPrice = 0;
					saleSot.Qty = 0;
					itemCount = 0;
					prevValue = 0;
					if (itemCount < 1) {
						itemCount = 1;
					}
				}
			}

			selectedIcon.sprite = LoadAllAssets.GetProductIconO (info.OrganincProductIconName);
			sellingCount.text = Util.AppendString (itemCount.ToString (), "x");
			sellingPrice.text = itemPrice.ToString ();
			sellingPrice.font = SimpleLocalization.Localise.getFont ();

			// Rebuilt on each call from the current ProductInfo, so OriginalQty follows stock
			// changes.
			selectedProdcut = new ProductDetails (info, itemCount, prevValue);
		}

		if (fromSelect) {
			if (selectedProdcut != null) {  
				putOnSale.interactable = true;
				leftDirectSettingBtn.interactable = true;
				leftDirectSettingBtn.interactable = false;
			} else {
				putOnSale.interactable = false;
				leftDirectSettingBtn.interactable = false;
				rightDirectSettingBtn.interactable = false;
			}
		}

		if (selectedProdcut != null)
		{  		
			updateButtons ();
			// The shown count includes the pending change. Listing 5 where 3 were listed before
			// shows total - 2.
			currentbarnCount.text = (Inventory.Instance.totalItemsOrganic () + selectedProdcut.getItemsToUpdate()).ToString ();
			currentbarnCount.font = SimpleLocalization.Localise.getFont ();
		}
	}

	/// <summary>
	/// Keeps the first product with the highest OrganicCount. It returns null for an empty list or
	/// when every count is 0.
	/// </summary>
	public ProductInfo getMaxItemsProdcut (List<ProductInfo> list)
	{
		int items = 0;
		ProductInfo prod = null;
		for (int i = 0; i < list.Count; i++) {
			if (list [i].OrganicCount > items) {
				prod = list [i];    
				items = list [i].OrganicCount;
			}
		}
		return prod;
	}

	public void setData (SaleSlot slot)
	{   
		loadingRotater.gameObject.SetActive (false);
		// Scrolling is turned off while the grid is rebuilt and turned back on at the end.
		scrollrect.enabled = false;
		saleSot = slot;
		// The JSON round trip gives a separate copy, so later edits to saleSot leave listedSlot as
		// it was at opening.
		listedSlot = SaleSlot.fromJson (slot.getJson ());

		currentbarnCount.text = Inventory.Instance.totalItemsOrganic ().ToString ();
		barnCapacity.text = GameEngine.xpDetails.BARN_CAPACITY.ToString ();

		currentbarnCount.font = SimpleLocalization.Localise.getFont ();
		barnCapacity.font = SimpleLocalization.Localise.getFont ();

		putOnSaleText.text = SupermallConstants.Put_on_sale;
		putOnSaleText.font = SimpleLocalization.Localise.getFont ();

		//destory child
		for (int i = 0; i < conteintParent.childCount; i++) {
			// Destroy takes effect at the end of the frame, so childCount does not shrink inside
			// the loop.
			Destroy (conteintParent.GetChild (i).gameObject);
		}

		List<ProductInfo> products = Inventory.GetAllAvailableOrganinProduct ();
		products.Reverse ();

		if (products.Count == 0) {  
			Vector2 currentSize = layout.cellSize;
			// A single wide cell holds the not-available message, while products use 135-wide
			// cells.
			currentSize.x = 300;

			layout.cellSize = currentSize;

			GameObject go = Instantiate (ShopProdcutNotAvaiable);
			go.transform.GetChild (0).GetComponent<Text> ().text = SupermallConstants.No_items_available_to_sell;
			go.transform.parent = conteintParent;
			go.transform.localScale = Vector3.one;
		} else {
			Vector2 currentSize = layout.cellSize;
			currentSize.x = 135;

			layout.cellSize = currentSize;

			for (int i = 0; i < products.Count; i++) {
				GameObject go = Instantiate (ShopProdcutPrefeb);
				ShopProductUi ui = go.GetComponent<ShopProductUi> ();

				// Grid tiles get details with zero quantities, separate from selectedProdcut.
				ui.setData (new ProductDetails (products [i], 0, 0));

				go.transform.parent = conteintParent;
				go.transform.localScale = Vector3.one;

			} 
		}

			// For an empty slot, the product with the most stock is preselected. selectProdcut
			// then writes its id and runs updateUi(true) to set a default quantity and price.
			if (saleSot.ItemToBeSold == -1) {
				sellingCount.text = Util.AppendString ("0");
				sellingPrice.text = Util.AppendString ("0");
				sellingPrice.font = SimpleLocalization.Localise.getFont ();
				ProductInfo maxProduct = getMaxItemsProdcut (products);
				selectedProdcut = maxProduct != null ? new ProductDetails (maxProduct, saleSot.Qty, saleSot.Qty) : null;
				selectedIcon.sprite = defaultSprite;

				if (selectedProdcut != null) {
					selectProdcut (selectedProdcut);
				}

			} else {
				ProductInfo info = Inventory.GetProduct (saleSot.ItemToBeSold);
				selectedIcon.sprite = LoadAllAssets.GetProductIconO (info.OrganincProductIconName);

				sellingPrice.text = saleSot.Price.ToString ();

				sellingCount.font = SimpleLocalization.Localise.getFont ();
				sellingPrice.font = SimpleLocalization.Localise.getFont ();

				// Starting with current and previous quantities both equal to the slot's Qty gives
				// getItemsToUpdate 0, so stock is not yet moved.
				selectedProdcut = new ProductDetails (info, saleSot.Qty, saleSot.Qty);
			}

		if (selectedProdcut != null) {

			putOnSale.interactable = true;
			minusQtyBtn.interactable = true;
			plusQtyBtn.interactable = true;
			minusPriceBtn.interactable = true;
			plusPriceBtn.interactable = true;
			leftDirectSettingBtn.interactable = true;
			rightDirectSettingBtn.interactable = true;
				
		} else {

			putOnSale.interactable = false;
			minusQtyBtn.interactable = false;
			plusQtyBtn.interactable = false;
			minusPriceBtn.interactable = false;
			plusPriceBtn.interactable = false;
			leftDirectSettingBtn.interactable = false;
			rightDirectSettingBtn.interactable = false;
		}

		if (selectedProdcut != null) {
			updateButtons ();
		}

		scrollrect.enabled = true;

	}

	public void PutOnSale ()
	{
		if (selectedProdcut != null) {
			ProductInfo info = Inventory.GetProduct (selectedProdcut.Id);
			
			// Stock is changed locally before the server call; a failed response in
			// PurchaseResponce reverses that change.
			saleSot.Qty = selectedProdcut.SellingQty;

			// Adds prev - selling to stock. With 3 listed before and 5 now, stock drops by 2.
			info.OrganicCount += selectedProdcut.getItemsToUpdate ();
			// The goods of another product's listing that this one replaces go back to stock.
			if (listedSlot.ItemToBeSold != -1 && listedSlot.ItemToBeSold != selectedProdcut.Id) {
				Inventory.GetProduct (listedSlot.ItemToBeSold).OrganicCount += listedSlot.Qty;
			}

            Singleton<CustomAnalytics>.Instance.SaleCreated();

            // The default -1 marks that no sale has been created on this device yet.
            int firstTimeSaleCreated = PlayerPrefs.GetInt("SaleCreated", -1);
            if (firstTimeSaleCreated == -1)
            {
                //First Sale created
                Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(9, "First Sale Created (Global Today Press)");
                PlayerPrefs.SetInt("SaleCreated", 1);
                PlayerPrefs.Save();
            }
        } 

		// close(false) sends the update request instead of leaving the page.
		close (false);
	}

	public void plusQty ()
	{
		// Quantity grows only while stock remains. Otherwise the plus button is turned off.
		if (selectedProdcut.getRmeainingCount () > 0) {
			selectedProdcut.SellingQty++;
		} else {
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = true;
		}
		updateUi ();	
	}

	public void minusQty ()
	{
		// Quantity cannot go below 1.
		selectedProdcut.SellingQty--;
		if (selectedProdcut.SellingQty <= 0) {
			selectedProdcut.SellingQty = 1;
		}


		 
		if (selectedProdcut.SellingQty < 1 && selectedProdcut.getRmeainingCount () <= 0) {
			//nothing left	
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = false;
		} else if (selectedProdcut.SellingQty < 1){
		
			plusQtyBtn.interactable = true;
			minusQtyBtn.interactable = false;
		}

		updateUi ();		
	}

	void updateButtons ()
	{ 
		if (selectedProdcut.getRmeainingCount () <= 0 && selectedProdcut.SellingQty <= 1) {
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = false;
		} else if (selectedProdcut.SellingQty <= 1) {
			plusQtyBtn.interactable = true;
			minusQtyBtn.interactable = false;
		} else if (selectedProdcut.getRmeainingCount () <= 0) {
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = true;
		} else if (selectedProdcut.SellingQty >= selectedProdcut.OriginalQty + selectedProdcut.PrevSellingQty) {  
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = true;
		} else {  
			plusQtyBtn.interactable = true;
			minusQtyBtn.interactable = true;
		}

		// Price cap is the truncated quantity * SellingCost, scaled by maxPercentForProfit.
		// Quantity 3 at cost 2.5 gives 7, and 7 * 250 / 100 = 17 with integer division. A higher
		// slot price is pulled down to it.
		int max = (int)(selectedProdcut.SellingQty * selectedProdcut.pInfo.SellingCost) * maxPercentForProfit / 100;

		if (saleSot.Price > max) {
			saleSot.Price = max;
		} 

		if (saleSot.Price == 1 && saleSot.Price == max) {
			sellingPrice.text = "1";
			plusPriceBtn.interactable = false;
			minusPriceBtn.interactable = false;
		}



		// A price of 1 turns off only the minus button. Reaching the cap turns off plus and shows
		// the cap.
		if (saleSot.Price == 1) {
			sellingPrice.text = Util.AppendString ("1");
			sellingPrice.font = SimpleLocalization.Localise.getFont ();
			plusPriceBtn.interactable = true;
			minusPriceBtn.interactable = false;
		} else if (saleSot.Price < max) {
			plusPriceBtn.interactable = true;
			minusPriceBtn.interactable = true;
		} else if (saleSot.Price >= max) {
			sellingPrice.text = max.ToString ();
			sellingPrice.font = SimpleLocalization.Localise.getFont ();
			plusPriceBtn.interactable = false;
			minusPriceBtn.interactable = true;
		}



		// Direct buttons jump to the cap (right) or to 1 (left), and each is turned off once its
		// end is reached.
		if (saleSot.Price == max) {
			rightDirectSettingBtn.interactable = false;
			leftDirectSettingBtn.interactable = true;
		} else if (saleSot.Price <= 1) {
			leftDirectSettingBtn.interactable = false;
			rightDirectSettingBtn.interactable = true;
		} else {
			leftDirectSettingBtn.interactable = true;
			rightDirectSettingBtn.interactable = true;
		}
	}

	public void plusPrice ()
	{ 
		// Raises the price by one, up to the same cap updateButtons uses.
		if (selectedProdcut.SellingQty > 0) {
			int max =  (int)(selectedProdcut.SellingQty * selectedProdcut.pInfo.SellingCost) * maxPercentForProfit / 100;

			if (saleSot.Price < max) {
				saleSot.Price++;
			}
		} 

		updateUi ();	
	}

	public void minusPrice ()
	{   
		if (selectedProdcut.SellingQty > 0) {
			// Lowers the price by one, but never below 1.
			int min = 1;
			if (saleSot.Price > min) {
				saleSot.Price--;
			}
		}


		updateUi ();
	}

	public void leftDirectBtn ()
	{
		saleSot.Price = 1;
		updateUi ();
	}

	public void rigtDirectBtn ()
	{
		// Jumps the price straight to the cap, using the same formula as updateButtons.
		int max = (int)(selectedProdcut.SellingQty * selectedProdcut.pInfo.SellingCost) * maxPercentForProfit / 100;
		saleSot.Price = max;
		updateUi ();
	}


	public void close (bool closeFromButton = true)
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		if (closeFromButton) {

			// A listing that was never completed gives the slot back what it held when the page
			// opened (an empty slot stays empty); an existing one gets back its previous quantity.
			if (selectedProdcut == null || (selectedProdcut != null && (selectedProdcut.Id == -1  || saleSot.Qty == 0 || selectedProdcut.SellingQty == 0 || selectedProdcut.PrevSellingQty == 0))) {

				saleSot.ItemToBeSold = listedSlot.ItemToBeSold;
				saleSot.Price = listedSlot.Price;
			} else {
				saleSot.Qty = selectedProdcut.PrevSellingQty;
			}

			PlayerProfile.getInstance ().handleAllSlotsSoldVariable ();
			PlayerProfile.getInstance ().handleCornAndWheatStatus ();

			UIManager.HidePage (UI_PAGES_ID.StorageUI);
			UIManager.ShowPage (UI_PAGES_ID.RoadsideShopUI);

		} else {
            // The spinner stays up and the page stays open until PurchaseResponce handles the
            // server reply.
            loadingRotater.gameObject.SetActive (true);
			PlayerProfile.getInstance ().handleAllSlotsSoldVariable ();
			PlayerProfile.getInstance ().handleCornAndWheatStatus ();
			Singleton<HttpRequestHandler>.Instance.addHttpRequest (HTTP_STATE.UPDATE_SALE_SLOTS);
		}
	}

	public void PurchaseResponce (JSONNode jsonString)
	{
		loadingRotater.gameObject.SetActive (false);
		string result = jsonString ["Result"];
		// On anything but "OK", local stock and slot changes are undone and the selection is rebuilt.
		if (result != null && result.Equals ("OK")) {      
			
			// The notification payload carries the user id, the serialized sale slots and
			// NotificationType 1.
			JSONObject notificationJsonOption = new JSONObject ();
			JSONObject notificatiionJsonData = new JSONObject ();
			notificatiionJsonData.Add (MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance ().UserID);
			notificatiionJsonData.Add ("sale_slots", PlayerProfile.getInstance ().getJson ());
			notificatiionJsonData.Add ("NotificationType", 1);
			notificationJsonOption.Add (MiveRiaConstants.ATTRIBUTE_additionalData, notificatiionJsonData);

			Singleton<HttpRequestHandler>.Instance.addHttpRequest (HTTP_STATE.SEND_NOTIFICATION_FOR_UPDATE_SALE, null, null, notificationJsonOption);
			
			PlayerProfile.getInstance ().handleAllSlotsSoldVariable ();
			PlayerProfile.getInstance ().handleCornAndWheatStatus ();

			UIManager.HidePage (UI_PAGES_ID.StorageUI);
			UIManager.ShowPage (UI_PAGES_ID.RoadsideShopUI);

		} else {    

			// Subtracts the same amounts PutOnSale added, and sets the slot quantity back to the
			// one from opening.
			ProductInfo info = Inventory.GetProduct (selectedProdcut.Id);
			info.OrganicCount -= selectedProdcut.getItemsToUpdate ();
			if (listedSlot.ItemToBeSold != -1 && listedSlot.ItemToBeSold != selectedProdcut.Id) {
				Inventory.GetProduct (listedSlot.ItemToBeSold).OrganicCount -= listedSlot.Qty;
			}
			saleSot.Qty = listedSlot.Qty;
			updateUi ();
			ToastManager.Instance.addToast (TOST_TYPE.INTERNET_CHECK);
		}
	}
}
