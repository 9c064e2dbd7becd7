/*
 * Runs the map scene: it builds a view for each saved map item, keeps those views in a registry,
 * and drives moving, buying, flipping and storing items with the pointer. Start waits for game
 * data, then starts Load. Load instantiates a prefab per MapItem and registers it in mapItemsOnMap
 * under ItemId, then under UniqueId. Update turns a press into either a drag of the current
 * menuItem or, after a short still hold on an editable item, edit mode through MapItemForBuy.
 * EditConfirm, EditCancel and EditStore end an edit by writing collision cells and resetting
 * menuItem and MapMode. LateUpdate then forwards CustomLateUpdate to every registered view each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IsoTools;
using SimpleJSON;
using Facebook.Unity;
using System.Text;
using System.IO;
using Stores;
using Assets.SimpleLocalization;
using Game;

/*
 *  This is the main class of the game in which all heavy lifting is done. The entire Map is called MapEngine.
 */

public class MapEngine : MonoBehaviour {
	
	/// <summary>
	/// Set by EditConfirm when the first dairy is placed. While true, a press in Update no longer
	/// hides the time, input and product panels.
	/// </summary>
	public static bool isCreateCreamFtueShow = false;
	/// <summary>
	/// Assigned in Awake, so Instance is null for any caller that runs before this component wakes.
	/// </summary>
	private static MapEngine instance;
    public GameObject luckyWheelObject;
	public GameObject barn,socialCountBg,editOkhandObject,factoryBtnHandObject,dummyFactoryBtnObject,supermallLeaf,decoraticveNewObject;
	public UIEffectHandler uiEffect;
	public EffectHandler effect,puffEffect;
	public GameObject socialButtonObject,advertisementsButton,socialButtonHandObject,dummyImageSocial;
	public Text socialHelpText, advertisementHandText;
	public GameObject AdvertisementsBtnHandObject;
	public Image settingBttonBG,settingBttonIcon,socialBttonBG,socialBttonIcon,BuildBttonBG,BuildBttonIcon;
	/// <summary>
	/// Cleared by disableINputAndTimeUi whenever the map's item panels are hidden.
	/// </summary>
	private MapItemView selectedItemview;

	/// <summary>
	/// Row and column offered first by getNewLocationForPlantingFactory when no decorative is on
	/// the map yet. The method returns this same array instance, so a write to its result changes
	/// this field.
	/// </summary>
	public static int[] firstDecorativeLocations = new int[]{34,47};
	/// <summary>
	/// Target layout filled by setJson, keyed "row_col" and holding only tiles whose typeUsed is
	/// not NONE. isCompletedDecorativeTask looks up the registered decorative views with these same
	/// keys.
	/// </summary>
	public static Dictionary<string ,TileData> decoraticeInfo = new Dictionary<string ,TileData>();
	/// <summary>
	/// Directory prefix that LoadJson joins with fileName to find the layout file.
	/// </summary>
	public static readonly string FilePath = @"F:\SuperMarket\DecorativeExport\";
	/// <summary>
	/// Prefab table entry: the factory type, plus the decorative kind for decoratives, mapped to
	/// the view prefab that GetFactoryObject hands back for instantiation.
	/// </summary>
	[System.Serializable]
	public struct FactoryObj
	{
		public Decorative_type decorativeType; 
		public FACTORY_TYPE type;
		public MapItemView gameObject;
	}

	/// <summary>
	/// Searched in order by GetFactoryObject. The first entry doubles as the fallback when nothing
	/// matches, so the array must not be empty.
	/// </summary>
	public FactoryObj[] Factories;

	public Text factoryCount;
	public GameObject FactoryIcon;
	public Button editCancelButton, flipButton;
	public Animator editMenuAnimator;
	public MapItemView menuItem;
	/// <summary>
	/// Row and column (in x and y) the item held when editing began. ResetEditChange moves the item
	/// back here when an edit is cancelled.
	/// </summary>
	private Vector2 editModeItem;
	public MapItemView[] DefaultFactory;
	public DefaultItemOnMap[] DefaultFactoryMap;
	/// <summary>
	/// Whether a held pointer moves menuItem in Update. It is set when a press lands on the item,
	/// and cleared on a two-finger touch or on a press elsewhere in edit mode.
	/// </summary>
	public bool dragMenuItem;
	/// <summary>
	/// Bit mask for the buy layer, built in onStartCoroutine. It stays zero until then, so BUY-mode
	/// raycasts before that hit nothing.
	/// </summary>
	private LayerMask buyLayer;
	/// <summary>
	/// Two-level registry: item id, then unique id, then the view. Default scene factories are
	/// keyed by their FactoryType name instead of a unique id. Adds skip keys that are already
	/// present, so the first view registered under a key wins.
	/// </summary>
	private Dictionary<int,Dictionary<string, MapItemView>> mapItemsOnMap = new Dictionary<int, Dictionary<string, MapItemView>>();
	public Dictionary<int,Dictionary<string, MapItemView>> MapItemsOnMap {
		get{ 
			return mapItemsOnMap;
		}
	}
	
	/// <summary>
	/// Tint for each footprint cell while dragging: blocked cells get NotAvailableCellColor and
	/// free ones AvailableCellColor, applied only when the footprint as a whole is invalid.
	/// </summary>
	public Color NotAvailableCellColor,
		AvailableCellColor;

	/// <summary>
	/// Time of the press on an editable item. CanGoForEdit requires the hold to last more than 0.2
	/// s past this.
	/// </summary>
	float StartTime;

	void Awake()
	{
		instance = this;
	}
	public MapItemView SelectedMapItemView {
		get {
			return selectedItemview;
		}
		set {
			selectedItemview = value;
		}
	}

	/// <summary>
	/// True while the social button's pointing hand is visible and the create-item help has not
	/// been shown yet.
	/// </summary>
	public bool isShowingHelpForToDo()
	{
		return socialButtonHandObject.activeSelf && !Singleton<FtueManager>.Instance.CreateItemHelpShown ;
	}

	//This function instantiate the effect form the effect gameobject ASSiGns the position ,size and name to it then set active and start new effect.
	//this functon is called when the factory is plantended .
	public void showEffect(Vector3 postion,int effectId,float size = 1.5f)
	{
			// With no effect prefab assigned, the call does nothing.
			if (effect != null) {
				EffectHandler effectInstance = Instantiate<EffectHandler> (effect);
				effectInstance.transform.position = postion;
				effectInstance.transform.localScale = new Vector3 (size, size, size);
				effectInstance.gameObject.SetActive (true);
				effectInstance.changeEffect (effectId);
			}
	}

	/// <summary>
	/// One vector reused across calls, so scaling the puff allocates nothing.
	/// </summary>
	private Vector3 puffeEffectScaleVector = new Vector3();
	public void showPuffEffect(Vector3 postion,int effectId = 0 ,int size = 10)
	{
		// size picks the uniform scale: 2 gives 0.2, 4 gives 0.4, 7 gives 0.7, and any other
		// value, the default 10 included, gives 1. EditConfirm and ResetEditChange map a footprint
		// width of 1, 2 or larger to 2, 4 or 7.
		if (size == 2) {
			puffeEffectScaleVector.x = 0.2f;
			puffeEffectScaleVector.y = 0.2f;
			puffeEffectScaleVector.z = 0.2f;
		} else if (size == 4) {
			puffeEffectScaleVector.x = 0.4f;
			puffeEffectScaleVector.y = 0.4f;
			puffeEffectScaleVector.z = 0.4f;
		}else if (size == 7) {
			puffeEffectScaleVector.x = 0.7f;
			puffeEffectScaleVector.y = 0.7f;
			puffeEffectScaleVector.z = 0.7f;
		}else{
			puffeEffectScaleVector = Vector3.one;
		}
		// Each call makes a fresh copy of the puff template and plays the planted sound, whatever
		// effectId is.
		EffectHandler effectInstance = Instantiate<EffectHandler> (puffEffect);
		effectInstance.transform.position = postion;
		effectInstance.transform.localScale = puffeEffectScaleVector;
		effectInstance.gameObject.SetActive (true);
		effectInstance.changeEffect (effectId);
		SoundManager.Play(SOUND.FACTORY_PLANTED);
	}

	public void showUIEffect(Vector3 postion,Vector3 scale,int effectID)
	{
		UIEffectHandler effectInstance = Instantiate<UIEffectHandler> (uiEffect);
		// The copy is parented beside the template so that it renders in the same UI hierarchy.
		// The animator's State integer then selects the effect.
		effectInstance.transform.parent = uiEffect.transform.parent;
		effectInstance.transform.localScale = scale;
		effectInstance.transform.position = postion;
		effectInstance.gameObject.SetActive (true);
		effectInstance.animator.SetInteger (SupermallConstants.State, effectID);
	}

	public static MapEngine Instance
	{
	get{
		return instance;
		}
	}

