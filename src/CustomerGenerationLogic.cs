/*
 * Builds the day's queue of customers and their orders from the player's XP and day, then hands
 * them out one at a time. startLogic picks a difficulty from the day and an XP settings entry that
 * mixes the static server lists, filled by the JSON parsers, with the local list. It splits the
 * selling budget across mall products by share of stock, then fills customers category by category
 * until the budget, the order cap or the stock runs out. Next it shares the XP reward among
 * customers, trims the list on days one and two, and publishes the counts. getCustomer later takes
 * entries from that list, preferring a customer type that is not on screen.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CustomerGenerationLogic : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it untouched.
	/// </summary>
	public static CustomerGenerationLogic Instance;
	public int max_Tasks_Per_Customer;
	/// <summary>
	/// Local settings list; getSetting indexes its last entry, so it must hold at least one.
	/// </summary>
	public List<XP_GAME_SETTINGS> settings;
	/// <summary>
	/// Created by the first startLogic call and reset in place after that; null before then.
	/// </summary>
	private SELECTED_SETTING selectedSetting;
	/// <summary>
	/// Pending customers built by startLogic and taken out one at a time by getCustomer.
	/// </summary>
	public List<CategoryOrderDetails> categoryOrderDetails;
	public  int CUSTOMER_GNERATATION_DELAY = 4;

	/// <summary>
	/// Filled by setServerSettings and read by getServerSetting outside the glass gameplay scene.
	/// </summary>
	public static List<XP_GAME_SETTINGS> ServerSettings = new List<XP_GAME_SETTINGS>();
	/// <summary>
	/// Glass gameplay scene counterpart, filled by setServerSettingsGlass.
	/// </summary>
	public static List<XP_GAME_SETTINGS> glassServerSettings = new List<XP_GAME_SETTINGS>();

	/// <summary>
	/// Customer count left after startLogic's day-based trimming.
	/// </summary>
	public static int maxCustomers; 

	/// <summary>
	/// Per-category alternation flags for getCustomerTypeForCategory; they are static, so every
	/// instance shares them, and startLogic clears them at the start of each run.
	/// </summary>
	private static bool cusomerCountForCategory1 = false; 
	private static bool cusomerCountForCategory2 = false; 
	private static bool cusomerCountForCategory3 = false;
	private static bool cusomerCountForCategory4 = false; 

	/// <summary>
	/// Returns null when the current scene's list is empty. Example: with xp tiers 0, 100 and 250,
	/// a currentXp of 180 yields the 100 entry and a currentXp of 300 yields the 250 entry.
	/// </summary>
	public static XP_GAME_SETTINGS getServerSetting(int currentXp){
		if(Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME)){
			if(glassServerSettings.Count == 0)
				return null;
			// Scans from the last entry down to index 1 and returns the first whose xp is at or
			// below currentXp; any lower xp falls through to the first, lowest entry.
			for(int i = glassServerSettings.Count-1; i>0; i--)
			{
				if(glassServerSettings[i].xp<=currentXp){
					return glassServerSettings[i];
				}
			}
			return glassServerSettings[0];
		}
		if(ServerSettings.Count == 0)
			return null;
		// Same scan as the glass branch: entries are assumed in rising xp order, and index 0 is
		// returned when no later entry fits.
		for(int i = ServerSettings.Count-1; i>0; i--)
		{
				if(ServerSettings[i].xp<=currentXp){
					return ServerSettings[i];
				}
		}
		return ServerSettings[0];
	}

	/// <summary>
	/// Replaces the static list, so a later welcome answer's settings take the place of the
	/// earlier ones.
	/// </summary>
	public static void setServerSettings(SimpleJSON.JSONNode node){
		SimpleJSON.JSONArray arry = node.AsArray;
		ServerSettings.Clear();
		for(int i=0;i<arry.Count;i++){
			XP_GAME_SETTINGS setting = new XP_GAME_SETTINGS();
			setting.xp = arry[i]["xp"].AsInt;
			setting.maxOrdersPerCustomer = arry[i]["max_order_per_customer"].AsInt;
			setting.maxOrdersToDemand = arry[i]["max_orders"].AsInt;
			setting.maxSellingCount = arry[i]["max_selling_cap"].AsInt;
			SimpleJSON.JSONArray modeNodes = arry[i]["mode_settings"].AsArray;
			List<MODE_SETTINGS> gameSettings = new List<MODE_SETTINGS>();
			for(int j=0;j<modeNodes.Count;j++){
				MODE_SETTINGS settings = new MODE_SETTINGS();
				settings.mode = (GAME_MODE)modeNodes[j]["mode"].AsInt;

				settings.maxTasks = new MAX_TASK_GENERATION();
				settings.maxTasks.MIN_TASKS = modeNodes[j]["max_tasks"]["min"].AsInt;
				settings.maxTasks.MAX_TASKS = modeNodes[j]["max_tasks"]["max"].AsInt;

				settings.dealyBwnTasks = new DELAY_TASK_GENERATION();
				settings.dealyBwnTasks.MIN_DELAY = modeNodes[j]["delay_task"]["min"].AsFloat;
				settings.dealyBwnTasks.MAX_DELAY = modeNodes[j]["delay_task"]["max"].AsFloat;

				settings.delayRefreshTasks = new TASK_GENERATION_DEALY_REFRESH_TIME();
				settings.delayRefreshTasks.MIN_DELAY = modeNodes[j]["delay_refresh"]["min"].AsFloat;
				settings.delayRefreshTasks.MAX_DELAY = modeNodes[j]["delay_refresh"]["max"].AsFloat;

				gameSettings.Add(settings);
			}
			setting.gameSetings = gameSettings;
			ServerSettings.Add (setting);
		}
	}

	/// <summary>
	/// Fills the glass-scene list in the same format as setServerSettings and also replaces it.
	/// </summary>
	public static void setServerSettingsGlass(SimpleJSON.JSONNode node){
		SimpleJSON.JSONArray arry = node.AsArray;
		glassServerSettings.Clear();
		for(int i=0;i<arry.Count;i++){
			XP_GAME_SETTINGS setting = new XP_GAME_SETTINGS();
			setting.xp = arry[i]["xp"].AsInt;
			setting.maxOrdersPerCustomer = arry[i]["max_order_per_customer"].AsInt;
			setting.maxOrdersToDemand = arry[i]["max_orders"].AsInt;
			setting.maxSellingCount = arry[i]["max_selling_cap"].AsInt;
			SimpleJSON.JSONArray modeNodes = arry[i]["mode_settings"].AsArray;
			List<MODE_SETTINGS> gameSettings = new List<MODE_SETTINGS>();
			for(int j=0;j<modeNodes.Count;j++){
				MODE_SETTINGS settings = new MODE_SETTINGS();
				settings.mode = (GAME_MODE)modeNodes[j]["mode"].AsInt;

				settings.maxTasks = new MAX_TASK_GENERATION();
				settings.maxTasks.MIN_TASKS = modeNodes[j]["max_tasks"]["min"].AsInt;
				settings.maxTasks.MAX_TASKS = modeNodes[j]["max_tasks"]["max"].AsInt;

				settings.dealyBwnTasks = new DELAY_TASK_GENERATION();
				settings.dealyBwnTasks.MIN_DELAY = modeNodes[j]["delay_task"]["min"].AsFloat;
				settings.dealyBwnTasks.MAX_DELAY = modeNodes[j]["delay_task"]["max"].AsFloat;

				settings.delayRefreshTasks = new TASK_GENERATION_DEALY_REFRESH_TIME();
				settings.delayRefreshTasks.MIN_DELAY = modeNodes[j]["delay_refresh"]["min"].AsFloat;
				settings.delayRefreshTasks.MAX_DELAY = modeNodes[j]["delay_refresh"]["max"].AsFloat;

				gameSettings.Add(settings);
			}
			setting.gameSetings = gameSettings;
			glassServerSettings.Add (setting);
		}
	}

	public SELECTED_SETTING getSelectedSetting(){
		return this.selectedSetting;
	}

	/// <summary>
	/// False whenever exactly one pending entry remains; otherwise true when at least two on-screen
	/// customers belong to the category, whatever their exact type. Example: a GUY and a KID on
	/// screen make CATEGORY_2 true.
	/// </summary>
	public bool allCustomersAvailableForCategory(CUSTOMER_CATEGORY category){
		if (this.categoryOrderDetails.Count == 1) {
			return false;
		}
		int count = 0;
		for(int i=0;i<Singleton<SupermallEngine>.Instance.Customers.Count;i++){
			if(getCategoryForCustomerType(Singleton<SupermallEngine>.Instance.Customers[i].CustomerType) == category){
				count++;
			}
		}
		if(count >=2)
			return true;
		return false;
	}

	public bool isCustomerAvailbaleOnScreenForType(CUSTOMER_TYPE type){
		for(int i=0;i<Singleton<SupermallEngine>.Instance.Customers.Count;i++){
			if(Singleton<SupermallEngine>.Instance.Customers[i].CustomerType == type){
				return true;
			}
		}
		return false;	
	}

	/// <summary>
	/// Counts pending customer entries, not individual orders.
	/// </summary>
	public int getCustomerRemainigCount(){
		return categoryOrderDetails.Count;
	}

	/// <summary>
	/// Returns null on an empty list. The first pending entry whose type is not on screen wins.
	/// When every entry's type is on screen, each pass stores the first entry whose category
	/// differs from that entry's, or null, and later passes overwrite it, so only the result for
	/// the last entry remains.
	/// </summary>
	public CategoryOrderDetails getCustomer(){
		if(categoryOrderDetails.Count == 0)
			return null;
		CategoryOrderDetails details = null;
		for(int i=0;i<categoryOrderDetails.Count;i++){
			if(!isCustomerAvailbaleOnScreenForType(categoryOrderDetails[i].customerType)){
				details = categoryOrderDetails[i];
				break; 
			}
			details = getOtherCategoryOrder(categoryOrderDetails[i].customerType,categoryOrderDetails[i].category);
			// With no order of another category left and no later order to try, the first order
			// is retyped to a customer type not currently on screen.
			if(details == null && i == categoryOrderDetails.Count-1){
				details = categoryOrderDetails[0];
				CUSTOMER_TYPE type = getNonAvailableCustomerType(categoryOrderDetails[i].customerType);
				details.customerType = type;
				details.category = getCategoryForCustomerType(type);
			}
		}
		// The chosen entry, retyped or not, leaves the queue so that it is not handed out again.
		if(details != null){
			categoryOrderDetails.Remove(details);
		}
		return details;
	}

	/// <summary>
	/// Tries enum values 2 through 7 in order and returns the first with no customer on screen;
	/// when all are present, the given type comes back unchanged.
	/// </summary>
	private CUSTOMER_TYPE getNonAvailableCustomerType(CUSTOMER_TYPE type){
		for(int i=2;i<8;i++){
			if(!isCustomerAvailbaleOnScreenForType((CUSTOMER_TYPE)i)){
				return (CUSTOMER_TYPE)i;
			}
		}
		return type;
	}

	/// <summary>
	/// Returns the first pending entry whose category differs from the given one, or null when all
	/// of them share it.
	/// </summary>
	private CategoryOrderDetails getOtherCategoryOrder(CUSTOMER_TYPE type, CUSTOMER_CATEGORY category){
		if(otherCateogryCustomerAvailable(category))
			return getCustomerWithCategory(category);
		return null;
	}

	private CategoryOrderDetails getCustomerWithCategory(CUSTOMER_CATEGORY category){
		for(int i=0;i<categoryOrderDetails.Count;i++){
			if(categoryOrderDetails[i].category != category){
				return categoryOrderDetails[i];
			}
		}
		return null;
	}

	private bool otherCateogryCustomerAvailable(CUSTOMER_CATEGORY category){
		bool available = false;
		for(int i=0;i<categoryOrderDetails.Count;i++){
			if(categoryOrderDetails[i].category != category){
				available = true;
				break;
			}
		}
		return available;
	}

	void Awake () {
		
		if (Instance == null){
			Instance = this;
		}
	}

	/// <summary>
	/// An exact xp match in the local list always wins. Otherwise a server entry, when there is
	/// one, is returned after its easy, medium and hard mode settings take categorySettings from
	/// the last local entry; this writes into the object held in the static list. With no server
	/// entry, the last local entry is the fallback.
	/// </summary>
	public XP_GAME_SETTINGS getSetting(int currentXp){
		XP_GAME_SETTINGS setting = getServerSetting(currentXp);
		Debug.Log("server setting "+(setting != null ? setting.xp.ToString() : "none"));
		if(setting != null){
			for(var i=0;i<settings.Count;i++){
				if(settings[i].xp == currentXp){
					return settings[i];
				}
			}
			XP_GAME_SETTINGS lastLocalSetting = settings[settings.Count-1];
			setting.getModeSetting(GAME_MODE.EASY).categorySettings = lastLocalSetting.getModeSetting(GAME_MODE.EASY).categorySettings;
			setting.getModeSetting(GAME_MODE.MEDIUM).categorySettings = lastLocalSetting.getModeSetting(GAME_MODE.MEDIUM).categorySettings;
			setting.getModeSetting(GAME_MODE.HARD).categorySettings = lastLocalSetting.getModeSetting(GAME_MODE.HARD).categorySettings;
			return setting;
		}
		for(var i=0;i<settings.Count;i++){
			if(settings[i].xp == currentXp){
				return settings[i];
			}
		}
		return settings[settings.Count-1];
	}

	public void startLogic(){
		// Days 1 and 2 are easy. From day 3 the mode cycles by day%3: day 3 is hard, day 4 medium,
		// day 5 easy and day 6 hard.
		var mode = GAME_MODE.EASY;
		if(XP.CurrentDAY ==1){
			mode = GAME_MODE.EASY;
		}else if(XP.CurrentDAY ==2){
			mode = GAME_MODE.EASY;
		}else if(XP.CurrentDAY%3 ==0){
			mode = GAME_MODE.HARD;
		}else if(XP.CurrentDAY%3 ==1){
			mode = GAME_MODE.MEDIUM;
		}else {
			mode = GAME_MODE.EASY;
		}
		if(selectedSetting == null){
			selectedSetting = new SELECTED_SETTING(mode, getSetting(XP.CurrentXP));
		}else{
			selectedSetting.reset (mode, getSetting(XP.CurrentXP));
		}
		// A fresh queue and cleared flags, so each category's first customer gets the first type
		// of its pair.
		categoryOrderDetails = new List<CategoryOrderDetails>();
		cusomerCountForCategory1= false; 
		cusomerCountForCategory2= false; 
		cusomerCountForCategory3= false;
		cusomerCountForCategory4= false;
		// Two budgets: MaxOrdersToCreate caps orders and SellingCount caps items, and each order
		// created below lowers both by one.
		int maxOrdersToCreate = selectedSetting.MaxOrdersToCreate;
		int maxItemsToBeSold = selectedSetting.SellingCount; 
		List<ProductInfo> productList = new List<ProductInfo>();
		int Itemavailable = Inventory.Instance.totalItemAssignShelf();
		int ProductAvailable = Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count;
		int qty = 0;
		double[] percent = new double[Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count];
		
		// Total stock over every mall product, the denominator of each product's share.
		for(var i=0;i<Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count;i++){
			ProductInfo product = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall[i]);
			qty +=product.Qty;
		}
		double totalPer = 0;
		for(var i=0;i<Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count;i++){
			ProductInfo product = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall[i]);
			// Share of stock in percent. Example: a product holding 6 of 40 units gets 15.
			percent[i] = (double)(100*product.Qty)/qty;
			totalPer +=percent[i];
		}
		int totalForApproximation = 0;
		for(var i=0;i<Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count;i++){
			ProductInfo product = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall[i]);
			// Example: a selling budget of 20 at 15 percent gives floor(3.0) = 3.
			int allocatedItem = (int)((maxItemsToBeSold*percent[i])/100);
			if(product.BFromSeller && product.LevelForUnlock> XP.CurrentXP && (product.Qty-allocatedItem) <4){
				allocatedItem +=(product.Qty-allocatedItem) ; //giving additional items to power up seller
			}
			totalForApproximation+=allocatedItem;
		}
		int totalCount =0;
		int additonalItemCount =0;
		for(var i=0;i<Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count;i++){
			ProductInfo product = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall[i]);
			int allocatedItem = (int)((maxItemsToBeSold*percent[i])/100);
			// A seller product still locked above the player's XP gets its whole stock when fewer
			// than 4 units would be left. Example: stock 6 and allocation 3 leave 3, so the
			// allocation becomes 6.
			if(product.BFromSeller && product.LevelForUnlock> XP.CurrentXP && (product.Qty-allocatedItem) <4){
				allocatedItem +=(product.Qty-allocatedItem) ; //giving additional items to power up seller
				additonalItemCount++;
			}
			totalCount +=allocatedItem;
			// productList holds new objects carrying the allocated amounts, so order generation
			// draws down these counts, not the inventory's.
			productList.Add(new ProductInfo(product.Id,allocatedItem,product.Name,product.BFromSeller));
		}
		GameEngine.xpDetails.MaxItemForDemandGeneration = maxItemsToBeSold;		
		// Ordered by ProductInfo's own comparison and then reversed; getMaxItemProduct repeats
		// this before each pick.
		productList.Sort ();
		productList.Reverse ();
		Debug.Log("maxItemsToBeSold "+maxItemsToBeSold);	
		categoryOrderDetails.Clear();
		// lastPhaseStarted turns on once at most two allocated units remain. From then on, each
		// later customer counts ordersPerCustomerToNormal down from twice SellingCount, and at
		// zero the quantity becomes one. Example: SellingCount 3 gives 6, so the sixth customer
		// after the phase begins is the first with quantity one.
		bool lastPhaseStarted = false;
		int ordersPerCustomerToNormal = selectedSetting.SellingCount*2;
		bool makeQtyOne = false;
		while(maxItemsToBeSold >0){
			// A CATEGORY_NONE from the pool ends generation even with budget left.
			CUSTOMER_CATEGORY category = selectedSetting.getCategoryFromPool();
				
			if(category == CUSTOMER_CATEGORY.CATEGORY_NONE){
				break;
			}
			CUSTOMER_TYPE customerType = getCustomerTypeForCategory (category);
			int remainingProducts = getRemainingProductsQty (productList);
			if(remainingProducts <=0){
				remainingProducts =0;
				break;
			}
			if(!lastPhaseStarted){
				if(remainingProducts <=2){
					lastPhaseStarted =true;
				}
			}else{
				ordersPerCustomerToNormal--;
				if(ordersPerCustomerToNormal <=0){
					// This second call toggles the category flag again, so the customer gets the
					// other type of its pair and the flag ends as it was before this customer;
					// makeQtyOne stays set for the rest of the loop.
					customerType = getCustomerTypeForCategory (category);
					makeQtyOne = true;
				}
			}
			CategoryOrderDetails customerDetails = new CategoryOrderDetails();
			CustomerDetails.CustomerAttributes attributes = CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(customerType);
			customerDetails.category = category;
			customerDetails.customerType = customerType;
			// Each customer starts from the type's newQty (one in the single-quantity phase), which
			// is both the pick threshold and the amount removed per order.
			attributes.qty = makeQtyOne ? 1 : attributes.newQty;
			if(customerDetails.order == null){
				customerDetails.order = new List<Order>();
			}
			// Each pass is one attempt; a null pick still uses up an attempt through continue.
			for (var j = 0; j < selectedSetting.MaxOrderPerCusrtomer; j++)
			{
				if (maxItemsToBeSold <= 0 || maxOrdersToCreate <= 0 || isListEmpty (productList))
				{
					break;
				}
				// Picks the eligible product with the most units left, skipping products this
				// customer has already ordered.
				ProductInfo productInfo = null;
				if(makeQtyOne){
					productInfo = getMaxItemProduct(productList,1,customerDetails	);
				}else{
					productInfo = getMaxItemProduct(productList,attributes.qty,customerDetails	);
				}
			
				if(productInfo == null){
					continue;
				}
				// The last argument is the order's position in the customer's list, read before
				// Add.
				Order newOrder = new Order (productInfo.Id, attributes.qty,false,customerDetails.order.Count);	
				customerDetails.order.Add (newOrder);
				productInfo.RemoveCount (attributes.qty);
				// Both budgets count orders, not units: an order of quantity 3 lowers each by one.
				maxItemsToBeSold--;
				maxOrdersToCreate--;
			}
			// Customers whose every attempt failed are dropped.
			if(customerDetails.order != null && customerDetails.order.Count>0 ){
				categoryOrderDetails.Add (customerDetails);
			}
			if(maxItemsToBeSold <=0 || maxOrdersToCreate <=0 || isListEmpty (productList)){
				break;
			}
		}
				

		int TotalXpValue = GameEngine.xpDetails.TotalXpForGamePlay;
		int totalItem =0;
		// Shuffled before XP shares are assigned, so the larger shares from distribute fall to
		// random customers.
		Util.reshuffle(categoryOrderDetails);
		if(categoryOrderDetails.Count >0){
			// Example: 7 XP over 3 customers gives 3, 2 and 2.
			int[] xpValue = distribute(TotalXpValue,categoryOrderDetails.Count);
			for(int i=0;i<categoryOrderDetails.Count;i++){
				if(categoryOrderDetails[i].order != null){
					Util.reshuffle(categoryOrderDetails[i].order);
					categoryOrderDetails[i].XP_RewardFor_Customer =  xpValue[i];
					for(int j=0;j<categoryOrderDetails[i].order.Count;j++){
						Debug.Log("<color=red>"+categoryOrderDetails[i].customerType+" : </color>"+(PRODUCT_IDS)categoryOrderDetails[i].order[j].ProductID+" qty "+categoryOrderDetails[i].order[j].Qty);
						totalItem +=categoryOrderDetails[i].order[j].Qty;
					}
				}
			}
		}
		// Day one: the list is sorted by CategoryOrderDetails's comparison and cut to the first
		// four, and the removed quantities come off totalItem. When more than one customer is
		// left, the first customer's first three orders get fixed product ids and keep their
		// quantities.
		if(XP.CurrentDAY <=1){
			categoryOrderDetails.Sort();
			if(categoryOrderDetails.Count>=5){
				List<CategoryOrderDetails> listToRemove = new List<CategoryOrderDetails>();
				for(int i=4;i<categoryOrderDetails.Count;i++){
					listToRemove.Add(categoryOrderDetails[i]);
					totalItem -= categoryOrderDetails[i].TotalQty;
				}
				categoryOrderDetails.RemoveAll(x => listToRemove.Contains(x ));
			}
			if(categoryOrderDetails.Count>1){
				for(int i=0;i<categoryOrderDetails[0].order.Count;i++){
					if(i==0){
						categoryOrderDetails[0].order[i].ProductID = 25;
					}else if(i==1){
						categoryOrderDetails[0].order[i].ProductID = 3;
					}else if(i==2){
						categoryOrderDetails[0].order[i].ProductID = 27;
					}
				}
			}
			
		}else if(XP.CurrentDAY ==2){
			// More than six customers are cut to five; exactly six are all kept.
			if(categoryOrderDetails.Count>6){
				List<CategoryOrderDetails> listToRemove = new List<CategoryOrderDetails>();
				for(int i=5;i<categoryOrderDetails.Count;i++){
					listToRemove.Add(categoryOrderDetails[i]);
					totalItem -= categoryOrderDetails[i].TotalQty;
				}
				categoryOrderDetails.RemoveAll(x => listToRemove.Contains(x ));
			}
		}else{
			// From day three on, each customer's orders are shuffled a second time.
			for(int i=0;i<categoryOrderDetails.Count;i++){
				if(categoryOrderDetails[i].order != null){
					Util.reshuffle(categoryOrderDetails[i].order);
				}
			}
		}
		// totalItem, after trimming, becomes the sell objective before the customers are pushed
		// out.
		maxCustomers = categoryOrderDetails.Count;
		Debug.Log("Customer Category ORder Qty "+totalItem);
		ObjectiveHandler.productsToSellCount = totalItem;
		UpdateCustomers.SetCustomers ();
	}

	/// <summary>
	/// Keeps the first entry of each customer type and drops later duplicates, plus every GRANDMA
	/// or UNCLE entry; the dictionary value only marks presence.
	/// </summary>
	private void removeDupplicateCustomers(List<CategoryOrderDetails> customers){
		Dictionary<CUSTOMER_TYPE,int> dictionary = new Dictionary<CUSTOMER_TYPE, int> ();
		List<CategoryOrderDetails> listToRemove = new List<CategoryOrderDetails>();
		for(int i=0;i<customers.Count;i++){
			if(dictionary.ContainsKey(customers[i].customerType) || customers[i].customerType == CUSTOMER_TYPE.GRANDMA || customers[i].customerType == CUSTOMER_TYPE.UNCLE){
				listToRemove.Add (customers[i]);
			}else{
				dictionary.Add(customers[i].customerType,1);
			}
		}
		customers.RemoveAll(x => listToRemove.Contains(x ));
	}

	/// <summary>
	/// Splits sum into slot parts. When sum is at most slot, the first sum slots get 1 and the rest
	/// 0, so 2 over 5 gives 1,1,0,0,0; with a sum of zero or below, the do-while still runs once
	/// and sets the first slot to 1. Otherwise units go round-robin from slot 0, so the earlier
	/// slots take the remainder.
	/// </summary>
	private int[] distribute(int sum,int slot){
		int[] arry = new int[slot];
		if(sum <= slot){
			int index=0;
			do{
				arry[index] =1;
				sum--;
				index++;
				if(index > arry.Length)
				{
					index = 0;
				}
			}while(sum>0);
			return arry;
		}
		int index1=0;
		do{
			arry[index1]++;
			sum--;
			index1++;
			if(index1 >= arry.Length)
			{
				index1 = 0;
			}
		}while(sum>0);
		return arry;
	}
		
		/// <summary>
		/// Sorts the caller's list in place, then scans all of it. The threshold starts at qty and
		/// rises to each match's stock, so the result is the product with the most units at or
		/// above qty that the order lacks, with ties going to the later one; null when none
		/// qualifies. Example: qty 2 and eligible stocks 5, 3, 5 pick the second 5.
		/// </summary>
		public static ProductInfo getMaxItemProduct(List<ProductInfo> list,int qty,CategoryOrderDetails order){
			list.Sort();
			list.Reverse();
			int quantity = qty;
		ProductInfo maxProduct = null;
			for(int i =0;i<list.Count;i++){
				if( list[i].Qty >0 && list[i].Qty>=quantity && !containsOrder(order,list[i]) ){
					maxProduct = list[i];
				quantity = maxProduct.Qty;
				}
			}
			return maxProduct;
		}

	/// <summary>
	/// True when the summed stock is zero.
	/// </summary>
	public static bool isListEmpty(List<ProductInfo> list){
		int qty =0;
		for(int i =0;i<list.Count;i++){
			qty += list[i].Qty;
		}
		if(qty ==0)
			return true;
		return false;
	}

	public static int getRemainingProductsQty(List<ProductInfo> list){
		int qty =0;
		for(int i =0;i<list.Count;i++){
			qty += list[i].Qty;
		}
		return qty;
	}
		
	/// <summary>
	/// Matches by product id only; a null order list counts as no match.
	/// </summary>
	public static bool containsOrder(CategoryOrderDetails customerOrder,ProductInfo pinfo){
		if(customerOrder.order == null)
			return false;
		for(int i =0;i<customerOrder.order.Count;i++){
			if(customerOrder.order[i].ProductID == pinfo.Id){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each category maps to a pair of types and alternates between them through its static flag,
	/// starting with the first; any other category returns KID and touches no flag. Example: three
	/// CATEGORY_1 calls give UNCLE, NEW_GUY, UNCLE.
	/// </summary>
	public static CUSTOMER_TYPE getCustomerTypeForCategory(CUSTOMER_CATEGORY category){
		CUSTOMER_TYPE type = CUSTOMER_TYPE.KID;
		switch (category) {
			
		case CUSTOMER_CATEGORY.CATEGORY_1:
			if(!cusomerCountForCategory1){
				type = CUSTOMER_TYPE.UNCLE;
			}else{
				type = CUSTOMER_TYPE.NEW_GUY;
			}
			cusomerCountForCategory1 = ! cusomerCountForCategory1;
			break;
		case CUSTOMER_CATEGORY.CATEGORY_2:
			if(!cusomerCountForCategory2){
				type = CUSTOMER_TYPE.GUY;
			}else{
				type = CUSTOMER_TYPE.KID;
			}
			cusomerCountForCategory2 = ! cusomerCountForCategory2;
			break;
		case CUSTOMER_CATEGORY.CATEGORY_3:
			if(!cusomerCountForCategory3){
				type = CUSTOMER_TYPE.GRANDMA;
			}else{
				type = CUSTOMER_TYPE.GIRL;
			}
			cusomerCountForCategory3 = ! cusomerCountForCategory3;
			break;
		case CUSTOMER_CATEGORY.CATEGORY_4:
			if(!cusomerCountForCategory4){
				type = CUSTOMER_TYPE.NEW_KID;
			}else{
				type = CUSTOMER_TYPE.NEW_GIRL;
			}
			cusomerCountForCategory4 = ! cusomerCountForCategory4;
			break;
		}
		return type;
	}

	/// <summary>
	/// Inverse of getCustomerTypeForCategory; any other type maps to CATEGORY_NONE.
	/// </summary>
	public static CUSTOMER_CATEGORY getCategoryForCustomerType(CUSTOMER_TYPE customerType){
		CUSTOMER_CATEGORY category = CUSTOMER_CATEGORY.CATEGORY_NONE;
		switch (customerType) {
			
		case CUSTOMER_TYPE.UNCLE:
		case CUSTOMER_TYPE.NEW_GUY:
			category = CUSTOMER_CATEGORY.CATEGORY_1;
			break;
		case CUSTOMER_TYPE.GUY:
		case CUSTOMER_TYPE.KID:
			category = CUSTOMER_CATEGORY.CATEGORY_2;
			break;
		case CUSTOMER_TYPE.GRANDMA:
		case CUSTOMER_TYPE.GIRL:
			category = CUSTOMER_CATEGORY.CATEGORY_3;
			break;
		case CUSTOMER_TYPE.NEW_GIRL:
		case CUSTOMER_TYPE.NEW_KID:
			category = CUSTOMER_CATEGORY.CATEGORY_4;
			break;
		}
		return category;
	}
}
