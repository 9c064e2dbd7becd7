/*
 * Keeps one shared store for the player's to-do tasks and tiered achievements, and builds the text
 * shown for them. The constructor seeds the default achievement list, and setJsonData and
 * getJsonData save and restore both lists under the keys "tskList" and "achiList". Level-up
 * unlocks and product events add tasks through addTask and addTaskToClollectProduct, and
 * updateTask counts them down or removes them. Achievement progress goes through updateAchivement,
 * and RemoveAchivement advances the tier. Most changes made while the map scene is active end with
 * MapEngine.Instance.disableSocialUiCount(-1) so the map's badge count is refreshed. Static switch
 * methods turn an ACHIVEMENT_ID into a localized title or description.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleLocalization;
using UnityEngine;

/// <summary>
/// To do for collect /create products and decorative,factories, and achievements.
/// </summary>
public class ToDoHandler
{
	/// <summary>
	/// The single shared handler. It is created on the first getInstance call and never reset, so
	/// every caller works on the same two lists.
	/// </summary>
	private static ToDoHandler instance;
	public static MapItemView itemToBuild;
	/// <summary>
	/// Pending to-do tasks in insertion order. New tasks are appended, MoveTaskToLast reorders the
	/// list, and setJsonData replaces the whole list.
	/// </summary>
	private List<TodoTask> tasks = new List<TodoTask>();		
	/// <summary>
	/// Achievement records, each with tiered targets. The list starts as the constructor's defaults
	/// and is replaced by saved data only when the saved array is not empty.
	/// </summary>
	private List<AchiveMent> achivements = new List<AchiveMent> ();
	/// <summary>
	/// Seeds the default achievements. Each entry takes its type, a title, a description, three
	/// ascending tier targets, an item ID, two further three-element per-tier arrays and its
	/// ACHIVEMENT_ID. updateAchivement finds entries by matching both item ID and type, so the
	/// order of entries has no effect on matching.
	/// </summary>
	private ToDoHandler(){
		// Item ID -1 ties this entry to no single product, so it only advances when a caller
		// passes -1 with SELL_PRODUCTS. Its tier targets are 72, then 150, then 600.
		achivements.Add (new AchiveMent(TaskType.SELL_PRODUCTS,"Smart Seller","Sell products",new int[]{72,150,600},-1,new int[]{1,2,3},new int[]{5,10,15},ACHIVEMENT_ID.Smart_Seller));
		achivements.Add (new AchiveMent(TaskType.HARVEST_PRODUCTS,"Ultimate Harvester ","Become a Harvester",new int[]{15,40,200},-1,new int[]{1,2,3},new int[]{5,10,15},ACHIVEMENT_ID.Ultimate_Harvester));
		// Collect_Product entry keyed to product ID 0. It is kept apart from Create_Product
		// entries because updateAchivement compares the type as well as the ID.
		achivements.Add (new AchiveMent(TaskType.Collect_Product,"Apple Tycoon ","Collect Apple's",new int[]{30,65,160},0,new int[]{1,2,3},new int[]{5,10,15},ACHIVEMENT_ID.Apple_Tycoon));

		// Create_Product entries are keyed by product ID. An updateAchivement(3,
		// TaskType.Create_Product, n) call would add n to this entry only.
		achivements.Add (new AchiveMent(TaskType.Create_Product,"The Milk Man","Create milk from Cowshed",new int[]{25,50,132},3,new int[]{1,3,5},new int[]{10,15,25},ACHIVEMENT_ID.The_Milk_Man));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"King of Cream","Create cream from Dairy",new int[]{20,40,65},43,new int[]{1,2,3},new int[]{10,15,25},ACHIVEMENT_ID.King_of_Cream));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Tasty Bite","Create Bread from Bakery",new int[]{25,57,80},25,new int[]{1,2,3},new int[]{10,15,25},ACHIVEMENT_ID.Tasty_Bite));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Cookie Lover","Create Cookie from Bakery",new int[]{35,65,80},27,new int[]{1,2,3},new int[]{10,15,25},ACHIVEMENT_ID.Cookie_Lover));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Butter king","Create Butter from Dairy",new int[]{25,45,70},47,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Butter_king));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"PopCorn Magician","Create Popcorn from Snack factory",new int[]{45,80,150},44,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.PopCorn_Magician));
		// This HARVEST_PRODUCTS entry uses item ID 2, unlike the general harvest entry above with
		// -1, so each advances only on its own ID.
		achivements.Add (new AchiveMent(TaskType.HARVEST_PRODUCTS,"Strawbery Farmer ","Harvest strawbery",new int[]{50,200,500},2,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Strawbery_Farmer));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Bakers Dream","Create Bagel from Bakery",new int[]{50,100,150},29,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Bakers_Dream));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Style Icon","Create Shirt from Tailor Shop",new int[]{60,100,200},13,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Style_Icon));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Delicious surprise","Create Strawberry Milk Shake from Icecream Factory",new int[]{60,150,250},45,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Delicious_surprise));

		achivements.Add (new AchiveMent(TaskType.Create_Product,"Burger Mania","Create Cheese Burger from Snack Factory",new int[]{50,100,150},33,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Burger_Mania));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Sandwitch Spot","Create Sandwich from Snack Factory ",new int[]{50,100,150},37,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Sandwitch_Spot));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Crunchy Nachos","Create Nachos from Snack Factory",new int[]{50,100,150},35,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Crunchy_Nachos));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Frozen King","Create ice creame from Icecream Factory",new int[]{50,100,150},42,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Frozen_King));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Frozen Treat","Create Popsicle from Icecream Factory",new int[]{50,100,150},40,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Frozen_Treat));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Yogurt City","Create Yogurt from Dairy",new int[]{50,100,150},46,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Yogurt_City));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Twist Toppings","Create Pizza from Bakery",new int[]{50,100,200},39,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Twist_Toppings));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Famous Frozen Yogurt","Create Frozen Yogurt from Icecream Factory",new int[]{50,100,200},41,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Famous_Frozen_Yogurt));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"The Art of Muffin","Create Muffin from Pastry Factory",new int[]{50,100,200},19,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.The_Art_of_Muffin));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Quick Snack","Create Baked Potato Wrap from Snack Factory",new int[]{50,100,200},26,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Quick_Snack));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"The Berry Boutique","Create Straberry Jam from Snack Factory",new int[]{50,100,200},32,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.The_Berry_Boutique));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Fry Guy","Create Fries from Snack Factory",new int[]{50,100,200},34,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Fry_Guy));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Lovely Cakes","Create Pastry from Pastry Factory",new int[]{50,100,200},20,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Lovely_Cakes));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Captain Hats","Create Hat from Tailor Shop",new int[]{50,100,200},15,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Captain_Hats));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Classy Boutique","Create Dress from Tailor Shop",new int[]{50,100,200},14,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Classy_Boutique));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Sweetie Bites","Create Srawbery Cheese Cake from Pastry Factory",new int[]{50,100,200},22,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Sweetie_Bites));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Buttons & Bows","Create Suit from Tailor Shop",new int[]{50,100,200},16,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Buttons_and_Bows));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Anytime Rolls","Create Strawberry roll from Bakery",new int[]{50,100,200},30,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Anytime_Rolls));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Dreamy Pies","Create Apple Pie from Pastry Factory",new int[]{50,100,200},24,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Dream_Pies));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Snack Attack","Create Baked Potato from Snack Factory",new int[]{50,100,200},36,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Snack_Attack));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"Yummy Dairy","Create straberry Yogurt from Dairy",new int[]{50,100,200},48,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.Yummy_Dairy));
		achivements.Add (new AchiveMent(TaskType.Create_Product,"The Apple Blender","Create Apple Juice from Ice-Cream Factory ",new int[]{50,100,200},38,new int[]{1,2,3},new int[]{15,25,50},ACHIVEMENT_ID.The_Apple_Blender));
	}
	/*###################singleton get instance#################*/
	public static ToDoHandler getInstance(){
		// Lazy creation: no instance exists until first use, and the constructor's seeding runs
		// exactly once on that call.
		if (instance == null) {
			instance = new ToDoHandler ();
		}
		return instance;
	}
	/// <summary>
	/// Returns the live list, not a copy, so callers that add, remove or edit entries change the
	/// handler's state directly.
	/// </summary>
	public List<AchiveMent> Achivements
	{
		get{
			return achivements;
		}
	}
	/// <summary>
	/// Moves the first task matching both type and item ID to the end of the list, e.g. [A,B,C]
	/// with A matched becomes [B,C,A]. When nothing matches, the list is unchanged.
	/// </summary>
	public void MoveTaskToLast(TaskType type,int itemId)
	{
		TodoTask task = null;
		for (int i = 0; i < Tasks.Count; i++) {
			if (Tasks [i].Type == type && Tasks [i].ItemID == itemId) {
				task = Tasks [i];
				// Removing inside the loop is harmless only because the loop breaks straight
				// after, so no index is skipped.
				Tasks.Remove (task);
				break;
			}
		}
		if (task != null) {
			Tasks.Add(task);
		}
	}
	/// <summary>
	/// Restores state written by getJsonData. Tasks are always cleared and rebuilt from "tskList",
	/// even when that array is empty.
	/// </summary>
	public void setJsonData(SimpleJSON.JSONObject jc)
	{
		tasks.Clear ();
		SimpleJSON.JSONArray taskList = jc ["tskList"].AsArray;
		for (int i = 0; i < taskList.Count; i++) {
			TodoTask task = new TodoTask ();
			task.setJson (taskList[i].AsObject);
			tasks.Add (task);
		}
		taskList = jc ["achiList"].AsArray;
		// An empty "achiList" keeps the constructor's defaults instead of leaving the player with
		// no achievements at all.
		if (taskList.Count > 0) {
			achivements.Clear ();
		}
		for (int i = 0; i < taskList.Count; i++) {
			AchiveMent achivement = new AchiveMent ();
			achivement.setJson (taskList[i].AsObject);
			achivements.Add (achivement);
		}
	}
	/// <summary>
	/// Live task list. updateTask reaches it through getInstance().Tasks, which is the same list on
	/// the same single handler.
	/// </summary>
	public List<TodoTask> Tasks
	{
		get{
			return tasks;
		}
	}
	/// <summary>
	/// Writes tasks and achievements in list order under "tskList" and "achiList", the same keys
	/// setJsonData reads, so one round trip keeps the order and the tier progress.
	/// </summary>
	public SimpleJSON.JSONObject getJsonData()
	{
		SimpleJSON.JSONObject jp = new SimpleJSON.JSONObject ();
		SimpleJSON.JSONArray jArr = new SimpleJSON.JSONArray ();

		foreach (TodoTask task in tasks) {
			jArr.Add (task.getJson ());
		}
		jp.Add ("tskList", jArr);
		jArr = new SimpleJSON.JSONArray ();
		foreach (AchiveMent achivement in achivements) {
			jArr.Add (achivement.getJson ());
		}
		jp.Add ("achiList", jArr);
		return jp;
	}
	/// <summary>
	/// Adds a single-unit task for a product unless Contains already reports a matching one.
	/// Create_Product and Collect_Product are the only types handled; any other type adds nothing.
	/// </summary>
	public void addTaskToClollectProduct(int productID,TaskType type=TaskType.Collect_Product)
	{
		if(!Contains(productID,type))
		{
			// Create tasks are skipped for products flagged OrganicCreated. When a producing
			// factory is found, its name is appended to the message ("Create X from Y"); otherwise
			// the message is just "Create X".
			if (type == TaskType.Create_Product) {
				string message=string.Empty;
				int count = 1;
				ProductInfo prod = Inventory.GetProduct (productID);
				// Returning here means an organic product never gets a create task from this path.
				if (prod.OrganicCreated) {
					return;
				}
				FactoryDetails factory = Factory.GetFactoryThatProduces(prod.Id);
				if (factory != null) {
					message = SupermallConstants.Create + " " + Inventory.getProductNameLocalised (prod.Id) + " " + SupermallConstants.from + " " + Factory.getFactoryName (factory.TYPE);
				} else {
					message = SupermallConstants.Create + " " + Inventory.getProductNameLocalised (prod.Id);
				}
				tasks.Add (new TodoTask (TaskType.Create_Product, SupermallConstants.Create_new_item,message, count, productID));

			} else if (type == TaskType.Collect_Product) {
				string message=string.Empty;
				int count = 1;
				ProductInfo prod=Inventory.GetProduct(productID);
				FactoryDetails factory=Factory.GetFactoryThatProduces(prod.Id);
				Dictionary<string, MapItemView> items = null;
				// MapItemsOnMap is looked up by the factory type as an int. The value holds the
				// placed views of that type, so a miss leaves items null.
				MapEngine.Instance.MapItemsOnMap.TryGetValue((int)factory.TYPE,out items);
				// No placed factory of this type means nothing can be collected yet, so no task is
				// added.
				if(items==null || (items!=null && items.Count==0))
				{
					return;
				}
				// Only the first placed view is checked. If it is still in the BUILD state, the
				// task is held back until it is built.
				if(items != null && items.Values.First().Item != null && items.Values.First().Item.State == NAVIGATION_STATE.BUILD)
				{
					return;
				}

				// Collect tasks always ask for 1, so the message reads "Collect 1 <product> from
				// <factory>".
				count = 1;
				if (factory != null) {
					message = SupermallConstants.Collect + " " + count + " " + Inventory.getProductNameLocalised (prod.Id) + " " + SupermallConstants.from + " " + Factory.getFactoryName (factory.TYPE);
				} else {
					message = SupermallConstants.Collect + " " + count + " " + Inventory.getProductNameLocalised (prod.Id);
				}
				tasks.Add (new TodoTask(TaskType.Collect_Product,SupermallConstants.Collect_Prodcut,message,count,productID));
			}
		}
	}
	/// <summary>
	/// Reports whether the to-do panel has anything to show. It is true for any pending task,
	/// unapproved friend, waiting gift, an XP value of exactly 2, or any claimable achievement. The
	/// checks short-circuit in that order.
	/// </summary>
	public bool IsAnyTaskAvailable()
	{
		if (tasks.Count > 0) {
			return true;
		} else if (PlayerProfile.UnApporvedFriends.Count > 0) {
			return true;
		} else if (PlayerProfile.GiftFromFriendsList.Count > 0) {
			return true;
		} else if (XP.CurrentXP == 2) {
			return true;
		} else {
			// An achievement is claimable when its count has reached its current Target and it is
			// not yet Claimed, the same test IsAnyAchivementAvailableToCollect uses.
			for (int i = 0; i < achivements.Count; i++) {
				if(achivements[i].CurrentCount >= achivements[i].Target && !achivements[i].Claimed)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// True whenever any achievement tier is ready to claim, regardless of other tasks.
	/// </summary>
	public bool IsAnyAchivementAvailableToCollect()
	{
		for (int i = 0; i < achivements.Count; i++) {
			if (achivements [i].CurrentCount >= achivements [i].Target && !achivements [i].Claimed ) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Fills every SELL_PRODUCTS achievement that is below its target, e.g. 40 of 72 becomes 72 of
	/// 72. It neither sets Claimed nor reports to Google Play, so those entries then show as
	/// claimable.
	/// </summary>
	public void CompleteSELL_PRODUCTSAchivements()
	{
		for (int i = 0; i < achivements.Count; i++) {
			if (achivements [i].Type == TaskType.SELL_PRODUCTS && achivements [i].CurrentCount < achivements [i].Target) {
				achivements [i].CurrentCount = achivements [i].Target;
			}
		}
	}
	/// <summary>
	/// add tasks from level up data
	/// </summary>
	/// <param name="unlocked">Items.</param>
	public void addTask(List<LevelUp.ItemUnlcoked> unlocked)
	{
		//First sort and then add the item task
		unlocked.Sort ();
		for (int i = 0; i < unlocked.Count; i++) {
			LevelUp.ItemUnlcoked item=unlocked[i];
			// Factory unlock: the place count is CountUnlocked, raised to 1 when zero, and the
			// task title is "Place <factory>".
			if (item.Type == ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY) {
				FactoryDetails factory=Factory.GetFactory(item.ItemId);
				string message=string.Empty;
				int placeCount = item.CountUnlocked;
				if(item.CountUnlocked == 0)
				{
					placeCount=1;
					message = SupermallConstants.Place+" 1 " + Factory.getFactoryName (factory.TYPE);

				}else
				{
					placeCount = item.CountUnlocked;
					message = SupermallConstants.Place+" " + item.CountUnlocked + " " + Factory.getFactoryName (factory.TYPE);

				}
				// If a placing task for this factory already exists, it is replaced. The new
				// task's count becomes the remaining capacity, not the unlock count.
				TodoTask task = getTask(item.ItemId,TaskType.Create_Factory);
				if(task!=null)
				{
					int factoryCount=0;
					// TryGetValue leaves factoryCount at 0 when no factory of that type is
					// planted. For example, MaxFactories 3 with one planted gives a count of 2,
					// and none planted gives 3.
					Inventory.Instance.alreadyPlantedFactories.TryGetValue((FACTORY_TYPE)item.ItemId,out factoryCount);
					int totalCnt = factory.MaxFactories - factoryCount;
					placeCount = totalCnt;
					tasks.Remove (task);

				}
				// The new or replacing task is appended, so a replaced factory task moves to the
				// end of the list.
				tasks.Add (new TodoTask (TaskType.Create_Factory,SupermallConstants.Place + " " + Factory.getFactoryName (factory.TYPE),message,placeCount, item.ItemId));

			} else if (item.Type == ITEM_UNLOCK_TYPE.ITEM_TYPE_PRODUCTS) {
				ProductInfo prod=Inventory.GetProduct(item.ItemId);
				// Skips products that already have a create task, so repeated level-ups add no
				// duplicates.
				if (Contains (prod.Id, TaskType.Create_Product)) {
					continue;
				}
				string message=string.Empty;
				int count = 1;
				// Product IDs 49 and 50 never receive a create task from level-up data.
				if (prod.Id == 49 || prod.Id == 50) {
					continue;
				}
				//organic products are removed from tasks so soon product is unlock it make the product to create
				FactoryDetails factory=Factory.GetFactoryThatProduces(prod.Id);
				Dictionary<string, MapItemView> items = null;
				MapEngine.Instance.MapItemsOnMap.TryGetValue((int)factory.TYPE,out items);
				// Like the collect path, a product is skipped when its factory type has no placed
				// views or the product is OrganicCreated.
				if(items==null || (items!=null && items.Count==0  || prod.OrganicCreated))
				{
					continue;
				}
				// A producing factory whose first placed view is still in BUILD state gets no
				// create task yet.
				if(items != null && items.Values.First().Item != null && (items.Values.First().Item).State == NAVIGATION_STATE.BUILD)
				{
					continue;
				}

				if (factory != null) {
					message = SupermallConstants.Create + " " + Inventory.getProductNameLocalised (prod.Id) + " " + SupermallConstants.from + " " + Factory.getFactoryName (factory.TYPE);
				} else {
					message = SupermallConstants.Create + " " + Inventory.getProductNameLocalised (prod.Id);
				}
				tasks.Add (new TodoTask(TaskType.Create_Product,SupermallConstants.Create_new_item,message,count,item.ItemId));

			} else if (item.Type == ITEM_UNLOCK_TYPE.ITEM_TYPE_Decorative) {
				// Only decorative ID 16 gets a task, and only while XP.CurrentXP is below 4. Every
				// other decorative unlock is ignored.
				if (item.ItemId == 16 && XP.CurrentXP < 4) {
					// Contains matches any decorative task regardless of ID, so at most one
					// decorative task exists.
					if (Contains (item.ItemId, TaskType.Create_DeCoratve)) {
						continue;
					}
					string message=string.Empty;
					int count = 1;
					DecorativeDetails deco=Decoratives.GetDecorative((Decorative_type)item.ItemId);
					Dictionary<string, MapItemView> item_de = null;
					MapEngine.Instance.MapItemsOnMap.TryGetValue((int)FACTORY_TYPE.DECORATIVE,out item_de);
					// Any decorative already on the map means the player has decorated, so no task
					// is added.
					if(item_de!=null && item_de.Count>0)
					{
						continue;
					}
					// If no DecorativeDetails is found, the task is still added, with an empty
					// message.
					if (deco != null) {
						message = SupermallConstants.Decorate_Your_Village_with + " " + Decoratives.getDecorativeName (deco.TYPE);
					}
					tasks.Add (new TodoTask(TaskType.Create_DeCoratve,SupermallConstants.Decorate_Village,message,count,item.ItemId));
				}
			}
		}
		// The map's badge count is refreshed once after all items are processed, and only in the
		// map scene.
		if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
			MapEngine.Instance.disableSocialUiCount (-1);
		}
	}


	/// <summary>
	/// Decorative tasks match on type alone. For example, if the list holds a decorative task for
	/// ID 16, Contains(5, Create_DeCoratve) is true. Every other type needs both type and item ID
	/// to match.
	/// </summary>
	public bool Contains(int itemid,TaskType type)
	{
		for (int j = 0; j < tasks.Count; j++) {
			TodoTask task = tasks [j];
			if (task.Type == TaskType.Create_DeCoratve) {
				// This test can only succeed when the requested type is Create_DeCoratve, so a
				// decorative task never matches a product or factory query.
				if (task.Type == type) {
					return true;
				}
			}else if(task.Type==type && task.itemID==itemid)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns the first task matching type and item ID exactly, or null. Unlike Contains, it
	/// treats decoratives no differently, so the two can disagree for decorative queries.
	/// </summary>
	public TodoTask getTask(int itemid,TaskType type)
	{
		for (int j = 0; j < tasks.Count; j++) {
			TodoTask task = tasks [j];
			if(task.Type==type && task.itemID==itemid)
			{
				return task;
			}
		}
		return null;
	}
	/// <summary>
	/// Removes only the first task matching item ID and type. Any duplicates stay, and no match
	/// leaves the list as it was.
	/// </summary>
	public void RemoveTask(int itemID,TaskType type)
	{
		for (int j = 0; j < tasks.Count; j++) {
			TodoTask task = tasks [j];
			if (task.itemID == itemID && task.Type == type) {
				tasks.Remove (task);
				break;
			}
		}
	}
	/// <summary>
	/// Applies one unit of progress. Factory and collect tasks lower their Target by one and are
	/// removed at zero, e.g. a place task of 2 needs two calls. Create and decorative tasks are
	/// removed outright. The count argument is not read.
	/// </summary>
	public void updateTask(int itemId,TaskType type,int count)
	{
		if (type == TaskType.Create_Factory) {
			for (int i = 0; i < getInstance().Tasks.Count; i++) {
				TodoTask task = getInstance().Tasks [i];
				if (task.Type == TaskType.Create_Factory && task.itemID == itemId) {
					task.Target--;
					if (task.Target <= 0) {
						getInstance().Tasks.Remove (task);
					}
					break;
				}
			}
		} else if (type == TaskType.Create_Product) {
			// The flag is cleared whenever product 43 is reported, even if no matching create task
			// exists.
			if (itemId == 43) {//to prevent from showing create cream in to do tutoril steps
				MapEngine.isCreateCreamFtueShow = false;
			}
			getInstance ().RemoveTask (itemId, type);
		} else if (type == TaskType.Collect_Product) {
			// Uses the same list as getInstance().Tasks, since this is the single shared handler.
			for (int i = 0; i < Tasks.Count; i++) {
				TodoTask task = getInstance().Tasks[i];
				if (task.Type == TaskType.Collect_Product && task.itemID == itemId) {
					task.Target--;
					if (task.Target <= 0) {
						getInstance ().Tasks.Remove (task);
					}
					break;
				}
			}
		} else if (type == TaskType.Create_DeCoratve) {
			getInstance ().RemoveTask (itemId, type);
		}
		// The badge refresh runs in the map scene on every call, whether or not a task was found.
		if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
			MapEngine.Instance.disableSocialUiCount (-1);
		}
	}
	/// <summary>
	/// Adds count to the first achievement matching item ID and type. Once an unclaimed one reaches
	/// its target in the map scene, it is reported to Google Play once, and GAchUnlocked blocks
	/// repeat reports.
	/// </summary>
	public void updateAchivement(int itemID,TaskType type,int count)
	{
		bool unlockGoogleAchievement = false;
		for (int i = 0 ;i< achivements.Count; i++) {
			AchiveMent achiv = achivements [i];
			if (achiv.itemID == itemID && achiv.Type == type) {
				achiv.CurrentCount += count;
				// Example: The Milk Man at 24 of 25, with count 1, reaches 25. It becomes
				// claimable even outside the map scene, but is reported only in the map scene.
				if (!achiv.Claimed && achiv.CurrentCount>=achiv.Target) {
					unlockGoogleAchievement = true;
					// Outside the map scene GAchUnlocked stays false, so
					// unlockGoogleAchivementsAchivements can send the report later.
					if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME) && !achiv.GAchUnlocked) {
						Singleton<GooglePlaySericesHandler>.Instance.IncreamentAchivement (achiv.ID, achiv.TarrgetIndex);
						achiv.GAchUnlocked = true;
					}

				}
				break;
			}
		}
		// The badge refresh happens only when some unclaimed achievement reached its target in
		// this call.
		if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME) && unlockGoogleAchievement) {
			MapEngine.Instance.disableSocialUiCount (-1);
		}
	}
	/// <summary>
	/// Catch-up pass that reports every reached, unclaimed and not yet reported achievement to
	/// Google Play, then marks it so it is not sent twice.
	/// </summary>
	public void unlockGoogleAchivementsAchivements()
	{
		for (int i = 0; i < achivements.Count; i++) {
			AchiveMent achiv = achivements [i];
			if (!achiv.GAchUnlocked && !achiv.Claimed && achiv.CurrentCount >= achiv.Target) {
				Singleton<GooglePlaySericesHandler>.Instance.IncreamentAchivement (achiv.ID, achiv.TarrgetIndex);
				achiv.GAchUnlocked = true;
			}
		}
	}
	/// <summary>
	/// Advances the tier index of matching achievements. With three tiers, index 0 becomes 1 and
	/// then 2 with GAchUnlocked cleared each time, so a report can fire again. Reaching 3 (the tier
	/// count) sets Claimed and stops the loop.
	/// </summary>
	public void RemoveAchivement(int itemID,TaskType type)
	{
		AchiveMent ach=null;
		for (int i = 0 ;i< achivements.Count; i++) {
			AchiveMent achiv = achivements [i];
			if (achiv.itemID == itemID && achiv.Type == type) {
				achiv.TarrgetIndexIncrement ();
				if (achiv.TarrgetIndex >= achiv.TargetLength) {
					achiv.Claimed = true;
					break;
				} else {
					achiv.GAchUnlocked = false;
				}
			}
		}
		if (ach != null) {
			achivements.Remove (ach);
		}
		// The badge refresh runs only in the map scene, only when something is still pending, and
		// only when no achievement is claimable.
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && getInstance().IsAnyTaskAvailable() && !getInstance().IsAnyAchivementAvailableToCollect()) {
			MapEngine.Instance.disableSocialUiCount (-1);
		}
	}
	/// <summary>
	/// Builds the localized description for an achievement from shared word constants. Outside
	/// Hindi the order is "Create &lt;product&gt; from &lt;factory&gt;". Harvest, sell and apple
	/// entries return single phrases, and unknown IDs return the generic Achievements text.
	/// </summary>
	public static string getAchivementsMessege (ACHIVEMENT_ID id) {
        if (!LocalizationManager.Language.Equals ("Hindi")) {
			switch (id) {
			case ACHIVEMENT_ID.Anytime_Rolls:
				return SupermallConstants.Create+" "+SupermallConstants.Strawberry_Roll+" "+SupermallConstants.from+" "+SupermallConstants.Bakery;
			case ACHIVEMENT_ID.Apple_Tycoon:
				return SupermallConstants.Collect_Apples;
			case ACHIVEMENT_ID.Bakers_Dream:
				return SupermallConstants.Create+" "+SupermallConstants.Bagel+" "+SupermallConstants.from+" "+SupermallConstants.Bakery;
			case ACHIVEMENT_ID.Burger_Mania:
				return SupermallConstants.Create+" "+SupermallConstants.Cheese_Burger+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.Butter_king:
				return SupermallConstants.Create+" "+SupermallConstants.Butter+" "+SupermallConstants.from+" "+SupermallConstants.Dairy;
			case ACHIVEMENT_ID.Buttons_and_Bows:
				return SupermallConstants.Create+" "+SupermallConstants.Suit+" "+SupermallConstants.from+" "+SupermallConstants.Tailor_Factory;
			case ACHIVEMENT_ID.Captain_Hats:
				return SupermallConstants.Create+" "+SupermallConstants.Hat+" "+SupermallConstants.from+" "+SupermallConstants.Tailor_Factory;
			case ACHIVEMENT_ID.Classy_Boutique:
				return SupermallConstants.Create+" "+SupermallConstants.Dress+" "+SupermallConstants.from+" "+SupermallConstants.Tailor_Factory;
			case ACHIVEMENT_ID.Cookie_Lover:
				return SupermallConstants.Create+" "+SupermallConstants.Cookies+" "+SupermallConstants.from+" "+SupermallConstants.Bakery;
			case ACHIVEMENT_ID.Crunchy_Nachos:
				return SupermallConstants.Create+" "+SupermallConstants.Nachos+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.Delicious_surprise:
				return SupermallConstants.Create+" "+SupermallConstants.Strawberry_Shake+" "+SupermallConstants.from+" "+SupermallConstants.Icecream_Factory;
			case ACHIVEMENT_ID.Dream_Pies:
				return SupermallConstants.Create+" "+SupermallConstants.Apple_Pie+" "+SupermallConstants.from+" "+SupermallConstants.Pastry_Factory;
			case ACHIVEMENT_ID.Famous_Frozen_Yogurt:
				return SupermallConstants.Create+" "+SupermallConstants.Frozon_Yogurt+" "+SupermallConstants.from+" "+SupermallConstants.Icecream_Factory;
			case ACHIVEMENT_ID.Frozen_King:
				return SupermallConstants.Create+" "+SupermallConstants.Icecream+" "+SupermallConstants.from+" "+SupermallConstants.Icecream_Factory;
			case ACHIVEMENT_ID.Frozen_Treat:
				return SupermallConstants.Create+" "+SupermallConstants.Popsicle+" "+SupermallConstants.from+" "+SupermallConstants.Icecream_Factory;
			case ACHIVEMENT_ID.Fry_Guy:
				return SupermallConstants.Create+" "+SupermallConstants.Fries+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.King_of_Cream:
				return SupermallConstants.Create+" "+SupermallConstants.Cream+" "+SupermallConstants.from+" "+SupermallConstants.Dairy;
			case ACHIVEMENT_ID.Lovely_Cakes:
				return SupermallConstants.Create+" "+SupermallConstants.Pastry+" "+SupermallConstants.from+" "+SupermallConstants.Pastry_Factory;
			case ACHIVEMENT_ID.PopCorn_Magician:
				return SupermallConstants.Create+" "+SupermallConstants.Popcorn+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.Quick_Snack:
				return SupermallConstants.Create+" "+SupermallConstants.Baked_Potato_Wrap+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.Sandwitch_Spot:
				return SupermallConstants.Create+" "+SupermallConstants.Sandwich+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.Smart_Seller:
				return SupermallConstants.Sell_products;
			case ACHIVEMENT_ID.Snack_Attack:
				return SupermallConstants.Create+" "+SupermallConstants.Baked_Potato+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.Strawbery_Farmer:
				return SupermallConstants.Harvest_Strawberry;
			case ACHIVEMENT_ID.Style_Icon:
				return SupermallConstants.Create+" "+SupermallConstants.Shirt+" "+SupermallConstants.from+" "+SupermallConstants.Tailor_Factory;
			case ACHIVEMENT_ID.Sweetie_Bites:
				return SupermallConstants.Create+" "+SupermallConstants.Cheese_Cake+" "+SupermallConstants.from+" "+SupermallConstants.Pastry_Factory;
			case ACHIVEMENT_ID.Tasty_Bite:
				return SupermallConstants.Create+" "+SupermallConstants.Bread+" "+SupermallConstants.from+" "+SupermallConstants.Bakery;
			case ACHIVEMENT_ID.The_Apple_Blender:
				return SupermallConstants.Create+" "+SupermallConstants.Apple_Juice+" "+SupermallConstants.from+" "+SupermallConstants.Icecream_Factory;
			case ACHIVEMENT_ID.The_Art_of_Muffin:
				return SupermallConstants.Create+" "+SupermallConstants.Muffin+" "+SupermallConstants.from+" "+SupermallConstants.Pastry_Factory;
			case ACHIVEMENT_ID.The_Berry_Boutique:
				return SupermallConstants.Create+" "+SupermallConstants.Strawbery_jam+" "+SupermallConstants.from+" "+SupermallConstants.Snack_Factory;
			case ACHIVEMENT_ID.The_Milk_Man:
				return SupermallConstants.Create+" "+SupermallConstants.Milk+" "+SupermallConstants.from+" "+SupermallConstants.Cowshed;
			case ACHIVEMENT_ID.Twist_Toppings:
				return SupermallConstants.Create+" "+SupermallConstants.Pizza+" "+SupermallConstants.from+" "+SupermallConstants.Bakery;
			case ACHIVEMENT_ID.Ultimate_Harvester:
				return SupermallConstants.Become_a_Harvester;
			case ACHIVEMENT_ID.Yogurt_City:
				return SupermallConstants.Create+" "+ SupermallConstants.Yogurt+" "+SupermallConstants.from+" "+SupermallConstants.Dairy;
			case ACHIVEMENT_ID.Yummy_Dairy:
				return SupermallConstants.Create+" "+ SupermallConstants.Strawberry_Yogurt+" "+SupermallConstants.from+" "+SupermallConstants.Dairy;
			default:
				return SupermallConstants.Achievements;
			}
		} else {
			// The Hindi branch uses the same words in reversed order, "<factory> from <product>
			// Create", to suit Hindi word order. The single-phrase cases are the same as in the
			// other branch.
			switch (id) {
			case ACHIVEMENT_ID.Anytime_Rolls:
				return SupermallConstants.Bakery+" "+SupermallConstants.from+" "+SupermallConstants.Strawberry_Roll+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Apple_Tycoon:
				return SupermallConstants.Collect_Apples;
			case ACHIVEMENT_ID.Bakers_Dream:

				return SupermallConstants.Bakery+" "+SupermallConstants.from+" "+SupermallConstants.Bagel+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Burger_Mania:
                return SupermallConstants.Snack_Factory +" " + SupermallConstants.from+" "+SupermallConstants.Cheese_Burger + " " + SupermallConstants.Create;
			case ACHIVEMENT_ID.Butter_king:
				return SupermallConstants.Dairy+" "+SupermallConstants.from+" "+SupermallConstants.Butter+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Buttons_and_Bows:
				return SupermallConstants.Tailor_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Suit+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Captain_Hats:
				return SupermallConstants.Tailor_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Hat+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Classy_Boutique:
				return SupermallConstants.Tailor_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Dress+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Cookie_Lover:
				return SupermallConstants.Bakery+" "+SupermallConstants.from+" "+SupermallConstants.Cookies+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Crunchy_Nachos:
				return SupermallConstants.Snack_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Nachos+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Delicious_surprise:
				return SupermallConstants.Icecream_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Strawberry_Shake+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Dream_Pies:
				return SupermallConstants.Pastry_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Apple_Pie+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Famous_Frozen_Yogurt:
				return SupermallConstants.Icecream_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Frozon_Yogurt+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Frozen_King:
				return SupermallConstants.Icecream_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Icecream+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Frozen_Treat:
				return SupermallConstants.Icecream_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Popsicle+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Fry_Guy:
				return SupermallConstants.Snack_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Fries+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.King_of_Cream:
				return SupermallConstants.Dairy+" "+SupermallConstants.from+" "+SupermallConstants.Cream+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Lovely_Cakes:
				return SupermallConstants.Pastry_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Pastry+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.PopCorn_Magician:
				return SupermallConstants.Snack_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Popcorn+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Quick_Snack:
				return SupermallConstants.Snack_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Baked_Potato_Wrap+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Sandwitch_Spot:
				return SupermallConstants.Snack_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Sandwich+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Smart_Seller:
				return SupermallConstants.Sell_products;
			case ACHIVEMENT_ID.Snack_Attack:
				return SupermallConstants.Snack_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Baked_Potato+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Strawbery_Farmer:
				return SupermallConstants.Harvest_Strawberry;
			case ACHIVEMENT_ID.Style_Icon:
				return SupermallConstants.Tailor_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Shirt+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Sweetie_Bites:
				return SupermallConstants.Pastry_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Cheese_Cake+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Tasty_Bite:
				return SupermallConstants.Bakery+" "+SupermallConstants.from+" "+SupermallConstants.Bread+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.The_Apple_Blender:
				return SupermallConstants.Icecream_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Apple_Juice+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.The_Art_of_Muffin:
				return SupermallConstants.Pastry_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Muffin+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.The_Berry_Boutique:
				return SupermallConstants.Snack_Factory+" "+SupermallConstants.from+" "+SupermallConstants.Strawbery_jam+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.The_Milk_Man:
				return SupermallConstants.Cowshed+" "+SupermallConstants.from+" "+SupermallConstants.Milk+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Twist_Toppings:
				return SupermallConstants.Bakery+" "+SupermallConstants.from+" "+SupermallConstants.Pizza+" "+SupermallConstants.Create;
			case ACHIVEMENT_ID.Ultimate_Harvester:
				return SupermallConstants.Become_a_Harvester;
			case ACHIVEMENT_ID.Yogurt_City:
				return SupermallConstants.Dairy+" "+SupermallConstants.from+" "+ SupermallConstants.Yogurt+" "+SupermallConstants.Create ;
			case ACHIVEMENT_ID.Yummy_Dairy:
				return SupermallConstants.Dairy+" "+SupermallConstants.from+" "+ SupermallConstants.Strawberry_Yogurt+" "+SupermallConstants.Create ;
			default:
				return SupermallConstants.Achievements;
			}
		}
	        
	}

	/// <summary>
	/// Maps each achievement ID to its localized title constant. The title does not depend on
	/// language branching, and unknown IDs fall back to the generic Achievements text.
	/// </summary>
	public static string getAchivementsTitle (ACHIVEMENT_ID id) {
		switch (id) {
		case ACHIVEMENT_ID.Anytime_Rolls:
			return SupermallConstants.Anytime_Rolls;
		case ACHIVEMENT_ID.Apple_Tycoon:
			return SupermallConstants.Apple_Tycoon;
		case ACHIVEMENT_ID.Bakers_Dream:
			return SupermallConstants.Bakers_Dream;
		case ACHIVEMENT_ID.Burger_Mania:
			return SupermallConstants.Burger_Mania;
		case ACHIVEMENT_ID.Butter_king:
			return SupermallConstants.Butter_king;
		case ACHIVEMENT_ID.Buttons_and_Bows:
			return SupermallConstants.Buttons_and_Bows;
		case ACHIVEMENT_ID.Captain_Hats:
			return SupermallConstants.Captain_Hats;
		case ACHIVEMENT_ID.Classy_Boutique:
			return SupermallConstants.Classy_Boutique;
		case ACHIVEMENT_ID.Cookie_Lover:
			return SupermallConstants.Cookie_Lover;
		case ACHIVEMENT_ID.Crunchy_Nachos:
			return SupermallConstants.Crunchy_Nachos;
		case ACHIVEMENT_ID.Delicious_surprise:
			return SupermallConstants.Delicious_surprise;
		case ACHIVEMENT_ID.Dream_Pies:
			return SupermallConstants.Dreamy_Pies;
		case ACHIVEMENT_ID.Famous_Frozen_Yogurt:
			return SupermallConstants.Famous_Frozen_Yogurt;
		case ACHIVEMENT_ID.Frozen_King:
			return SupermallConstants.Frozen_King;
		case ACHIVEMENT_ID.Frozen_Treat:
			return SupermallConstants.Frozen_Treat;
		case ACHIVEMENT_ID.Fry_Guy:
			return SupermallConstants.Fry_Guy;
		case ACHIVEMENT_ID.King_of_Cream:
			return SupermallConstants.King_of_Cream;
		case ACHIVEMENT_ID.Lovely_Cakes:
			return SupermallConstants.Lovely_Cakes;
		case ACHIVEMENT_ID.PopCorn_Magician:
			return SupermallConstants.Pop_Corn_Magician;
		case ACHIVEMENT_ID.Quick_Snack:
			return SupermallConstants.Quick_Snack;
		case ACHIVEMENT_ID.Sandwitch_Spot:
			return SupermallConstants.Sandwich_Spot;
		case ACHIVEMENT_ID.Smart_Seller:
			return SupermallConstants.Smart_Seller;
		case ACHIVEMENT_ID.Snack_Attack:
			return SupermallConstants.Snack_Attack;
		case ACHIVEMENT_ID.Strawbery_Farmer:
			return SupermallConstants.Strawberry_Farmer;
		case ACHIVEMENT_ID.Style_Icon:
			return SupermallConstants.Style_Icon;
		case ACHIVEMENT_ID.Sweetie_Bites:
			return SupermallConstants.Sweetie_Bites;
		case ACHIVEMENT_ID.Tasty_Bite:
			return SupermallConstants.Tasty_Bite;
		case ACHIVEMENT_ID.The_Apple_Blender:
			return SupermallConstants.The_Apple_Blender;
		case ACHIVEMENT_ID.The_Art_of_Muffin:
			return SupermallConstants.The_Art_of_Muffin;
		case ACHIVEMENT_ID.The_Berry_Boutique:
			return SupermallConstants.The_Berry_Boutique;
		case ACHIVEMENT_ID.The_Milk_Man:
			return SupermallConstants.The_Milk_Man;
		case ACHIVEMENT_ID.Twist_Toppings:
			return SupermallConstants.Twist_Toppings;
		case ACHIVEMENT_ID.Ultimate_Harvester:
			return SupermallConstants.Ultimate_Harvester;
		case ACHIVEMENT_ID.Yogurt_City:
			return SupermallConstants.Yogurt_City;
		case ACHIVEMENT_ID.Yummy_Dairy:
			return SupermallConstants.Yummy_Dairy;
		default:
			return SupermallConstants.Achievements;
		}

	}

}