	/// <summary>
	/// Updates the build button badge. With the HUD disabled it hides the badge and returns before
	/// the decorative marker is touched. The count shows only when it is positive and the day is
	/// past 1. openBuildOption hides the badge again and opens the plant page at once.
	/// </summary>
	public void setFactoryCount(int count,bool openBuildOption = false,int showNewDecoratives = -1)
	{
		if (UIManager.disableHud) {
			FactoryIcon.SetActive(false);
			return;
		}
		if (count > 0 && XP.CurrentDAY > 1) {
			FactoryIcon.SetActive (true);
			factoryCount.text = count.ToString ();
			factoryCount.font = Localise.getFont ();
			FactoryIcon.transform.parent.gameObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 0);
			if(openBuildOption)
			{
				FactoryIcon.SetActive(false);
				UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
			}
		} else if (FactoryIcon) {
			FactoryIcon.SetActive (false);
			FactoryIcon.transform.parent.gameObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 0);
		}


		// The new-decoratives marker appears only when there are new decoratives and
		// showNewDecoratives is left at -1. Passing any other value hides it.
		int newDecorativeCount = Decoratives.Instance.getNewUnlockedFacotryCount (true);
		if(newDecorativeCount >0 && showNewDecoratives == -1)
		{
			if(decoraticveNewObject){
				decoraticveNewObject.SetActive(true);
			}
		}else if(decoraticveNewObject){
			decoraticveNewObject.SetActive(false);
		}
	}

	public void disableFactoryCount()
	{
		// Blanks the badge text and hides the icon. Only a UnityException is caught and logged;
		// other exceptions propagate.
		try{
			if (factoryCount != null) {
				factoryCount.text = string.Empty;
				factoryCount.font = Localise.getFont ();
				FactoryIcon.SetActive (false);
			}
		} catch (UnityException exc){Debug.Log(string.Empty+exc.Message);}
	}
	
	public MapItemView getMapItemView {
		get{ return menuItem;}
		set{ menuItem = value;}
	}

	public MapInfo Map {
		get{ return MapInfo.Instance;}
	}

	/// <summary>
	/// Linear search for an entry that matches both the factory type and the decorative kind.
	/// Non-decoratives match with the default NONE. With no match it returns Factories[0] rather
	/// than failing, so a missing entry instantiates the first prefab.
	/// </summary>
	public FactoryObj GetFactoryObject(FACTORY_TYPE type,Decorative_type d_type = Decorative_type.NONE)
	{
		for (int i = 0; i < Factories.Length; i++) {
			if(Factories[i].type == type && d_type == Factories[i].decorativeType)
				return Factories[i];
		}
		return Factories [0];
	}
	/// <summary>
	/// Registers a scene-placed default factory under the key made from its FactoryType name, so
	/// each type holds at most one default view. It then sets the factory's animator to FINISHED.
	/// </summary>
	private void addDefaultItem(int index)
	{
		Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
		bool isSucessfull = Instance.MapItemsOnMap.TryGetValue ((int)DefaultFactory [index].FactoryType, out items);
		if (isSucessfull) {
			if( ! items.ContainsKey(DefaultFactory[index].FactoryType.ToString())){
				items.Add (DefaultFactory[index].FactoryType.ToString(), DefaultFactory[index]);
			}
		} else {
			items = new Dictionary<string, MapItemView>();
			items.Add (DefaultFactory[index].FactoryType.ToString(),DefaultFactory[index]);
			Instance.MapItemsOnMap.Add ((int)DefaultFactory[index].FactoryType,items);
		}
		if (DefaultFactory [index].FactoryModeAnim) {

			DefaultFactory [index].FactoryModeAnim.SetInteger (SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
		}
	}

	/// <summary>
	/// Rebuilds decoraticeInfo from a JSON array of tiles, keyed "row_col". A duplicate key or bad
	/// data throws inside the loop and is only logged, which leaves the dictionary holding the
	/// tiles read before the failure.
	/// </summary>
	public void setJson(string json)
	{
		try{
			decoraticeInfo.Clear();
			JSONArray tiles = JSON.Parse(json).AsArray;
			for (int counter=0; counter < tiles.Count; counter++)
			{
				TileData tileData = new TileData();
				tileData.SetJson(tiles[counter]);
				// Tiles with no decorative type are dropped, so they place no requirement on
				// isCompletedDecorativeTask.
				if(tileData.typeUsed!=Decorative_type.NONE)
				   decoraticeInfo.Add(tileData.row+"_"+tileData.col,tileData);

			}
		}catch(System.Exception exp){UnityEngine.Debug.Log("Exception "+exp.Message);}
	}

	/// <summary>
	/// Reads the whole layout file and hands it to setJson. If opening or reading fails, setJson is
	/// not called, so decoraticeInfo keeps its previous contents.
	/// </summary>
	public void LoadJson()
	{
		try{
		string json = string.Empty;
		using(StreamReader sr = new StreamReader(FilePath + fileName))
		{
			json = sr.ReadToEnd();
		}
		setJson(json);
		}catch(System.Exception exp){UnityEngine.Debug.Log("Exception "+exp.Message);}
	}

	string fileName = "dec.txt";
	/// <summary>
	/// Coroutine that builds the map. The order of its steps matters: default factories and their
	/// collision cells come first, then first-load pooling, then saved items one per short wait,
	/// and last the HUD buttons. loadingComplete stays false until the very end.
	/// </summary>
	private IEnumerator Load()
	{
		if (FtueManager.isLoadingForTheFirstTime) {
			Singleton<GooglePlaySericesHandler>.Instance.login (false);
		}

		LoadingGame.loadingComplete = false;
		disableINputAndTimeUi ();
		// Progress per saved item, sharing 75 percent among them: 15 items add 5 each. With no
		// items the float division gives infinity, but the value is only used inside the per-item
		// loop, which then never runs.
		float adder = 75f/Map.ItemsOnMap.Count;

		// For each default factory, the animator is set to FINISHED and the factory is registered.
		// Its type is also added to the sound manager's list, and its ambient sound played, once
		// per type.
		for (int i = 0; i < DefaultFactory.Length; i++) {
			if(DefaultFactory[i].FactoryModeAnim != null)
			DefaultFactory[i].FactoryModeAnim.SetInteger (SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
			if(DefaultFactory[i])
				addDefaultItem(i);
			if(!Singleton<SoundManager>.Instance.Factory.Contains(DefaultFactory[i].FactoryType)){
				Singleton<SoundManager>.Instance.Factory.Add(DefaultFactory[i].FactoryType);
				SoundManager.AnimalSound(DefaultFactory[i].FactoryType);
			}
		}
		// The scene's own items stand on their cells, so nothing can be placed or moved onto them.
		for (int i = 0; i < DefaultFactoryMap.Length; i++) {
			// The footprint width passed here comes from the prefab found for the entry's type and
			// decorative kind.
			Util.writeCollisionCell(DefaultFactoryMap[i].row, DefaultFactoryMap[i].col, (int)GetFactoryObject(DefaultFactoryMap[i].type, DefaultFactoryMap[i].decorativeType).gameObject.size.x, false);
		}
		
		// First load only: request friend data or the profile image, depending on login state.
		// Then fill the object pools one after another, each yield waiting for that pooling
		// coroutine to finish before the next begins.
		if (FtueManager.isLoadingForTheFirstTime) {
			if (!FB.IsLoggedIn) {
				Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS,null,null,null);
			}else{
				Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_PROFILE_IMAGE_AGAIN,null,null,null);
			}

			yield return StartCoroutine (Singleton<GameObjectPooling>.Instance.poolTaskItems (2.0f));
			yield return StartCoroutine (Singleton<GameObjectPooling>.Instance.poolSeedsItems (2.0f));
			yield return StartCoroutine (Singleton<GameObjectPooling>.Instance.poolEffectItems (3.0f));
			yield return StartCoroutine (Singleton<GameObjectPooling>.Instance.poolAchivementsItems (2.0f));
			yield return StartCoroutine (Singleton<GameObjectPooling>.Instance.poolTickerItems (3.0f));
			Inventory.Instance.AddQtyForNewProduct(XP.CurrentXP);
			yield return StartCoroutine (Singleton<GameObjectPooling>.Instance.poolSaleProfileUIs (3.0f));

			PlayerProfile.addUserPhoto(PlayerProfile.defaultFriendId,LoadAllAssets.Instance.hardCodedFriendImage);
		} else {
			// Later loads skip pooling and jump the bar by 25 percent instead.
			LoadingGame.Instance.Percent+=25;	
		}

		// The bird coroutine is started without waiting on it, so birds spawn while the items
		// below are still being built.
		StartCoroutine (BirdsGenerator.Instance.CustomStart ());

		yield return new WaitForSeconds (0.1f);

		Debug.Log ("Demand generation details" + DemandGenerationDetails.getInstance ());
		int count = 0;
		// Each saved item gets a prefab instance parented to the map. Its footprint rows and
		// columns are copied from the prefab's size, its draw layer is offset by the tile index,
		// and it is registered by ItemId and UniqueId. The branches differ only in order and
		// extras.
		foreach (var mapItem in Map.ItemsOnMap) {
			count++;
			// Cowshed branch: the animator is null-checked before being set to FINISHED.
			if(mapItem.ItemId == (int)FACTORY_TYPE.COWSHED)
			{
				MapItemView itemView =  Instantiate< MapItemView> (GetFactoryObject((FACTORY_TYPE)mapItem.ItemId).gameObject);
				itemView.transform.SetParent(transform);
				itemView.transform.localScale = Vector3.one;
				mapItem.getTotalRows = (int)itemView.size.x;
				mapItem.getTotalCols = (int)itemView.size.y;
				itemView.Item = mapItem;
				itemView.gameObject.layer = 0;
				if(itemView.Layer!= null){
					Vector3 layerOffset = Vector3.zero;
					// The vertical layer offset comes from the tile index at the item's cell and
					// its row count, so items further along the map sort in front.
					layerOffset.y = Util.getLayerValue (MapInfo.tileIndex[mapItem.MapItemPositionRow, mapItem.MapItemPositionCol],Mathf.RoundToInt(mapItem.getTotalRows));
					itemView.Layer.SetLayerForNormal(layerOffset);
				}
				itemView.name = ((FACTORY_TYPE)mapItem.ItemId).ToString();
				itemView.Set();
				itemView.ChangeConstructionAnim ();
				Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
				bool isSucessfull = Instance.MapItemsOnMap.TryGetValue (itemView.Item.ItemId, out items);
				if (isSucessfull) {
					if( ! items.ContainsKey(itemView.Item.UniqueId)){
						items.Add (itemView.Item.UniqueId,itemView);
					}
				} else {
					items = new Dictionary<string, MapItemView>();
					items.Add (itemView.Item.UniqueId,itemView);
					Instance.MapItemsOnMap.Add (itemView.Item.ItemId,items);
				}
				if (itemView.FactoryModeAnim != null)
						itemView.FactoryModeAnim.SetInteger (SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
			}
			else if(mapItem.ItemId == (int)FACTORY_TYPE.MARKET)
			{
				// Market branch: the layer offset is computed before getTotalRows is refreshed
				// from the prefab, so it uses the row count already stored on the saved item.
				MapItemView itemView =  Instantiate<MapItemView> (GetFactoryObject((FACTORY_TYPE)mapItem.ItemId).gameObject);
				itemView.transform.SetParent(transform);
				itemView.transform.localScale = Vector3.one;
				itemView.gameObject.layer = 0;
				if(itemView.Layer!= null){
					Vector3 layerOffset = Vector3.zero;
					layerOffset.y = Util.getLayerValue (MapInfo.tileIndex[mapItem.MapItemPositionRow, mapItem.MapItemPositionCol],Mathf.RoundToInt(mapItem.getTotalRows));
					itemView.Layer.SetLayerForNormal(layerOffset);
				}
				mapItem.getTotalRows = (int)itemView.size.x;
				mapItem.getTotalCols = (int)itemView.size.y;
				itemView.Item = mapItem;
				itemView.name = ((FACTORY_TYPE)mapItem.ItemId).ToString();
				itemView.FactoryModeAnim.SetInteger (SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
				itemView.Set();
				itemView.ChangeConstructionAnim ();
				Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
				bool isSucessfull = Instance.MapItemsOnMap.TryGetValue (itemView.Item.ItemId, out items);
				if (isSucessfull) {
					if( ! items.ContainsKey(itemView.Item.UniqueId)){
						items.Add (itemView.Item.UniqueId,itemView);
					}
				} else {
					items = new Dictionary<string, MapItemView>();
					items.Add (itemView.Item.UniqueId,itemView);
					Instance.MapItemsOnMap.Add (itemView.Item.ItemId,items);
				}
			}
			else if(mapItem.ItemId == (int)FACTORY_TYPE.DECORATIVE)
			{
				// Decorative branch: the prefab is chosen by decorative kind as well as type, and
				// a flip animator, when present, is restored from the saved FlipAnimID.
				MapItemView itemView =  Instantiate<MapItemView> (GetFactoryObject((FACTORY_TYPE)mapItem.ItemId,mapItem.DecorativeID).gameObject);
				itemView.transform.SetParent(transform);
				itemView.transform.localScale = Vector3.one;
				mapItem.getTotalRows = (int)itemView.size.x;
				mapItem.getTotalCols = (int)itemView.size.y;
				itemView.Item = mapItem;
				if(itemView.flipAnimation != null){
					itemView.flipAnimation.SetInteger(SupermallConstants.Flip,mapItem.FlipAnimID);
				}
				if(itemView.Layer!= null){
					Vector3 layerOffset = Vector3.zero;
					layerOffset.y = Util.getLayerValue (MapInfo.tileIndex[mapItem.MapItemPositionRow, mapItem.MapItemPositionCol],Mathf.RoundToInt(mapItem.getTotalRows));
					itemView.Layer.SetLayerForNormal(layerOffset);
				}
				itemView.name = ((FACTORY_TYPE)mapItem.ItemId).ToString();
				itemView.Set();
				itemView.ChangeConstructionAnim ();
				itemView.FactoryModeAnim.SetInteger (SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
				Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
				bool isSucessfull = Instance.MapItemsOnMap.TryGetValue (itemView.Item.ItemId, out items);
				if (isSucessfull) {
					if( ! items.ContainsKey(itemView.Item.UniqueId)){
						items.Add (itemView.Item.UniqueId,itemView);
					}
				} else {
					items = new Dictionary<string, MapItemView>();
					items.Add (itemView.Item.UniqueId,itemView);
					Instance.MapItemsOnMap.Add (itemView.Item.ItemId,items);
				}
			}
			else
			{ 
                // Default branch for all other factory types. Here the animator is set to FINISHED
                // after registration.
                MapItemView itemView = Instantiate<MapItemView>(GetFactoryObject((FACTORY_TYPE)mapItem.ItemId).gameObject);
				itemView.transform.SetParent(transform);
				itemView.transform.localScale = Vector3.one;
				mapItem.getTotalRows = (int)itemView.size.x;
				mapItem.getTotalCols = (int)itemView.size.y;
				itemView.Item = mapItem;
				itemView.gameObject.layer = 0;
				if(itemView.Layer!= null){
					Vector3 layerOffset = Vector3.zero;
					layerOffset.y = Util.getLayerValue (MapInfo.tileIndex[mapItem.MapItemPositionRow, mapItem.MapItemPositionCol],Mathf.RoundToInt(mapItem.getTotalRows));
					itemView.Layer.SetLayerForNormal(layerOffset);
				}
				itemView.name = ((FACTORY_TYPE)mapItem.ItemId).ToString();
				itemView.Set();
				itemView.ChangeConstructionAnim ();
				Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
				bool isSucessfull = Instance.MapItemsOnMap.TryGetValue (itemView.Item.ItemId, out items);
				if (isSucessfull) {
					if( ! items.ContainsKey(itemView.Item.UniqueId)){
						items.Add (itemView.Item.UniqueId,itemView);
					}
				} else {
					items = new Dictionary<string, MapItemView>();
					items.Add (itemView.Item.UniqueId,itemView);
					Instance.MapItemsOnMap.Add (itemView.Item.ItemId,items);
				}
				itemView.FactoryModeAnim.SetInteger (SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
			}
			// Only the first load advances the bar per item. Later loads already added 25 percent
			// above.
			if(FtueManager.isLoadingForTheFirstTime)
			{
				LoadingGame.Instance.Percent += adder;
			}
			// A short wait after every item spreads instantiation across frames instead of
			// building the whole map in one frame.
			yield return new WaitForSeconds(0.005f);
		}
		// From XP 2 up the social button is shown. At lower XP it and its parent are hidden and
		// its animation reset.
		if (XP.CurrentXP > 1) {
			Dictionary<string, MapItemView> farmItems = new Dictionary<string, MapItemView>();
			// farmItems is null when no farm is registered. The condition below checks ContainsKey
			// for FARM before reading Count, so that null is never dereferenced.
			MapItemsOnMap.TryGetValue ((int)FACTORY_TYPE.FARM,out farmItems);
			socialHelpText.text = SupermallConstants.Always_check_your_next_tasks_here;
			socialHelpText.font = Localise.getFont();
			// Point at the social button while there is no dairy and at most four farms. Otherwise
			// fall back to the one-time achievement help.
			if(!MapItemsOnMap.ContainsKey((int)FACTORY_TYPE.DAIRY) && MapItemsOnMap.ContainsKey((int)FACTORY_TYPE.FARM) && farmItems.Count <=4){
				socialButtonHandObject.SetActive(true);
				dummyImageSocial.SetActive(true);
				showEffect(CameraController.mainCamera.ScreenToWorldPoint(socialButtonObject.transform.position),3,1.5f);
			}else{
				activateAchiementHelp();
			}
			// State 1 on the social button's animator marks pending tasks, and 0 clears it.
			if(ToDoHandler.getInstance().IsAnyTaskAvailable()){
			 disableSocialUiCount(-1);
				socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 1);
			
			}else{
				socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State,  0);
			}
			socialButtonObject.transform.parent.gameObject.SetActive (true);
			socialButtonObject.SetActive(true);
		} else {
			socialButtonObject.transform.parent.gameObject.SetActive (false);
			socialButtonObject.SetActive(false);
			socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State,  0);

		}
		handleAdvertisementButton();
		// Progress is forced to 100 before loadingComplete is raised, so the loading screen always
		// finishes even when the per-item sums fall short.
		if (LoadingGame.Instance.Percent < 100) {
			LoadingGame.Instance.Percent = 100;
		}
		LoadingGame.loadingComplete = true;
	}

	//to handle the advertisement button.
	public void handleAdvertisementButton()
	{
		// The advertisement button stays hidden below the XP at which the roadside shop unlocks.
		if (XP.CurrentXP < FtueManager.ROADS_SIDE_SHOP_UNLOCK) {
			advertisementsButton.SetActive (false);
		} else {
			advertisementsButton.SetActive (true);
		}
	}

	/// <summary>
	/// True only while the pointer is held and menuItem is actually being dragged.
	/// </summary>
	public static bool isDragging = false;
	/// <summary>
	/// World-space offset from the pointer to the item, captured on press. Adding it back while
	/// dragging keeps the item from jumping so that its origin sits under the pointer.
	/// </summary>
	private Vector3 pointerDiff = Vector3.zero;
	public Vector3 PointerDiff {
		get{
			return pointerDiff;}
		set{pointerDiff = value;}
	}

	public  LayerMask BuyFor
	{
		get{ return buyLayer;}
	}
	/// <summary>
	/// Current interaction state. NORMAL moves to EDIT on a long press, EDIT_CHANGE moves to EDIT
	/// on a press on the item, and EditConfirm or ResetEditChange return every edit and buy state
	/// to NORMAL.
	/// </summary>
	public MAP_MODE MapMode;
	public enum MAP_MODE
	{
		STATE_NORMAL,
		STATE_EDIT,
		STATE_BUY,
		STATE_EDIT_CHANGE,
		STATE_MARKETPLACE
	}
	/// <summary>
	/// Shared by every raycast in this class; each call overwrites the result of the previous one.
	/// </summary>
	RaycastHit2D hit;
	public Animator ArrowEditMode;
	public GameObject UIManagerObject;
	private bool isGameLoaded;
	public MapItemView editMapItem;

	/// <summary>
	/// Shows the achievement hint at most once. That needs XP of 4 or less, the hint not shown yet,
	/// an achievement ready to claim, the create-item help already shown, and single demand data
	/// present. Returns whether it was shown.
	/// </summary>
	public bool activateAchiementHelp()
	{
		if(XP.CurrentXP <= 4 && !Singleton<FtueManager>.Instance.AchivementHelpShown && ToDoHandler.getInstance().IsAnyAchivementAvailableToCollect()
		   && Singleton<FtueManager>.Instance.CreateItemHelpShown && DemandGenerationDetails.getInstance().singleDGen != null){
			// Setting the flag before anything is shown is what keeps later calls from showing the
			// hint again.
			Singleton<FtueManager>.Instance.AchivementHelpShown = true;
			dummyImageSocial.SetActive(true);
			socialButtonHandObject.SetActive(true);
			socialHelpText.text = SupermallConstants.Always_claim_your_Achievements_here;
			socialHelpText.font = Localise.getFont();
			SocialManager.isAchivementHelpenabled = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Startup coroutine. It polls once per frame until game data is loaded, then configures sound
	/// and the HUD, builds the buy mask and starts Load.
	/// </summary>
	IEnumerator onStartCoroutine()
	{
		while (!GameData.isLoaded) {
			yield return null;
		}
		if(FtueManager.isLoadingForTheFirstTime)
		{
			Singleton<CustomAnalytics>.Instance.GameLoadingStarted();
		}

		Debug.Log(string.Empty+MapInfo.Instance.ItemsOnMap.Count);
		// Map music starts only in the map scene, and only if it is not already playing, so coming
		// back to the map does not restart it.
		if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME) && !SoundManager.isplaying (SOUND.MAP_BG)) {
			SoundManager.StopAllSound ();
			SoundManager.Play (SOUND.MAP_BG);
			SoundManager.Play (SOUND.BIRD);
		}
		if (UIManager.disableHud) {
			settingBttonBG.enabled = false;
			settingBttonIcon.enabled = false;
			socialBttonBG.enabled = false;
			socialBttonIcon.enabled = false;
			BuildBttonBG.enabled = false;
			BuildBttonIcon.enabled = false;
			}
		UIManagerObject.SetActive (true);
		// Mask with the single bit of the buy layer, used by BUY-mode raycasts in MapItemForBuy.
		buyLayer = (1 << LayerMask.NameToLayer (SupermallConstants.LAYER_BUY_FOR));
		if (AdsManager.Instance != null && !AdsManager.Instance.isAdLoaded ()) {
			AdsManager.Instance.RequestRewardBasedVideo ();
		}
		// Load is started without waiting on it, so the badge and social count below are set while
		// the map is still being built.
		StartCoroutine ("Load");

		// During tutorial step 9, with help unfinished, the badge is forced to 1 instead of the
		// real count of new factories and decoratives.
		if (!Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.FTUE_INDEX == 9) {
			setFactoryCount (1);
		} else {

			setFactoryCount (Factory.Instance.getNewUnlockedFacotryCount (false) + Decoratives.Instance.getNewUnlockedFacotryCount (false));
		}
		disableSocialUiCount (-1);
	}
	/// <summary>
	/// With the default -1 the social count badge is worked out from current state; any other
	/// argument simply hides it. It shows only when tasks exist, XP is at least 2 or the hand is
	/// visible, and the first customer is not on the map.
	/// </summary>
	public void disableSocialUiCount(int disableCount = -1)
	{
		if (UIManager.disableHud) {
			socialCountBg.SetActive (false);
			return;
		}
		if (disableCount == -1) {
			if (ToDoHandler.getInstance ().IsAnyTaskAvailable ()) {
				if(XP.CurrentXP >= 2 || socialButtonHandObject.activeSelf)
				{
					if(!DemandGenerationDetails.getInstance().isFirstCustomerAvailableOnMap())
					{
						socialCountBg.SetActive (true);
						socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 1 );
						Instance.activateAchiementHelp();
					}else
					{
						socialCountBg.SetActive (false);
						socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 0);
					}
				}else{
					socialCountBg.SetActive (false);
					socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State,  0);
				}
			} else {
				socialCountBg.SetActive (false);
				socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 0);
			}
		
		} else {
			socialCountBg.SetActive (false);
			socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 0);
		}
		// From XP 2 up to below 3, the badge is hidden again while no outer demand has been
		// fulfilled and either the first customer is on the map or single demand has not started
		// with no hand showing.
		if (XP.CurrentXP >= 2 && XP.CurrentXP < 3) {
			if ((DemandGenerationDetails.getInstance ().isFirstCustomerAvailableOnMap () 
				|| (!DemandGenerationDetails.getInstance ().StartedSingleDemand && !socialButtonHandObject.activeSelf)) && GameData.OuterDemandFullfilledCount == 0) {
				socialCountBg.SetActive (false);
			}
		}
	}

	/// <summary>
	/// If local data failed to load, the storage data is requested from the server and the flag
	/// cleared. onStartCoroutine is not started on that path.
	/// </summary>
	void Start () {
		Debug.Log(string.Empty+GameData.Instance);
		if (!GameData.isLocalDataFailed) {
			StartCoroutine (onStartCoroutine ());
		} else {
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA,null,null,null);
			GameData.isLocalDataFailed = false;
		}
	}

	/// <summary>
	/// True whenever a UI page is active. Otherwise an event-system raycast at the pointer decides,
	/// and two or more hits count as being over UI: one hit returns false, two return true.
	/// </summary>
	public bool IsPointerOverUIObject() {
		if (UIManager.isUIActive) {
			return true;
				}
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count >=2;
		}
	/// <summary>
	/// Hides the time, input and product panels when they exist, and drops the selected view.
	/// </summary>
	public void disableINputAndTimeUi()
	{
		if(ShowTimeUI.Instance!=null)
		{
			ShowTimeUI.Instance.DisableObject();
		}
		if(ShowInputUI.Instance!=null)
		{
			ShowInputUI.Instance.DisableObject(true);	
		}
		if (Singleton<ProductInputDetails>.Instance != null) {
			Singleton<ProductInputDetails>.Instance.disableUi();			
		}

		SelectedMapItemView = null;
	}
	public Text FactoryName;
	bool isMenuItemNOtNull;
	Vector2 clickPosition;
	/// <summary>
	/// Per-frame display work. It shows the name label of the item being edited or bought and,
	/// during the create-factory help from XP 4, the OK hand while the spot is valid. It then
	/// forwards CustomLateUpdate to every non-null registered view and ticks the job controller.
	/// </summary>
	void LateUpdate()
	{
		if (menuItem != null) {
			isMenuItemNOtNull = true;
		} else {
			isMenuItemNOtNull = false;
		}
		if(isMenuItemNOtNull && (MapMode == MAP_MODE.STATE_EDIT
			|| MapMode == MAP_MODE.STATE_EDIT_CHANGE
			|| MapMode == MAP_MODE.STATE_BUY))
		{

			if(!FactoryName.gameObject.activeSelf)
			{
				FactoryName.gameObject.SetActive(true);
			}
			// The name comes from the item's factory details when it has them. Otherwise it comes
			// from the view's factory type, with the market given a fixed label.
			if(isMenuItemNOtNull && menuItem.Item.FactoryDetails  !=null)
			{
				if(menuItem.FactoryType == FACTORY_TYPE.DECORATIVE)
				{
					FactoryName.text = Decoratives.getDecorativeName(menuItem.decorative_type);
				}else{
					FactoryName.text = Factory.getFactoryName(  menuItem.Item.FactoryDetails.TYPE);
				}
				FactoryName.font = Localise.getFont();
			}else{
				if(menuItem.FactoryType == FACTORY_TYPE.DECORATIVE)
				{
					FactoryName.text = Decoratives.getDecorativeName(menuItem.decorative_type);
				}else if(menuItem.FactoryType == FACTORY_TYPE.MARKET){
					FactoryName.text = SupermallConstants.Market;
				}else{
					FactoryName.text = Factory.getFactoryName(menuItem.FactoryType);
				}					
				FactoryName.font = Localise.getFont();
			}
			if(XP.CurrentXP >= 4)
			{

				Help currentHelp = Singleton<FtueManager>.Instance.getActualCurrentHelp();
				if(currentHelp.action == ACTION_TO_DO.CREATE_FACTORY)
				{
					if(Util.isItemOnValidPosition((int)menuItem.positionX,(int)menuItem.positionY,menuItem))
					{
						editOkhandObject.SetActive(true);
					}else
					{
						editOkhandObject.SetActive(false);
					}
				}
			}else{
				editOkhandObject.SetActive(false);
			}
		}
		else if(FactoryName.gameObject.activeSelf)
		{
			FactoryName.gameObject.SetActive(false);
		}
		// menuItem is told separately below, because an item being bought is not in the registry
		// until EditConfirm adds it.
		foreach (var items in MapItemsOnMap)
		{

			foreach (var item in items.Value) {
				if(item.Value != null){
					item.Value.CustomLateUpdate(isMenuItemNOtNull);
				}
			}
		}
		if (isMenuItemNOtNull) {
			menuItem.CustomLateUpdate(isMenuItemNOtNull);
		}

		// Jobs are advanced here, after all views have updated this frame.
		JobController.getInstance().update();
	}

	/// <summary>
	/// Enters edit mode for a given view without a press, following the same steps as
	/// MapItemForBuy's NORMAL branch. pointerDiff is zeroed, so the next drag places the item's
	/// origin straight under the pointer.
	/// </summary>
	public void goForEditForThisItem(MapItemView itemView)
	{
		ShowTimeUI.Instance.DisableObject();
		ShowInputUI.Instance.DisableObject(true);	
		Singleton<ProductInputDetails>.Instance.disableUi();
		pressedItemView = itemView;
		menuItem = itemView;
		menuItem.gameObject.layer = LayerMask.NameToLayer(SupermallConstants.LAYER_BUY_FOR);
		MapMode = MAP_MODE.STATE_EDIT;
		handleFactoryCreteBUtton(false);
		menuItem.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)FACTORY_STATE.EDIT);
		handleFlipButton(menuItem.FactoryType,menuItem.decorative_type);
		// The collider is doubled so that the enlarged item is easier to grab while it moves.
		// EditConfirm and EditCancel halve it again.
		handlePolyGonCollider(menuItem, true); 
		menuItem.EditModeTile.gameObject.SetActive(true);
		// The arrow sits one cell past the far corner of the footprint: an item at (10,12) with 2
		// rows and 2 columns gets the arrow at iso (13,15).
		Vector3 isoPos =new Vector3 ( (int)menuItem.position.x+menuItem.Item.getTotalCols+1,(int)menuItem.position.y+menuItem.Item.getTotalRows+1);
		isoPos = IsoWorld.Instance.IsoToScreen(isoPos);
		ArrowEditMode.transform.position = isoPos;
		ArrowEditMode.SetTrigger(SupermallConstants.move);
		// Frees the item's own cells (true) so they don't count as blocked while it moves.
		// EditConfirm writes them back with false at the new spot.
		Util.writeCollisionCell(menuItem.Item.MapItemPositionRow, menuItem.Item.MapItemPositionCol, menuItem.Item , true);
		if(menuItem.FactoryType == FACTORY_TYPE.DOG_HOUSE || menuItem.FactoryType == FACTORY_TYPE.CAT_HOUSE)
		{
			// A dog or cat house cell is marked unwalkable while the house is being moved.
			// ResetEditChange makes it walkable again on cancel.
			ANodeMap houseNode = GridMap.GetNode(new int[2]{menuItem.Item.MapItemPositionRow,menuItem.Item.MapItemPositionCol});
			houseNode.walkable = false;
		}
		editModeItem = new Vector2(menuItem.Item.MapItemPositionRow, menuItem.Item.MapItemPositionCol);
		pointerDiff = Vector3.zero;
		pointerDiff.z = 0;
		dragMenuItem = true;
		editMenuAnimator.SetTrigger(SupermallConstants.up);
		ShowInputUI.Instance.EditButton.SetActive(false);
	}

	/// <summary>
	/// Per-frame input. Birds are ticked first. While the input UI owns a drag, the map ignores the
	/// pointer until release.
	/// </summary>
	void Update()
	{
		if (BirdsGenerator.Instance != null) {
			BirdsGenerator.Instance.CustomUpate();
		}
		if(ShowInputUI.enableDrag)
		{
			if(Input.GetMouseButtonUp(0))
			{
				ShowInputUI.enableDrag = false;
				ShowInputUI.selectedItemEnabled = false;
			}
			return;
		}
		
		// The press time and position are recorded for the long-press and small-movement checks in
		// CanGoForEdit.
		if(Input.GetMouseButtonDown(0))
		{
			timeForNonEditableText = Time.time;
			clickPosition = Input.mousePosition;
			// Item panels are hidden on a press unless a help overlay is active or the press lands
			// on UI. A press on a market-tagged collider keeps them open.
			if(!isCreateCreamFtueShow && !MapDemandGenerationUnit.isMapDemandHelpActive && !MapDemandGenerationUnit.isMikeHelpActive && !SellerManagement.isShowingSellerHelp&& ! MallUpgrader.isShowingHelp && !SellerManagement.isShowingSellerHelp && !IsPointerOverUIObject())
			{
				if (XP.CurrentXP >= 3 || (XP.CurrentXP < 3 && Singleton<FtueManager>.Instance.isHelpComplete())) {
					Vector2 rayOrigin = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).x, CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).y);

					hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f);
					bool ShouldDisableHud = true;
					if(hit && hit.collider.gameObject.CompareTag(SupermallConstants.TAG_Market))
					{
						ShouldDisableHud = false;
					}

					if (ShouldDisableHud) {
						ShowTimeUI.Instance.DisableObject ();
						ShowInputUI.Instance.DisableObject (true);
						Singleton<ProductInputDetails>.Instance.disableUi();
					}
				}
			}
					// With an item already in hand, MapItemForBuy decides whether this press
					// continues its drag. Otherwise GoForEditMode records the pressed item as a
					// long-press candidate.
					if(menuItem != null)
			{
				dragMenuItem = MapItemForBuy();
			}
			else if(menuItem == null)
			{
				pressedItemView = GoForEditMode();
			}
		}
		
		
		// A second finger stops dragging, so a pinch zoom cannot move the item.
		if(Input.touchCount == 2) {
			dragMenuItem = false;
		}
		if (Input.GetMouseButton(0)&& !UIManager.isUIActive) {
			// Each held frame re-checks the long press. Once it passes, MapItemForBuy switches the
			// pressed item into edit mode.
			if(CanGoForEdit()){
				MapItemForBuy();
			}
			if (dragMenuItem && menuItem != null && MapMode != MAP_MODE.STATE_EDIT_CHANGE &&!IsPointerOverUIObject()) {
				isDragging = true;
				// The pointer plus the grab offset is turned into iso coordinates and rounded to
				// the nearest cell: iso (7.6, 3.2) becomes (8, 3).
				Vector3 pointerWorldPos = pointerDiff + CameraController.mainCamera.ScreenToWorldPoint(Input.mousePosition);

				Vector3 isoPos = IsoWorld.Instance.ScreenToIso(pointerWorldPos);
				isoPos.x = Mathf.RoundToInt(isoPos.x);
				isoPos.y = Mathf.RoundToInt(isoPos.y);
				if (menuItem.Layer != null) {
					menuItem.Layer.SetLayerForEdit (Vector3.zero);
				}
				Instance.menuItem.gameObject.layer = LayerMask.NameToLayer(SupermallConstants.LAYER_BUY_FOR);
				if (Instance.menuItem.Layer != null) {
					Instance.menuItem.Layer.SetLayerForEdit (Vector3.zero);
				}
				menuItem.position = isoPos;
				// The footprint tint is recomputed for the new cell on every drag frame.
				ChangeCellColorIfNotAvailble ();
			}
		} else {
			isDragging = false;
		}
	}
	/// <summary>
	/// True when the pointer is over no 2D collider at all.
	/// </summary>
	public bool checkOutsideClick()
	{
		Vector2 rayOrigin = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).x, CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).y);
		hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f);
		if (!hit) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Shows or hides the build and social button groups. The social animator is set to state 1
	/// whenever FactoryIcon exists, even when hiding, and to 0 only when it is missing.
	/// </summary>
	public void handleFactoryCreteBUtton(bool enable)
	{
		if (FactoryIcon != null) {
			FactoryIcon.transform.parent.gameObject.SetActive (enable);
			socialButtonObject.transform.parent.gameObject.SetActive (enable);
			socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State, 1);
		}else{
			socialButtonObject.GetComponent<Animator> ().SetInteger (SupermallConstants.State,  0);
		}
	}

	/// <summary>
	/// Queues a production job for menuItem's item, starting now and lasting the time stored for
	/// upgrade 0 at the given index. menuItem must be set before this is called.
	/// </summary>
	public void Product(int index)
	{
		Job job = new Job(Util.getCurrentMillis(true),LevelCreator.FACTORY_PRODUCTION_TIME_PER_UPGRADE[0,index,1],menuItem.Item);
		JobController.getInstance().addJob(job);
	}
	/// <summary>
	/// When the item in hand is a fence, every registered decorative view has OnceCameOnScreen
	/// cleared.
	/// </summary>
	public void StartFenceAnimationAgain()
	{
		if (menuItem != null && menuItem.isFenceType (menuItem.decorative_type)) {
			Dictionary<string ,MapItemView> decorativeItems = null;
			bool hasDecoratives = Instance.MapItemsOnMap.TryGetValue ((int)FACTORY_TYPE.DECORATIVE, out decorativeItems);
			if (hasDecoratives) {
				foreach (var entry in decorativeItems) {
					MapItemView itemView = entry.Value;
					itemView.OnceCameOnScreen = false;
					
				}
				
			}
		}

	}
	
	/// <summary>
	/// Confirms the placement only when the footprint at the rounded position is valid. On an
	/// invalid spot it returns, leaving MapMode, menuItem and the drag as they were.
	/// </summary>
	public void EditConfirm()
	{
        SoundManager.Play(SOUND.BTN_CLICK);
        if (menuItem == null)
				return;

		if(Util.isItemOnValidPosition(Mathf.RoundToInt(menuItem.positionX),Mathf.RoundToInt(menuItem.positionY),menuItem))
		{
			SoundManager.Play(SOUND.FACTORY_PLANTED);
			editOkhandObject.SetActive(false);//to dissmiss black spot if shown once
			switch (MapMode) {
			// Buying: the placeholder item is swapped for a new MapItem that keeps the chosen
			// flip. It gets the rounded position and the prefab footprint, and is added to the map
			// and the registry.
			case MAP_MODE.STATE_BUY:
				//Dissmiss if task for creat facotry is not completed yet
				if(SocialManager.isTodoTaskHelpActivated)
				{
					SocialManager.isTodoTaskHelpActivated = false;
				}
				Help currentHelp = Singleton<FtueManager>.Instance.getActualCurrentHelp();
				if(currentHelp.action == ACTION_TO_DO.CREATE_FACTORY  && currentHelp.factoryToBuild == menuItem.FactoryType)
					{
						Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(3,"First Cowshed placed");
						FtueManager.dontShowHHelpAfterAction = true;
						FtueManager.callHelpActionDone();
						Singleton<FtueManager>.Instance.disableCurrentHelp();
					}
					// The flip is read before the item is replaced. Fences go through setFlipID,
					// and others have FlipID copied directly.
					int flipid =  menuItem.Item.FlipID;
					menuItem.Item = new MapItem((int)menuItem.FactoryType,(int)menuItem.decorative_type, true);
					if(!Util.isFenceType(menuItem.decorative_type,menuItem.FactoryType)){
						menuItem.Item.FlipID = flipid;
					}else{
						menuItem.Item.setFlipID(flipid);
					}
					menuItem.Item.MapItemPositionRow = Mathf.RoundToInt( menuItem.positionX);
					menuItem.Item.MapItemPositionCol = Mathf.RoundToInt( menuItem.positionY);
					menuItem.Item.getTotalRows = (int)menuItem.size.x;
					menuItem.Item.getTotalCols = (int)menuItem.size.y;
					Map.addItemOnMap (menuItem.Item);
				// True when an item of this kind came out of storage. A decorative placed that way
				// earns no XP and costs nothing further down.
				bool isDecorateAgain = MapInfo.Instance.removeStoredItem(menuItem.FactoryType,menuItem.Item.DecorativeID);
				if(!isDecorateAgain && menuItem.decorative_type != Decorative_type.NONE){
					menuItem.addXpForDecorative();
				}
					Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
					bool isSucessfull = MapItemsOnMap.TryGetValue (menuItem.Item.ItemId, out items);
					if (isSucessfull) {
						if( ! items.ContainsKey(menuItem.Item.UniqueId)){
							items.Add (menuItem.Item.UniqueId,menuItem);
						}
					} else {
					items = new Dictionary<string, MapItemView>();
					items.Add (menuItem.Item.UniqueId,menuItem);
				MapItemsOnMap.Add (menuItem.Item.ItemId,items);
					}

					// Only factories start construction. Decoratives are finished at once.
					if(menuItem.decorative_type == Decorative_type.NONE)
						menuItem.StartConstruction();

					if (menuItem.FactoryType == FACTORY_TYPE.DOG_HOUSE) {
						menuItem.addDog ();
					}else if (menuItem.FactoryType == FACTORY_TYPE.CAT_HOUSE) {
						menuItem.addCat ();
					}
				UIManager.HidePage(UI_PAGES_ID.PLANT_FACTORY);
				// items.Count of 1 means this is the first dairy registered. That triggers the
				// cream tutorial hand and the flag that pauses HUD hiding in Update.
				if (menuItem.Item.ItemId == (int)FACTORY_TYPE.DAIRY && items.Count == 1) {
						setFactoryCount (Factory.Instance.getNewUnlockedFacotryCount(true)+ Decoratives.Instance.getNewUnlockedFacotryCount(true));
						menuItem.disabledHelp = true;
						menuItem.showHandOnThisItem (4.0f);
						isCreateCreamFtueShow = true;
					Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(6,"Frist Dairy Placed");
					} else {
						// Picks which tab the plant page opens on next, from which list still has
						// new unlocks.
						if (menuItem.Item.ItemId == (int)FACTORY_TYPE.DECORATIVE) {
							Singleton<PlantFactoryUI>.Instance.PrevPlantedFactory = (int)menuItem.Item.DecorativeID;
							if (Decoratives.Instance.getNewUnlockedFacotryCount (false) > 0) {
								PlantFactoryUI.SelectedTab = TAB_SELECTED.DECORATIVES;
							} else if (Decoratives.Instance.getNewUnlockedFacotryCount (true) == 0 && Factory.Instance.getNewUnlockedFacotryCount (false) > 0) {
								PlantFactoryUI.SelectedTab = TAB_SELECTED.FACTORIES;
							} else {
								PlantFactoryUI.SelectedTab = TAB_SELECTED.DECORATIVES;
							}
						} else {
							if (Decoratives.Instance.getNewUnlockedFacotryCount (false) > 0 && Factory.Instance.getNewUnlockedFacotryCount (false) == 0) {
								PlantFactoryUI.SelectedTab = TAB_SELECTED.DECORATIVES;
							} else if (Decoratives.Instance.getNewUnlockedFacotryCount (true) == 0 && Factory.Instance.getNewUnlockedFacotryCount (false) > 0) {
								PlantFactoryUI.SelectedTab = TAB_SELECTED.FACTORIES;
							} else {
								PlantFactoryUI.SelectedTab = TAB_SELECTED.FACTORIES;
							}
						}
					
						// openBuildOption true reopens the plant page. That happens after placing
						// a decorative or farm from XP 3, and after any placement below XP 3.
						if (XP.CurrentXP >= 3) { 
							if (menuItem.Item.ItemId == (int)FACTORY_TYPE.DECORATIVE || menuItem.Item.ItemId == (int)FACTORY_TYPE.FARM) { 
								if (menuItem.Item.ItemId == (int)FACTORY_TYPE.DECORATIVE) {
									setFactoryCount (Decoratives.Instance.getNewUnlockedFacotryCount (false), true);
								} else {
									setFactoryCount (Factory.Instance.getNewUnlockedFacotryCount (false),true);
								}

							} else {
								setFactoryCount (Factory.Instance.getNewUnlockedFacotryCount (true) + Decoratives.Instance.getNewUnlockedFacotryCount (true));
							}
						} else {
							if (menuItem.Item.ItemId == (int)FACTORY_TYPE.DECORATIVE) {
								setFactoryCount (Factory.Instance.getNewUnlockedFacotryCount (true) + Decoratives.Instance.getNewUnlockedFacotryCount (false), true);
							} else {
								setFactoryCount (Factory.Instance.getNewUnlockedFacotryCount (true) + Decoratives.Instance.getNewUnlockedFacotryCount (true), true);
							}
						}
					}

					// Factories count toward both achievements and tasks, while decoratives count
					// toward tasks only.
					if (menuItem.decorative_type == Decorative_type.NONE) {
						ToDoHandler.getInstance ().updateAchivement ((int)menuItem.FactoryType, TaskType.Create_Factory, 1);
						ToDoHandler.getInstance ().updateTask ((int)menuItem.FactoryType, TaskType.Create_Factory, 1);
					} else {
						ToDoHandler.getInstance ().updateTask ((int)menuItem.decorative_type, TaskType.Create_DeCoratve, 1);
					}
					// Decoratives are charged in gems or coins by their price type, unless taken
					// from storage. Factories are always charged coins at their confirm-time
					// price.
					if (menuItem.FactoryType == FACTORY_TYPE.DECORATIVE) {
						DecorativeDetails decorativeDetails = Decoratives.GetDecorative (menuItem.decorative_type);
						if(!isDecorateAgain)
						{
							if (decorativeDetails.PriceType == PRICE_TYPE.GEMS) {
								XP.Gems -= decorativeDetails.PricePerDecorative;
								Singleton<CustomAnalytics>.Instance.logSinkEvent (CustomAnalytics.Gems_Key, decorativeDetails.PricePerDecorative, CustomAnalytics.event_Decoratve_Planted);
								Singleton<CustomAnalytics>.Instance.DecorativePlanted (decorativeDetails.TYPE.ToString (), Decoratives.GetDecorative (menuItem.decorative_type).PricePerDecorative, CustomAnalytics.Gems_Key);
							} else {
								XP.Coins -= Decoratives.GetDecorative (menuItem.decorative_type).PricePerDecorative;
								Singleton<CustomAnalytics>.Instance.logSinkEvent (CustomAnalytics.Coins_Key, decorativeDetails.PricePerDecorative, CustomAnalytics.event_Decoratve_Planted);
								Singleton<CustomAnalytics>.Instance.DecorativePlanted (decorativeDetails.TYPE.ToString (), Decoratives.GetDecorative (menuItem.decorative_type).PricePerDecorative, CustomAnalytics.Coins_Key);
							}
						}
				} else {
					XP.Coins -= menuItem.Item.FactoryDetails.getFactoryPriceAtConfirm ();
					Singleton<CustomAnalytics>.Instance.logSinkEvent (CustomAnalytics.Coins_Key, menuItem.Item.FactoryDetails.getFactoryPriceAtConfirm (), "Factory Purchased");
					Singleton<CustomAnalytics>.Instance.FactoryPlanted (menuItem.Item.FactoryDetails.TYPE.ToString (), menuItem.Item.FactoryDetails.getFactoryPriceAtConfirm ());
				}
					MapMode = MAP_MODE.STATE_NORMAL;
				break;		
			// Moving an existing item: its registry entry is removed and re-added under the same
			// unique id once the row and column are updated. It is not re-added when its item id
			// has no dictionary.
			case MAP_MODE.STATE_EDIT:
			case MAP_MODE.STATE_EDIT_CHANGE:
					if (!Singleton<FtueManager>.Instance.HasShiftedBuilding) {
						Singleton<FtueManager>.Instance.HasShiftedBuilding = true;
						Singleton<CustomAnalytics>.Instance.BuildingShifted ();
					}

					items = new Dictionary<string, MapItemView> ();
					isSucessfull = MapItemsOnMap.TryGetValue (menuItem.Item.ItemId, out items);
					if (isSucessfull) {
						MapItemView existingView = null;
						items.TryGetValue (menuItem.Item.UniqueId, out existingView);
						if (existingView != null) {
							items.Remove (menuItem.Item.UniqueId);
						}
					}
					menuItem.Item.MapItemPositionRow = Mathf.RoundToInt (menuItem.positionX);
					menuItem.Item.MapItemPositionCol = Mathf.RoundToInt (menuItem.positionY);
					if (isSucessfull) {
						items.Add (menuItem.Item.UniqueId, menuItem);
					}
					MapMode = MAP_MODE.STATE_NORMAL;
					if (menuItem.FactoryType == FACTORY_TYPE.DOG_HOUSE || menuItem.FactoryType == FACTORY_TYPE.CAT_HOUSE) {
						menuItem.changeDogSourcePostion ();
					}
					break;
			}
			// Shared finish for buy and move: occupy the cells at the new spot, set the animator
			// to FINISHED and return the item to the normal layer with clear footprint tiles.
			Util.writeCollisionCell(menuItem.Item.MapItemPositionRow, menuItem.Item.MapItemPositionCol, menuItem.Item,false);
			if(menuItem.FactoryModeAnim!=null)
				menuItem.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
		
			menuItem.gameObject.layer = 0;
			if(menuItem.Layer!= null){
				menuItem.Layer.SetLayerForNormal(new Vector3());
			}
			if (menuItem.BaseTiles != null) {
				for (int a = 0; a < menuItem.BaseTiles.childCount; a++) {
					menuItem.BaseTiles.GetChild (a).GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
				}
			}
			menuItem.gameObject.layer = 0;
			// Undoes the doubling done on entering edit, so the calls stay paired.
			handlePolyGonCollider(menuItem, false);
			// Puff size follows the footprint width: 1 gives size 2, 2 gives 4, and anything
			// larger gives 7.
			if(menuItem.size.x == 1)
			{
				showPuffEffect(menuItem.transform.position,1,2);

			}else if(menuItem.size.x == 2)
			{
				showPuffEffect(menuItem.transform.position,1,4);
			}else{
				showPuffEffect(menuItem.transform.position,1,7);
			}
			
			menuItem = null;
			handleFactoryCreteBUtton(true);
			editMenuAnimator.SetTrigger(SupermallConstants.down);
			// The default arguments name a non-flippable type, so the flip button is left disabled
			// once nothing is selected.
			handleFlipButton(FACTORY_TYPE.COWSHED,Decorative_type.FENCE);
			Instance.dragMenuItem = false;
			Instance.menuItem = null;
			IsoTools.IsoWorld.Instance.SortIsoObjects();
			// Queues a save of storage data after every confirmed placement or move.
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA,null,null,null);
		}
	}
	
	/// <summary>
	/// False for cat houses, dog houses, sale factories, cowsheds, markets and the six road
	/// decoratives; true for everything else. With the default arguments it returns true, since a
	/// fence is not on that list.
	/// </summary>
	public bool isFlipAble(FACTORY_TYPE type = FACTORY_TYPE.COWSHED,Decorative_type decorative = Decorative_type.FENCE){
		if (type == FACTORY_TYPE.CAT_HOUSE || type == FACTORY_TYPE.DOG_HOUSE
		    ||type == FACTORY_TYPE.SALE_FACTORY ||type == FACTORY_TYPE.COWSHED ||  type == FACTORY_TYPE.MARKET || (type == FACTORY_TYPE.DECORATIVE && (
					(decorative == Decorative_type.ROAD || decorative == Decorative_type.ROAD_1||
					 decorative == Decorative_type.ROAD_2 || decorative == Decorative_type.ROAD_3||
					 decorative == Decorative_type.ROAD_4 || decorative == Decorative_type.ROAD_5)))) {
			
			return false;
		}
		return true;
		
	}
	/// <summary>
	/// Disables flip for the same types as isFlipAble. Cancel is disabled during the create-factory
	/// help, while the plant page hand shows during unfinished help, and during the to-do help,
	/// which are the same cases in which EditCancel returns early.
	/// </summary>
	public void handleFlipButton(FACTORY_TYPE type = FACTORY_TYPE.COWSHED,Decorative_type decorative = Decorative_type.FENCE)
	{
		bool disableFlip = false;
		if (type == FACTORY_TYPE.CAT_HOUSE || type == FACTORY_TYPE.DOG_HOUSE || type == FACTORY_TYPE.COWSHED
			|| type == FACTORY_TYPE.MARKET || type == FACTORY_TYPE.SALE_FACTORY || (type == FACTORY_TYPE.DECORATIVE && (
				(decorative == Decorative_type.ROAD || decorative == Decorative_type.ROAD_1||
				 decorative == Decorative_type.ROAD_2 || decorative == Decorative_type.ROAD_3||
				 decorative == Decorative_type.ROAD_4 || decorative == Decorative_type.ROAD_5)))) {
			
			disableFlip = true;
		}
		if (disableFlip) {
			flipButton.interactable = false;
		}
		else 
		{
			flipButton.interactable = true;
		}
		editCancelButton.interactable = true;
		if(!Singleton<FtueManager>.Instance.isHelpComplete())
		{
			Help currentHelp = Singleton<FtueManager>.Instance.getActualCurrentHelp();
			if(currentHelp.action == ACTION_TO_DO.CREATE_FACTORY)
			{
				editCancelButton.interactable = false;
			}else if(Singleton<PlantFactoryUI>.Instance.uiHand.activeSelf){
				editCancelButton.interactable = false;
			}
		}
		if(SocialManager.isTodoTaskHelpActivated)
		{
			editCancelButton.interactable = false;
		}
	}
	public void EditFlip()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		// Items without a flip animator are mirrored by negating the layer's x scale, so a scale
		// of 1 goes to -1 and back to 1. FlipID keeps counting every press.
		if (menuItem != null) {
			if(menuItem.flipAnimation != null){
				// With a flip animator, the Flip value moves on by one, is stored as FlipID and
				// then written back to the animator.
				menuItem.Item.FlipID = menuItem.flipAnimation.GetInteger(SupermallConstants.Flip) + 1;
				menuItem.flipAnimation.SetInteger(SupermallConstants.Flip,menuItem.Item.FlipID);
			}else{
				if(menuItem.Layer != null){
					menuItem.Layer.transform.localScale = new Vector3(-1 * menuItem.Layer.transform.localScale.x,menuItem.Layer.transform.localScale.y,menuItem.Layer.transform.localScale.z);
				}

					menuItem.Item.FlipID ++;
			}

		}
	}
	/// <summary>
	/// Abandons the current edit or purchase. It does nothing while a tutorial or to-do help
	/// requires finishing the placement.
	/// </summary>
	public void EditCancel()
	{

		if(!Singleton<FtueManager>.Instance.isHelpComplete())
		{
			Help currentHelp = Singleton<FtueManager>.Instance.getActualCurrentHelp();
			if(currentHelp.action == ACTION_TO_DO.CREATE_FACTORY)
			{
				return;
			}else if(Singleton<PlantFactoryUI>.Instance.uiHand.activeSelf){
				return;
			}
		}
		if(SocialManager.isTodoTaskHelpActivated)
		{
			return;
		}
		SoundManager.Play(SOUND.BTN_CLICK);
		// An item created by the to-do flow is destroyed here, so cancelling does not leave it on
		// the map.
		if (ToDoHandler.itemToBuild != null) {
			Destroy(ToDoHandler.itemToBuild.gameObject);
			ToDoHandler.itemToBuild = null;
		}
		// In BUY mode the recycle sound plays because the purchase is dropped; otherwise the item
		// settles back with the planted sound.
		if(MapMode == MAP_MODE.STATE_BUY)
			SoundManager.Play(SOUND.RECYCLE);
		else
			SoundManager.Play(SOUND.FACTORY_PLANTED);
		// Halves the collider doubled on entering edit. A null menuItem is ignored.
		handlePolyGonCollider(menuItem,false);
		ResetEditOption();
		IsoTools.IsoWorld.Instance.SortIsoObjects();
	}

	/// <summary>
	/// The edit bar's Store: a decorative already on the map that is being moved is put back as
	/// Cancel puts it, then taken into storage and the map saved as OK saves it. An item being
	/// bought, or a factory, stays as it is.
	/// </summary>
	public void EditStore()
	{
		// Only decoratives already on the map can be stored. Items being bought and factories
		// return at once.
		if (menuItem == null || MapMode == MAP_MODE.STATE_BUY || menuItem.FactoryType != FACTORY_TYPE.DECORATIVE)
			return;
		MapItemView storedView = menuItem;
		EditCancel();
		// menuItem still set after EditCancel means cancel was blocked by a help step, so nothing
		// is stored.
		if (menuItem != null)
			return;
		// ResetEditChange has just re-occupied the cells at the original spot, and this removal
		// frees them again before destroying the view.
		removeThisObjectFromMap(storedView);
		Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA,null,null,null);
	}

	/// <summary>
	/// Acts only in edit or buy modes, so a call in NORMAL leaves everything as it is.
	/// </summary>
	public void ResetEditOption()
	{
		if(MapMode == MAP_MODE.STATE_EDIT  || MapMode == MAP_MODE.STATE_EDIT_CHANGE || MapMode == MAP_MODE.STATE_BUY)
		{
			ResetEditChange();
			editMenuAnimator.SetTrigger(SupermallConstants.down);
			handleFlipButton(FACTORY_TYPE.COWSHED,Decorative_type.FENCE);
		}
	}
	/// <summary>
	/// Called on press with nothing in hand. It returns the editable view under the pointer and
	/// notes the press time. A non-editable view is kept instead so that CanGoForEdit can show the
	/// can't-move text.
	/// </summary>
	public MapItemView GoForEditMode()
	{
		// No edit may start while the camera scrolls or zooms.
		if (CameraController.Scrolling || CameraController.Zoom) {
			return null;
		}

		// From XP 5 down, edits are blocked while help is unfinished, unless the current step is
		// the create-factory one, and while the tutorial hand is visible.
		if(XP.CurrentXP <=5 && !Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.getActualCurrentHelp().action != ACTION_TO_DO.CREATE_FACTORY)
		{
			return null;
		}
		if(XP.CurrentXP <=5 && Singleton<FtueManager>.Instance.Hand.activeSelf){
			return null;
		}

		Vector2 rayOrigin = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).x, CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).y);
		hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f);
		if (hit) {
			pressedItemView = hit.transform.GetComponent<MapItemView>();
			if(pressedItemView && pressedItemView.Editable)
			{
				StartTime = Time.time;
				return pressedItemView;
			}else if(pressedItemView && !pressedItemView.Editable)
			{
				timeForNonEditableText = Time.time;
				nonMOvableItemView = pressedItemView;
			}
		}
		return null;
	}

	/// <summary>
	/// Candidate for the long press, set on press and cleared by CanGoForEdit once the press no
	/// longer qualifies.
	/// </summary>
	MapItemView pressedItemView;
	/// <summary>
	/// Non-editable view that was pressed, kept until its can't-move text has been shown.
	/// </summary>
	MapItemView nonMOvableItemView;
	/// <summary>
	/// Time of the last press, or of the last can't-move text, which spaces those texts at least
	/// 0.3 s apart.
	/// </summary>
	float timeForNonEditableText = 0;
	/// <summary>
	/// Long-press test run on each held frame. It passes when the pointer has moved no more than 5
	/// pixels, the same item is still under it, and more than 0.2 s has passed: a press at 1.0 s
	/// still on the item at 1.25 s passes.
	/// </summary>
	public bool CanGoForEdit()
	{
		// With no candidate, or with the camera moving, the test fails. Holding on a non-editable
		// item shows the can't-move text once, 0.3 s after the press.
		if(CameraController.Scrolling || CameraController.Zoom ||  ! pressedItemView)
		{
			if(Time.time > timeForNonEditableText+ 0.3f && nonMOvableItemView != null)
			{
				Singleton<TextManager>.Instance.addText(nonMOvableItemView.gameObject, TextManager.TEXTS.CAN_NOT_MOVE,string.Empty);
				timeForNonEditableText = Time.time;
				nonMOvableItemView = null;
			}
			pressedItemView = null;
			return false;
		}
		// Moving more than 5 pixels fails the test for this frame but keeps the candidate, so the
		// drag turns into camera panning.
		if((Vector2.Distance(Input.mousePosition, clickPosition) > 5))
		{
			return false;
		}
		Vector2 rayOrigin = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).x, CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).y);
		hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f);
		if (hit) {
			MapItemView itemViewUnderPointer = hit.transform.GetComponent<MapItemView>();
			if (pressedItemView && itemViewUnderPointer && pressedItemView.Item.UniqueId == itemViewUnderPointer.Item.UniqueId && StartTime+ 0.2f < Time.time) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Scales every point of the first collider path about the collider's origin: doubling when
	/// increase is true and halving otherwise, so (0.5,-0.25) becomes (1,-0.5) and back. The view
	/// must have a PolygonCollider2D.
	/// </summary>
	public void handlePolyGonCollider(MapItemView itemView , bool increase)
	{
		if(itemView !=null){
			PolygonCollider2D itemCollider = itemView.GetComponent<PolygonCollider2D>();
			UnityEngine.Vector2[] colliderVector = itemCollider.GetPath(0);
			if(increase)
			{
				// The collider is disabled while its path is rewritten and re-enabled after
				// SetPath.
				itemCollider.enabled = false;
				for (int i = 0; i < colliderVector.Length; i++) {
					UnityEngine.Vector2 point = colliderVector[i];
					point.x  = point.x*2;
					point.y  = point.y*2;
					colliderVector[i] = point;
				}
			}else{
				itemCollider.enabled = false;
				for (int i = 0; i < colliderVector.Length; i++) {
					UnityEngine.Vector2 point = colliderVector[i];
					point.x  = point.x/2;
					point.y  = point.y/2;
					colliderVector[i] = point;
				}
			}
			itemCollider.SetPath(0,colliderVector);
			itemCollider.enabled =  true;
		}
	}
	/// <summary>
	/// Handles a press according to MapMode and returns whether it landed on the item in play. It
	/// also sets pointerDiff so that the item follows the pointer with the same offset.
	/// </summary>
	public bool MapItemForBuy()
	{
		Vector2 rayOrigin = new Vector2 (CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).x, CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition).y);


		
		switch (MapMode) {
		case MAP_MODE.STATE_NORMAL:
			{
				// NORMAL: menuItem takes whatever view the hit object carries, and true is
				// returned for any hit. Edit mode starts only when that view is editable and has a
				// factory animator.
				if (menuItem == null) {
					//is Overlapping not working so used Raycast
					hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f);
					if (hit) {
						menuItem = hit.transform.GetComponent<MapItemView> ();
						if (menuItem && menuItem.Editable && menuItem.FactoryModeAnim) {
							MapMode = MAP_MODE.STATE_EDIT;
							handleFactoryCreteBUtton (false);
							menuItem.FactoryModeAnim.SetInteger (SupermallConstants.FactoryMode, (int)FACTORY_STATE.EDIT);
							handleFlipButton (menuItem.FactoryType, menuItem.decorative_type);
							handlePolyGonCollider (menuItem, true); 
							menuItem.EditModeTile.gameObject.SetActive (true);
							Vector3 isoPos = new Vector3 ((int)menuItem.position.x + menuItem.Item.getTotalCols + 1, (int)menuItem.position.y + menuItem.Item.getTotalRows + 1);
							isoPos = IsoWorld.Instance.IsoToScreen (isoPos);
							ArrowEditMode.transform.position = isoPos;
							ArrowEditMode.SetTrigger (SupermallConstants.move);
							Util.writeCollisionCell(menuItem.Item.MapItemPositionRow, menuItem.Item.MapItemPositionCol, menuItem.Item , true);
							if(menuItem.FactoryType == FACTORY_TYPE.DOG_HOUSE || menuItem.FactoryType == FACTORY_TYPE.CAT_HOUSE)
							{
								ANodeMap houseNode = GridMap.GetNode(new int[2]{menuItem.Item.MapItemPositionRow,menuItem.Item.MapItemPositionCol});
								houseNode.walkable = false;
							}
							editModeItem = new Vector2(menuItem.Item.MapItemPositionRow, menuItem.Item.MapItemPositionCol);
							// Offset from pointer to item, with z zeroed so the drag stays in the
							// map plane.
							pointerDiff = (menuItem.transform.position - CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition));
							pointerDiff.z = 0;
							dragMenuItem = true;
							editMenuAnimator.SetTrigger (SupermallConstants.up);
							ShowInputUI.Instance.EditButton.SetActive (false);
							// Once help is finished, a leftover tutorial hand is hidden when an
							// edit starts.
							if (Singleton<FtueManager>.Instance.isHelpComplete () && Singleton<FtueManager>.Instance.Hand.activeSelf) {
								Singleton<FtueManager>.Instance.Hand.SetActive (false);								
							}
						}
						// Runs for any hit in NORMAL mode, not only for the fences it acts on.
						Instance.StartFenceAnimationAgain ();
						return true;
					}
				}
				break;
			}
		case MAP_MODE.STATE_EDIT:
			{
				// EDIT: only the buy layer, which the moving item was put on, is tested. A press
				// on the item resumes the drag, and a press anywhere else stops it.
				int mask = LayerMask.GetMask (SupermallConstants.LAYER_BUY_FOR);
				hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f, mask);
				if (hit) {
					if (menuItem && menuItem.gameObject == hit.transform.gameObject) {
						pointerDiff = (menuItem.transform.position - CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition));
						Instance.dragMenuItem = true;
						return true;
					} else {
						Instance.dragMenuItem = false;
						return false;
					}
				} else {
					Instance.dragMenuItem = false;
				}
				break;
			}
		case MAP_MODE.STATE_EDIT_CHANGE:
			{
				hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f);
				if (hit) {
					// EDIT_CHANGE: a press on the item switches to EDIT and hides the build
					// buttons. Any other hit still returns true without changing mode.
					if (menuItem.gameObject == hit.transform.gameObject) {
						pointerDiff = (menuItem.transform.position - CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition));
						pointerDiff.z = 0;
						MapMode = MAP_MODE.STATE_EDIT;
						handleFactoryCreteBUtton (false);
						return true;
					} else {
						return true;
					}
				}
				break;
				
			}
		case MAP_MODE.STATE_BUY:
			{
				// BUY: only the buy layer is tested. If nothing is in hand yet, the view hit there
				// is adopted as menuItem.
				hit = Physics2D.Raycast (rayOrigin, Vector2.zero, 0f, buyLayer.value);
				if (hit) {
					if (menuItem == null) {
						menuItem = hit.transform.GetComponent<MapItemView> ();
					}
					if (menuItem && menuItem.gameObject == hit.transform.gameObject) {
						
						pointerDiff = (menuItem.transform.position - CameraController.mainCamera.ScreenToWorldPoint (Input.mousePosition));
						return true;
					}
				}
				break;
			}
			
		}
		return false;
	}

	/// <summary>
	/// Puts an edited item back where the edit began and clears its tint, house walkability and
	/// cells. A bought item is destroyed instead, and only items that stay on the map get a puff.
	/// Ends in NORMAL with nothing in hand.
	/// </summary>
	private void ResetEditChange()
	{
		if (menuItem != null) {
		menuItem.positionX = editModeItem.x;
		menuItem.positionY = editModeItem.y;
			if(menuItem.FactoryType == FACTORY_TYPE.DOG_HOUSE || menuItem.FactoryType == FACTORY_TYPE.CAT_HOUSE )
				{
					ANodeMap houseNode = GridMap.GetNode(new int[2]{menuItem.Item.MapItemPositionRow,menuItem.Item.MapItemPositionCol});
					if(houseNode!=null)
						houseNode.walkable = true;
				}
			// Clearing the tint needs menuItem, so this runs before menuItem is nulled below.
			ChangeCellColorIfNotAvailble (true);
		menuItem.Item.MapItemPositionRow = Mathf.RoundToInt(editModeItem.x);
		menuItem.Item.MapItemPositionCol = Mathf.RoundToInt(editModeItem.y);
		Util.writeCollisionCell(menuItem.Item.MapItemPositionRow, menuItem.Item.MapItemPositionCol, menuItem.Item , false);
		menuItem.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)FACTORY_STATE.FINISHED);
		// A purchase never entered the map, so cancelling it removes its view. Destroy takes
		// effect at the end of the frame, so the fields read below are still valid.
		if(MapMode == MAP_MODE.STATE_BUY){
				Destroy(menuItem.gameObject);
		}
		Instance.dragMenuItem = false;
		handleFactoryCreteBUtton(true);
				if(MapMode != MAP_MODE.STATE_BUY){
					if(menuItem.size.x == 1)
						showPuffEffect(menuItem.transform.position,1,2);
					else if(menuItem.size.x == 2)
						showPuffEffect(menuItem.transform.position,1,4);
					else
						showPuffEffect(menuItem.transform.position,1,7);
				}
		MapMode = MAP_MODE.STATE_NORMAL;
		menuItem = null;
		}
	}
	/// <summary>
	/// Reused to build tile child names without a new builder per cell.
	/// </summary>
	private StringBuilder sb = new StringBuilder();
	/// <summary>
	/// Tints the footprint tiles under a dragged item. A valid spot, or setnormal, makes every tile
	/// transparent. An invalid spot colours each cell from Util.InvalidRowCol, true meaning
	/// available.
	/// </summary>
	private void ChangeCellColorIfNotAvailble(bool setnormal = false)
	{
		if(menuItem.BaseTiles == null)
		{
			return;
		}
		if (setnormal == true) {
			for (int i = 0; i < menuItem.BaseTiles.childCount; i++) {
				menuItem.BaseTiles.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
		} else if (!Util.isItemOnValidPosition ((int)menuItem.positionX, (int)menuItem.positionY, menuItem)) {
			bool[,] tempRowCols = Util.InvalidRowCol ((int)menuItem.positionX, (int)menuItem.positionY, menuItem);
			for (int i = 0; i < tempRowCols.GetLength (0); i++) {
				for (int j = 0; j < tempRowCols.GetLength (1); j++) {
					// Child tiles are named by the row index then the column index, so cell (1,0)
					// is found as "10".
					sb.Length = 0;
					sb.Capacity = 0;
					sb.Append (i.ToString ());
					sb.Append (j.ToString ());
					if (!tempRowCols [i, j]) {
						menuItem.BaseTiles.Find (sb.ToString ()).GetComponent<SpriteRenderer> ().color = NotAvailableCellColor;
					} else {
						menuItem.BaseTiles.Find (sb.ToString ()).GetComponent<SpriteRenderer> ().color = AvailableCellColor;
					}
				}
			}
		} else {
			for (int i = 0; i < menuItem.BaseTiles.childCount; i++) {
				menuItem.BaseTiles.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
		}
	}

	public void Market()
	{

	}
	
    /// <summary>
    /// Leaves the map for the gameplay scene.
    /// </summary>
    public void SuperMarket()
    {
		Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.GAMEPLAY_SCENE_NAME);
	}


	/// <summary>
	/// Returns a free {row, col} for a new item of the given type and footprint, trying nearer
	/// anchors first. A pair of -1 means a step found nothing, and Util.getItemValidPosition is the
	/// last resort.
	/// </summary>
	public int[] getNewLocationForPlantingFactory(int factoryType, int decorativeType, int maxRows, int maxCols)
	{
		int[] location = new int[2]; 
		location[0] = -1; location[1] = -1;
		Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
		bool isSucessfull = Instance.MapItemsOnMap.TryGetValue (factoryType, out items);
		// Cowsheds first try their preset cells in order, each checked as a 1 by 1 footprint
		// whatever maxRows and maxCols are.
		if(factoryType == (int)FACTORY_TYPE.COWSHED)
		{
			for (int i = 0; i < Factory.ROW_ID_FOR_APPLE.Length; i++) {
				if(Util.isItemOnValidPosition(Factory.ROW_ID_FOR_APPLE[i],Factory.COL_ID_FOR_APPLE[i],1,1))
				{
					location[0] = Factory.ROW_ID_FOR_APPLE[i];
					location[1] = Factory.COL_ID_FOR_APPLE[i];
					break;
				}
			}
			if(location[0] != -1 && location[1] != -1)
			{
				return location;
			}
		}
		// If this type is already on the map, the spot is sought next to the last saved map item,
		// and only when that item is a view of this type with a flip animator.
		if (isSucessfull) {
			bool found = false;
			MapItem lastMapItem =  Instance.Map.ItemsOnMap.Last();
			MapItemView lastItemView = null;
			items.TryGetValue(lastMapItem.UniqueId,out lastItemView);
			if(lastItemView != null && lastItemView.flipAnimation!=null)
			{
				location = Util.getItemValidPosionAroundItem(maxRows,maxCols,lastItemView.Item.MapItemPositionRow,lastItemView.Item.MapItemPositionCol);
				if(location[0] != -1 && location[1] != -1)
				{
					found = true;
				}
			}
			if(!found)
			{
				// Then around each view of this type, in the reverse of the dictionary's
				// enumeration order.
				foreach(var value in items.Reverse())
				{
					location = Util.getItemValidPosionAroundItem(maxRows,maxCols,value.Value.Item.MapItemPositionRow,value.Value.Item.MapItemPositionCol);
					if(location[0] != -1 && location[1] != -1)
					{
						found = true;
						break;
					}
				}
			}
			if(!found )
			{
				foreach (var item in Instance.MapItemsOnMap) {
					foreach (var placedItem in item.Value) {
						location = Util.getItemValidPosionAroundItem(maxRows,maxCols,placedItem.Value.Item.MapItemPositionRow,placedItem.Value.Item.MapItemPositionCol);
						// A spot next to a market or cowshed is never accepted, so the search
						// carries on and overwrites that location.
						if(location[0] != -1 && location[1] != -1 && placedItem.Value.Item.ItemId != (int)FACTORY_TYPE.MARKET && placedItem.Value.Item.ItemId != (int)FACTORY_TYPE.COWSHED)
						{
							found = true;
							break;
						}
					}
					if(found)
						break;
				}
				if(!found)
				{
					location = Util.getItemValidPosition(maxRows,maxCols);

				}
			}

		} else {
			// With no item of this type on the map, a first decorative takes the fixed start cell
			// when its footprint fits there.
			if(factoryType == (int)FACTORY_TYPE.DECORATIVE){
				location = firstDecorativeLocations;
					if(Util.isItemOnValidPosition(location[0],location[1],maxRows,maxCols))
					{
						return location;
					}
			}
			bool found = false;
			// Otherwise it searches around placed items, visiting item types in the reverse of the
			// registry's enumeration order.
			foreach (var item in Instance.MapItemsOnMap.Reverse()) {
				foreach (var placedItem in item.Value) {
					location = Util.getItemValidPosionAroundItem(maxRows,maxCols,placedItem.Value.Item.MapItemPositionRow,placedItem.Value.Item.MapItemPositionCol);
					if(location[0] != -1 && location[1] != -1 && placedItem.Value.Item.ItemId != (int)FACTORY_TYPE.MARKET && placedItem.Value.Item.ItemId != (int)FACTORY_TYPE.COWSHED)
					{
						found = true;
						break;
					}
				}
				if(found)
					break;
			}
			if(!found){
				location = Util.getItemValidPosition(maxRows,maxCols);
			}
		
		}
		return location;

	}

	/// <summary>
	/// Null when the type has no views or the id is not among them.
	/// </summary>
	public MapItemView getItemViewWithUniqueId(int itemId , string uniqueId)
	{
		Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
		MapItemsOnMap.TryGetValue (itemId,out items);
		if (items != null && items.Count > 0) {
			MapItemView itemView;
			items.TryGetValue(uniqueId,out itemView);
			return itemView;
		}
		return null;
	}
	/// <summary>
	/// Returns the registry's own dictionary for the type, so changes to it change the registry.
	/// TryGetValue leaves null when the type is absent.
	/// </summary>
	public Dictionary<string ,MapItemView> getItemsOfType(int itemId)
	{
		Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
		MapItemsOnMap.TryGetValue (itemId,out items);
		return items;
	}

	/// <summary>
	/// Takes an item off the map into storage. The view's type must already have a registry entry.
	/// </summary>
	public void removeThisObjectFromMap(MapItemView itemView)
	{
		Dictionary<string ,MapItemView> items = new Dictionary<string ,MapItemView>();
		MapItemsOnMap.TryGetValue (itemView.Item.ItemId,out items);
		items.Remove(itemView.Item.UniqueId);
		// Adding the kind to stored items is what lets EditConfirm's removeStoredItem place it
		// again later without charging.
		MapInfo.Instance.addStoredItem(itemView.FactoryType,itemView.decorative_type);
		MapInfo.Instance.removeItemOnMap(itemView.Item);
		// true frees the cells the item occupied.
		Util.writeCollisionCell(itemView.Item.MapItemPositionRow, itemView.Item.MapItemPositionCol, itemView.Item , true);
		HudEffect.Insatnce.Effect(itemView.transform.position,EFFECT_TYPE.BUILD_MENU,"1 "+SupermallConstants.Stored,LoadAllAssets.GetDecorativeIcon(itemView.decorative_type));
		Destroy (itemView.gameObject);
	}

	//functions directly called form the outside
	public void startAppHelp()
	{
		// Shows the pointing hand and text on the advertisements button.
		DavidPopupHandler.isActive = false;
		advertisementHandText.text = SupermallConstants.advertisementHelpText;
		advertisementHandText.font = Localise.getFont();
		AdvertisementsBtnHandObject.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs only at exactly the roadside shop unlock XP, before that help has been shown. It moves
	/// the camera to the first sale factory view in enumeration order.
	/// </summary>
	public void startDavidHelp()
	{
		if(XP.CurrentXP == FtueManager.ROADS_SIDE_SHOP_UNLOCK && !Singleton<FtueManager>.Instance.IsDavidHelpShown)
		{
			MapItemView[] items = Instance.getItemsOfType((int)FACTORY_TYPE.SALE_FACTORY).Values.ToArray();
			MapItemView firstItem = null;
			if(items.Length >0)
			{
				firstItem = items[0];
			}
			if(firstItem != null && firstItem.FactoryType == FACTORY_TYPE.SALE_FACTORY)
			{
				CameraController.clickedItemView = firstItem;
				CameraController.moveCameraToDest(firstItem.gameObject);
			}
		}
	}

	/// <summary>
	/// True only when every target tile in decoraticeInfo has a registered decorative under the
	/// same key and of the same kind, with a valid flip. False when no decorative is registered. An
	/// empty target layout with any decorative present returns true.
	/// </summary>
	public bool isCompletedDecorativeTask()
	{
		bool  isDone = true;
		Dictionary<string ,MapItemView> items = null;
		mapItemsOnMap.TryGetValue ((int)FACTORY_TYPE.DECORATIVE,out items);
		if (items == null || items.Count == 0) {
			isDone = false;
		} else {
			foreach(KeyValuePair<string ,TileData> tileEntry in decoraticeInfo)
			{
				if(items.ContainsKey(tileEntry.Key))
				{
					MapItemView itmeView = null;
					items.TryGetValue(tileEntry.Key,out itmeView);
					if(itmeView != null && itmeView.decorative_type == tileEntry.Value.typeUsed)
					{
						int flipped = itmeView.Item.FlipID;
						bool flipIdMatches  = false;
						// Only FlipID 0 or 2 satisfies a tile that asks for flip.
						if(flipped == 0 || flipped == 2)
						{
							flipIdMatches = true;
						}
						// Fences pass on kind alone. Any other decorative also needs its tile's
						// flip flag set and a matching FlipID, so FlipID 1 fails.
						if(itmeView.isFenceType(itmeView.decorative_type) || (tileEntry.Value.flip && flipIdMatches)){
							continue;
						}else{
							isDone = false;
							break;
						}
					}else{
						isDone = false;
						break;
					}
				}else{
					isDone = false;
					break;
				}
			}
		}
		return isDone;
	}
}
