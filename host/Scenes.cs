using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the engine would load them: each scene's objects and components, their
/// public fields wired as the scripts use them. Art is blank placeholders; UI leaves a script reads
/// (texts, images, buttons, animators, plain objects) that a builder does not wire itself are made by Fill.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register(SupermallConstants.StoryBoard_SCENE_NAME, 0, StoryBoard);
        SceneManager.Register(SupermallConstants.MAP_SCENE_NAME, 1, Map);
        SceneManager.Register(SupermallConstants.GAMEPLAY_SCENE_NAME, 2, Store);
        SceneManager.Register(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME, 3, Store);
        SceneManager.Register(SupermallConstants.FRIENDS_SCENE_NAME, 4, Friends);
    }

    // ---- helpers ----

    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds T to go and fills its unwired UI fields.</summary>
    public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
    {
        T c = go.AddComponent<T>();
        setup?.Invoke(c);
        return Fill(c);
    }

    /// <summary>A new object named after T carrying T (filled).</summary>
    public static T Make<T>(Transform parent = null, bool ui = false, Action<T> setup = null) where T : Component
    {
        return Add(ui ? Ui(typeof(T).Name, parent) : Go(typeof(T).Name, parent), setup);
    }

    /// <summary>A prefab (asset) carrying T: its scripts run only in the copies Instantiate makes.</summary>
    public static T Prefab<T>(Action<T> setup = null, bool ui = true) where T : Component
    {
        T c = null;
        EngineLoop.Prefab(() => (c = Make(null, ui, setup)).gameObject);
        return c;
    }

    static readonly Type[] leaves = { typeof(Text), typeof(Image), typeof(RawImage), typeof(Button), typeof(Animator), typeof(Canvas),
        typeof(ScrollRect), typeof(SpriteRenderer), typeof(AudioSource), typeof(GridLayoutGroup), typeof(RectTransform), typeof(Transform) };

    /// <summary>
    /// Gives every null public field of c that is an engine leaf (GameObject, Text, Image, Button, Animator,
    /// Transform, ...) a child object named after the field, every null Sprite a placeholder and every null
    /// array of them an empty array.
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object v = f.GetValue(c);
            if (v != null && (!(v is UnityEngine.Object o) || o != null)) continue;
            Type t = f.FieldType;
            if (t == typeof(Sprite)) f.SetValue(c, Sprite.Placeholder(f.Name));
            else if (t == typeof(GameObject)) f.SetValue(c, Ui(f.Name, c.transform));
            else if (t.IsArray && (t.GetElementType() == typeof(GameObject) || t.GetElementType() == typeof(Sprite) || Array.IndexOf(leaves, t.GetElementType()) >= 0)) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            else if (Array.IndexOf(leaves, t) >= 0)
            {
                GameObject child = Ui(f.Name, c.transform);
                f.SetValue(c, t == typeof(Transform) || t == typeof(RectTransform) ? child.transform : child.AddComponent(t));
            }
        }
        return c;
    }

    /// <summary>An object carrying a Button whose click calls onClick.</summary>
    public static Button ButtonTo(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        Button b = Ui(name, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A page of the scene's UIManager: hidden until UIManager.ShowPage(id) opens it.</summary>
    public static T Page<T>(UIManager ui, UI_PAGES_ID id, Action<T> setup = null) where T : Component
    {
        T page = Make(ui.transform, true, setup);
        ui.RegisterPage(id, page.gameObject);
        return page;
    }

    static void Pages(UIManager ui, params UI_PAGES_ID[] plain)
    {
        foreach (UI_PAGES_ID id in plain) ui.RegisterPage(id, Ui(id.ToString(), ui.transform));
        Page<PopUp>(ui, UI_PAGES_ID.POP_UP);
        ButtonTo("Close", Page<ShopScreen>(ui, UI_PAGES_ID.SHOP_SCREEN).transform, () => UIManager.HidePage(UI_PAGES_ID.SHOP_SCREEN));
        Page<SellerShopUI>(ui, UI_PAGES_ID.SELLER_SHOP, SellerShop);
    }

    /// <summary>The seller's page: a buy button per package (icon, quantity, price), which the page wires to Buy, and a close button.</summary>
    static void SellerShop(SellerShopUI s)
    {
        int packages = 0;
        foreach (Seller seller in Market.Sellers) packages = Math.Max(packages, seller.Packages.Length);
        (s.buyButtons, s.icons, s.qtyTexts, s.priceTexts) = (new Button[packages], new Image[packages], new Text[packages], new Text[packages]);
        for (int i = 0; i < packages; i++)
        {
            s.buyButtons[i] = Ui("Package" + i, s.transform).AddComponent<Button>();
            s.icons[i] = Ui("Icon", s.buyButtons[i].transform).AddComponent<Image>();
            s.qtyTexts[i] = Ui("Qty", s.buyButtons[i].transform).AddComponent<Text>();
            s.priceTexts[i] = Ui("Price", s.buyButtons[i].transform).AddComponent<Text>();
        }
        ButtonTo("Close", s.transform, s.Close);
    }

    // ---- objects that live through every scene ----

    /// <summary>The kept objects (engine, scene loader, server calls, analytics, ads, sound), made once by whichever scene opens first.</summary>
    static void Persistent()
    {
        if (UnityEngine.Object.FindObjectOfType<GameEngine>() != null) return;
        GameObject keep = Go("DontDestroy");
        keep.tag = "DontDestroy";
        Add<DontDestroy>(keep);
        Add<GameEngine>(keep);
        Add<SceneLoader>(keep);
        Add<HttpRequestHandler>(keep);
        Add<AdsManager>(keep);
        Add<CustomAnalytics>(keep, a => a.httpreQuest = Prefab<AnalyticsRequest>(null, false));
        Icons(Make<LoadAllAssets>(keep.transform));
        Make<ProductColor>(keep.transform);
        Make<GameObjectPooling>(keep.transform, false, p =>
        {
            p.TodoTaskItemPrefeb = Prefab<TaskItemUI>().gameObject;
            p.achivementItem = Prefab<AchivementUI>(a => a.claimButton = ButtonTo("Claim", a.transform, () => a.Claim())).gameObject;
            p.ticker = Prefab<Ticker>();
            p.seed = Prefab<Seeds>();
            p.effect = Prefab<XPEffect>(e => e.gameObject.SetActive(false));
            p.saleProfileUI = Prefab<SaleProfileUI>();
        });
        Make<FtueManager>(keep.transform, true, m => m.Hand = Ui("Hand", m.transform, false));
        Make<GiftManager>(keep.transform);
        Make<LocalNotificationManager>(keep.transform);
        Make<Firebase.Sample.Messaging.FCMHandler>(keep.transform);
        Make<TextManager>(keep.transform);
        Make<GooglePlaySericesHandler>(keep.transform);
        Make<SoundManager>();
        Make<DummyLoading>(null, true);
        Make<CustomTimer>(keep.transform);
        Make<FPS>(keep.transform, true);
    }

    /// <summary>
    /// The asset table's icon lists, under the names the game looks them up by: each product by its name, its
    /// seller's variant (name_sam) and its own goods' icon (name_o, and id_o where the id is named otherwise);
    /// each factory, decorative, avatar, power-up and store decorative by its type; a shelf pair per product
    /// category.
    /// </summary>
    static void Icons(LoadAllAssets assets)
    {
        var icons = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Sprite>> { ["ProductIcons"] = new(), ["ProductIconsSam"] = new(), ["ProductIconsO"] = new() };
        int categories = 0;
        foreach (ProductInfo p in Inventory.Instance.ProductInfo)
        {
            icons["ProductIcons"].Add(Sprite.Placeholder(p.Name));
            icons["ProductIconsSam"].Add(Sprite.Placeholder(p.Name + "_sam"));
            icons["ProductIconsO"].Add(Sprite.Placeholder(p.OrganincProductIconName));
            string byId = ((PRODUCT_IDS)p.Id).ToString().ToLower() + "_o";
            if (byId != p.OrganincProductIconName) icons["ProductIconsO"].Add(Sprite.Placeholder(byId));
            categories = Math.Max(categories, p.Category + 1);
        }
        foreach (FieldInfo f in typeof(LoadAllAssets).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            IList list = icons.TryGetValue(f.Name, out var sprites) ? sprites : (IList)Activator.CreateInstance(f.FieldType);
            Type item = f.FieldType.GetGenericArguments()[0];
            FieldInfo type = item.GetField("type");
            foreach (object t in type == null ? new object[0] : Enum.GetValues(type.FieldType))
            {
                object data = Activator.CreateInstance(item);
                type.SetValue(data, t);
                item.GetField("sp").SetValue(data, Sprite.Placeholder(t.ToString()));
                list.Add(data);
            }
            for (int c = 0; item.GetField("Upper") != null && c < categories; c++)
            {
                object shelf = Activator.CreateInstance(item);
                item.GetField("Upper").SetValue(shelf, Sprite.Placeholder("shelf" + c + "_upper"));
                item.GetField("Bottom").SetValue(shelf, Sprite.Placeholder("shelf" + c + "_bottom"));
                list.Add(shelf);
            }
            f.SetValue(assets, list);
        }
    }

    /// <summary>The scene's canvas, with the EventSystem that raycasts the UI under the pointer.</summary>
    static Transform Canvas(string name = "Canvas")
    {
        Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        return Add<Canvas>(Ui(name)).transform;
    }

    /// <summary>The loading screen (hero or girl, status text, progress bar, and the hen a touch makes fly).</summary>
    static LoadingGame Loading(Transform canvas)
    {
        LoadingGame l = Add<LoadingGame>(Ui("LoadingGame", canvas));
        l.parentBoundsSprite.rectTransform.sizeDelta = new Vector2(500, 40);
        l.henAnimator.gameObject.AddComponent<Button>().onClick.AddListener(l.HenClicked);
        return l;
    }

    // ---- scenes ----

    static void StoryBoard()
    {
        Persistent();
        Transform canvas = Canvas();
        LoadingGame loading = Loading(canvas);
        StoryHandler story = Go("StoryHandler", canvas).AddComponent<StoryHandler>();
        story.loadingScreen = loading.gameObject;
        story.connectionErrorPopUp = Ui("ConnectionErrorPopUp", canvas, false);
        story.forceUpdatePopUp = Add<ForceUpdatePopUp>(Ui("ForceUpdatePopUp", canvas, false), f =>
        {
            ButtonTo("OK", f.transform, f.OkClicked);
            ButtonTo("Exit", f.transform, f.Exit);
        }).gameObject;
        story.blockedPopUp = Add<BlockedUiPopup>(Ui("BlockedUiPopup", canvas, false), b => ButtonTo("Exit", b.transform, b.Exit)).gameObject;
        Fill(story);
        story.connectionErrorTitle.transform.SetParent(story.connectionErrorPopUp.transform, false);
        story.connectionErrorMessege.transform.SetParent(story.connectionErrorPopUp.transform, false);
        ButtonTo("Retry", story.connectionErrorPopUp.transform, story.RetryClicked);
        story.retryText.transform.SetParent(story.connectionErrorPopUp.transform, false);
    }

    /// <summary>A town map item on its cell: an iso object carrying the view, tagged as the tutorial finds it.</summary>
    static MapItemView View(FACTORY_TYPE type, Transform parent, int row = -1, int col = -1)
    {
        MapItemView v = Unflipped(Make<MapItemView>(parent, false, Footprint));
        v.name = type.ToString();
        v.FactoryType = type;
        if (row >= 0) v.Item = new global::MapItem((int)type, 0, false) { MapItemPositionRow = row, MapItemPositionCol = col };
        v.Set();
        v.tag = type == FACTORY_TYPE.FARM ? SupermallConstants.TAG_Farm : type == FACTORY_TYPE.MARKET ? SupermallConstants.TAG_Market : "Untagged";
        return v;
    }

    /// <summary>A map item prefab that MapEngine copies for a saved or bought item.</summary>
    static MapItemView ItemPrefab(FACTORY_TYPE type, Decorative_type decorative)
    {
        return Unflipped(Prefab<MapItemView>(v =>
        {
            v.FactoryType = type;
            v.decorative_type = decorative;
            v.name = type == FACTORY_TYPE.DECORATIVE ? decorative.ToString() : type.ToString();
            Footprint(v);
        }, false));
    }

    /// <summary>
    /// A map item's drawn layer, its tile per footprint cell (named by row and column, coloured while it is
    /// placed) and its tap collider over those cells.
    /// </summary>
    static void Footprint(MapItemView v)
    {
        v.Layer = Go("Layer", v.transform).AddComponent<MapItemLayer>();
        v.BaseTiles = Go("BaseTiles", v.transform).transform;
        for (int r = 0; r < v.size.x; r++)
        {
            for (int c = 0; c < v.size.y; c++) Go(r + "" + c, v.BaseTiles).AddComponent<SpriteRenderer>().sprite = Sprite.Placeholder("tile");
        }
        IsoTools.IsoWorld iso = IsoTools.IsoWorld.Instance;
        v.gameObject.AddComponent<PolygonCollider2D>().points = new[] { Vector2.zero, iso.IsoToScreen(new Vector3(v.size.x, 0)),
            iso.IsoToScreen(new Vector3(v.size.x, v.size.y)), iso.IsoToScreen(new Vector3(0, v.size.y)) };
    }

    /// <summary>No map item has a flip animation: a flip mirrors the item's layer and counts in its FlipID.</summary>
    static MapItemView Unflipped(MapItemView v)
    {
        v.flipAnimation = null;
        return v;
    }

    /// <summary>A HUD object whose parent carries an Animator (the build and social buttons).</summary>
    static GameObject AnimatedButton(string name, Transform parent)
    {
        GameObject holder = Ui(name + "Holder", parent);
        holder.AddComponent<Animator>();
        GameObject b = Ui(name, holder.transform);
        b.AddComponent<Animator>();
        return b;
    }

    static void Map()
    {
        Persistent();
        Go("IsoWorld").AddComponent<IsoTools.IsoWorld>();
        Transform canvas = Canvas();
        LoadingGame loading = Loading(canvas);
        UIManager ui = Make<UIManager>(canvas, true);
        MapEngine engine = Go("Map").AddComponent<MapEngine>();
        MapItemView market = View(FACTORY_TYPE.MARKET, engine.transform, 44, 44);
        engine.DefaultFactory = new[] { market, View(FACTORY_TYPE.FARM, engine.transform, 40, 48), View(FACTORY_TYPE.SALE_FACTORY, engine.transform, 44, 40) };
        var factories = new System.Collections.Generic.List<MapEngine.FactoryObj>();
        foreach (FACTORY_TYPE t in Enum.GetValues(typeof(FACTORY_TYPE)))
        {
            if (t != FACTORY_TYPE.DECORATIVE) factories.Add(new MapEngine.FactoryObj { type = t, gameObject = ItemPrefab(t, Decorative_type.NONE) });
        }
        foreach (Decorative_type d in Enum.GetValues(typeof(Decorative_type)))
        {
            if (d != Decorative_type.NONE) factories.Add(new MapEngine.FactoryObj { type = FACTORY_TYPE.DECORATIVE, decorativeType = d, gameObject = ItemPrefab(FACTORY_TYPE.DECORATIVE, d) });
        }
        engine.Factories = factories.ToArray();
        engine.effect = Prefab<EffectHandler>(null, false);
        engine.puffEffect = Prefab<EffectHandler>(null, false);
        engine.uiEffect = Make<UIEffectHandler>(canvas, true);
        engine.uiEffect.gameObject.SetActive(false);
        engine.socialButtonObject = AnimatedButton("SocialButton", canvas);
        engine.FactoryIcon = AnimatedButton("FactoryIcon", canvas);
        engine.UIManagerObject = ui.gameObject;
        engine.luckyWheelObject = LuckyWheel(canvas, engine.transform);
        engine.DefaultFactoryMap = Array.ConvertAll(new[] { engine.DefaultFactory[0], engine.DefaultFactory[1], engine.DefaultFactory[2], engine.luckyWheelObject.GetComponent<MapItemView>() },
            v => new DefaultItemOnMap { type = v.FactoryType, decorativeType = v.decorative_type, row = v.Item.MapItemPositionRow, col = v.Item.MapItemPositionCol });
        (engine.AvailableCellColor, engine.NotAvailableCellColor) = (new Color(0, 1, 0, 1), Color.red);
        EditMenu(engine, canvas);
        Visitor(ui, market);
        engine.advertisementsButton = ButtonTo("AdvertisementsButton", canvas, () => UIManager.ShowPage(UI_PAGES_ID.Advertisements)).gameObject;
        engine.AdvertisementsBtnHandObject = Ui("AdvertisementsBtnHandObject", engine.advertisementsButton.transform, false);
        Fill(engine);
        engine.FactoryIcon.transform.parent.gameObject.AddComponent<Button>().onClick.AddListener(() => UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY));
        ui.playButton.AddComponent<Button>().onClick.AddListener(engine.SuperMarket);

        CameraController cc = MainCamera().gameObject.AddComponent<CameraController>();
        cc.loadingGame = loading.gameObject;
        cc.superMarkert = market.gameObject;
        cc.map = cc.transform;
        cc.glassSupermall = View(FACTORY_TYPE.GLASS_SUPERMALL, engine.transform).gameObject;
        cc.waterObject = Go("Water");
        cc.waterAudioSrc = cc.waterObject.AddComponent<AudioSource>();
        Fill(cc);

        Make<MapAssets>().Crops = new Crops[0];
        Make<HelpArrow>(canvas, true, a => a.canvas = canvas.GetComponent<Canvas>());
        Hud(canvas);
        Make<BirdsGenerator>().birdPrefab = Prefab<Transform>(null, false).gameObject;
        Make<ShowTimeUI>(canvas, true);
        InputPopup(Make<ShowInputUI>(canvas, true, s => s.panel = Ui("Panel", s.transform, false)));
        Make<ProductInputDetails>(canvas, true);
        Make<ToastManager>(canvas, true);
        Make<InGameConnectionErrorPopup>(canvas, true, p =>
        {
            p.popup = Ui("Popup", p.transform, false);
            ButtonTo("OK", p.popup.transform, p.OkClicked);
            ButtonTo("Exit", p.popup.transform, p.Exit);
            p.henAnimator = ButtonTo("Hen", p.popup.transform, p.HenClicked).gameObject.AddComponent<Animator>();
        }).connectionerrorCanvas.enabled = false;
        Make<InGamePushNotifierHandler>(canvas, true);
        Make<DealSeller>();
        BesideMarket<MallUpgrader>(market, new Vector3(market.size.x / 2, market.size.y + 1)).tag = SupermallConstants.TAG_MallUpgrader;
        Make<CharactorHelpUIHandler>(canvas, true);
        Pages(ui, UI_PAGES_ID.SellerHelp);
        Page<ConnectionErrorPopup>(ui, UI_PAGES_ID.ConnectionErrorPopup, c => ButtonTo("OK", c.transform, c.OkClicked));
        DailyRewards(ui);
        Page<AdvertisementManager>(ui, UI_PAGES_ID.Advertisements).rowPrefab.gameObject.AddComponent<Button>();
        RewardedAdPopUp(ui);
        SocialPage(engine, Page<SocialManager>(ui, UI_PAGES_ID.SocialUi));
        Page<StroageUI>(ui, UI_PAGES_ID.StorageUI, Storage);
        OwnShop(RoadsideShop(ui, false));
        BuildPage(Page<PlantFactoryUI>(ui, UI_PAGES_ID.PLANT_FACTORY));
        Page<FactoryProductionViewScreen>(ui, UI_PAGES_ID.ITEM_PRODUCTION, f =>
        {
            f.FactoryProduct = Prefab<FactoryProductViewUI>(r => r.button = ButtonTo("Button", r.transform, () => r.OnClick()));
            ButtonTo("Close", f.transform, f.Close);
            f.QueueItem = Prefab<FactoryProductQueueViewUI>();
            f.CurrentWorkingQueueItem = Make<FactoryProductQueueViewUI>(f.transform, true);
            FactoryShelves(f);
        });
        Page<DavidPopupHandler>(ui, UI_PAGES_ID.DAVID_POPUP, d => ButtonTo("OK", d.transform, d.Ok));
        if (Game.GameData.isDebugOn)
        {
            SaveShopScreen slots = Make<SaveShopScreen>(canvas, true);
            ButtonTo("Load", slots.transform, slots.LoadSlot);
        }
    }

    /// <summary>
    /// The visitor with a demand, beside the market: his figure with what he asks for and pays, the help hand
    /// over him and his tap collider; Mike's page, whose OK hands the help on to the hand.
    /// </summary>
    static void Visitor(UIManager ui, MapItemView market)
    {
        MapDemandGenerationUnit unit = BesideMarket<MapDemandGenerationUnit>(market, new Vector3(market.size.x + 1, market.size.y / 2), u =>
        {
            u.visitor = Go("Visitor", u.transform);
            u.demandText = Ui("Demand", u.visitor.transform).AddComponent<Text>();
            u.rewardText = Ui("Reward", u.visitor.transform).AddComponent<Text>();
            u.helpHand = Go("Hand", u.transform, false);
        });
        GameObject mike = Ui(UI_PAGES_ID.MIKE_POPUP.ToString(), ui.transform);
        ButtonTo("OK", mike.transform, unit.CloseMikeHelp);
        ui.RegisterPage(UI_PAGES_ID.MIKE_POPUP, mike);
    }

    /// <summary>T standing in the town offset cells from the market, with its tap collider.</summary>
    static T BesideMarket<T>(MapItemView market, Vector3 offset, Action<T> setup = null) where T : Component
    {
        T c = Make(market.transform.parent, false, setup);
        c.transform.position = IsoTools.IsoWorld.Instance.IsoToScreen(market.position + offset);
        c.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        return c;
    }

    /// <summary>The edit bar shown while an item is placed or moved: OK, flip, cancel and store.</summary>
    static void EditMenu(MapEngine engine, Transform canvas)
    {
        engine.editMenuAnimator = Ui("EditMenu", canvas).AddComponent<Animator>();
        ButtonTo("OK", engine.editMenuAnimator.transform, engine.EditConfirm);
        engine.flipButton = ButtonTo("Flip", engine.editMenuAnimator.transform, engine.EditFlip);
        engine.editCancelButton = ButtonTo("Cancel", engine.editMenuAnimator.transform, engine.EditCancel);
        ButtonTo("Store", engine.editMenuAnimator.transform, engine.EditStore);
    }

    /// <summary>The popup over a tapped factory: a button with its icon per product it makes (as many as the factory making the most), production and edit.</summary>
    static void InputPopup(ShowInputUI input)
    {
        int products = 0;
        foreach (FactoryDetails f in Factory.Instance.Factories) products = Math.Max(products, f.FactoryItems.Length);
        input.productButtons = new Button[products];
        for (int i = 0; i < products; i++)
        {
            int index = i;
            input.productButtons[i] = ButtonTo("Product" + i, input.panel.transform, () => input.SelectProduct(index));
            input.productButtons[i].gameObject.AddComponent<Image>();
        }
        ButtonTo("Production", input.panel.transform, input.OpenProduction);
        input.EditButton.transform.SetParent(input.panel.transform, false);
        input.EditButton.AddComponent<Button>().onClick.AddListener(input.Edit);
    }

    /// <summary>The build page: a button per tab, and on each tab a button per factory or decorative, which buys it; a close button.</summary>
    static void BuildPage(PlantFactoryUI build)
    {
        ButtonTo("Close", build.transform, () => UIManager.HidePage(UI_PAGES_ID.PLANT_FACTORY));
        ButtonTo("FactoriesTab", build.transform, () => build.ShowTab(TAB_SELECTED.FACTORIES));
        ButtonTo("DecorativesTab", build.transform, () => build.ShowTab(TAB_SELECTED.DECORATIVES));
        foreach (FactoryDetails f in Factory.Instance.Factories) ButtonTo(f.TYPE.ToString(), build.factoriesTab.transform, () => build.BuyItem(f.TYPE, Decorative_type.NONE));
        foreach (DecorativeDetails d in Decoratives.Instance.All) ButtonTo(d.TYPE.ToString(), build.decorativesTab.transform, () => build.BuyItem(FACTORY_TYPE.DECORATIVE, d.TYPE));
    }

    /// <summary>
    /// The map's social button and the social page: a friend row template, a gift row prefab whose buttons accept or
    /// decline, the selected friend's actions and the gift panel's products and close; the rewarded video offer, the achievements
    /// list, and the avatar picker (a row per avatar, the chosen one, use and close) with the button that opens it.
    /// </summary>
    static void SocialPage(MapEngine engine, SocialManager s)
    {
        engine.socialButtonObject.AddComponent<Button>().onClick.AddListener(() => UIManager.ShowPage(UI_PAGES_ID.SocialUi));
        Ui("Name", s.friendRow.transform).AddComponent<Text>();
        s.giftRow = Prefab<GiftRecieved>(g =>
        {
            ButtonTo("Accept", g.transform, g.approveFriend);
            ButtonTo("Decline", g.transform, g.unFriend);
        });
        ButtonTo("Visit", s.friendPanel.transform, s.visitFriend);
        ButtonTo("Approve", s.friendPanel.transform, s.approveRequest);
        ButtonTo("Remove", s.friendPanel.transform, s.unFriend);
        ButtonTo("Gift", s.friendPanel.transform, () => s.giftPanel.SetActive(true));
        string[] tabs = { "Global", "Richest", "MostLiked" };
        for (int i = 0; i < tabs.Length; i++)
        {
            int tab = i;
            ButtonTo(tabs[i], s.transform, () => s.selectTab(tab));
        }
        ButtonTo("Close", s.transform, () => UIManager.HidePage(UI_PAGES_ID.SocialUi));
        foreach (PRODUCT_IDS p in new[] { PRODUCT_IDS.APPLE, PRODUCT_IDS.STRAWBERRY, PRODUCT_IDS.MILK })
        {
            ButtonTo(p.ToString(), s.giftPanel.transform, () => s.sendGift((int)p));
        }
        ButtonTo("Close", s.giftPanel.transform, () => s.giftPanel.SetActive(false));
        WatchVideoSocialUI offer = Make<WatchVideoSocialUI>(s.transform, true);
        ButtonTo("Watch", offer.transform, offer.watchVideo);
        Make<AchivementsUiHandler>(s.transform, true);
        GameAvatarSelectionManager picker = Make<GameAvatarSelectionManager>(s.transform, true, m =>
        {
            m.avatarItems = new System.Collections.Generic.List<GameAvatarItem>();
            foreach (Game_Avatar avatar in Enum.GetValues(typeof(Game_Avatar)))
            {
                m.avatarItems.Add(Make<GameAvatarItem>(m.transform, true, g => g.avatar = avatar));
                ButtonTo("Select" + avatar, m.avatarItems[m.avatarItems.Count - 1].transform, () => m.selectAvatarItem((int)avatar));
            }
            m.finalAvatrSelected = Make<GameAvatarItem>(m.transform, true, g => g.finalSelected = true);
            ButtonTo("Use", m.transform, m.Use);
            ButtonTo("Close", m.transform, m.close);
        });
        picker.gameObject.SetActive(false);
        ButtonTo("Avatar", s.transform, () => picker.gameObject.SetActive(true));
    }

    /// <summary>
    /// The daily rewards page: a row per day of the game's ten-day round (after the tenth day it starts again),
    /// each with its claim button and turning rays; a close button; the title outlined, the message bevelled.
    /// </summary>
    static void DailyRewards(UIManager ui)
    {
        Page<DayRewardsUiHandler>(ui, UI_PAGES_ID.DailyRewards, d =>
        {
            d.title = Ui("title", d.transform).AddComponent<Text>();
            d.title.gameObject.AddComponent<BestFitOutline>();
            d.messege = Ui("messege", d.transform).AddComponent<Text>();
            d.messege.gameObject.AddComponent<Bevel>();
            ButtonTo("Close", d.transform, d.close);
            d.dayRewards = new System.Collections.Generic.List<DayRewardItemUI>();
            for (int i = 0; i < 10; i++)
            {
                d.dayRewards.Add(Make<DayRewardItemUI>(d.transform, true, r =>
                {
                    r.claimObject = ButtonTo("Claim", r.transform, r.Claim).gameObject;
                    r.rayRotatorObj = Make<RewardRotater>(r.transform, true).gameObject;
                }));
            }
        });
    }

    /// <summary>The lucky wheel on the map (tapped, it opens its page) and its page: the wheel, spin and close buttons.</summary>
    static GameObject LuckyWheel(Transform canvas, Transform map)
    {
        MapItemView wheel = View(FACTORY_TYPE.DECORATIVE, map, 42, 47);
        wheel.name = "LuckyWheel";
        wheel.Editable = false;
        wheel.gameObject.AddComponent<SpinWheelDummy>();
        Make<SpinWheelUIHandler>(canvas, true, s =>
        {
            s.wheel = Make<SpinWheelHandler>(s.transform, true);
            s.spinButton = ButtonTo("Spin", s.transform, s.Spin);
            ButtonTo("Close", s.transform, () => s.gameObject.SetActive(false));
        });
        return wheel.gameObject;
    }

    /// <summary>The rewarded video page: a watch button per reward (coins, gems) and a close button.</summary>
    static void RewardedAdPopUp(UIManager ui)
    {
        Page<RewardedVideoAdsUnit>(ui, UI_PAGES_ID.RewardedAdPopUP, r =>
        {
            ButtonTo("WatchCoins", r.transform, () => r.watchVideo((int)ADS_REWARD.Coins));
            ButtonTo("WatchGems", r.transform, () => r.watchVideo((int)ADS_REWARD.GEM));
            ButtonTo("Close", r.transform, r.close);
        });
    }

    /// <summary>The factory screen's panel of the run in progress, and its shelves of finished goods, each collected by its button.</summary>
    static void FactoryShelves(FactoryProductionViewScreen f)
    {
        Make<FactoryCurrentProductionItemUI>(f.transform, true);
        f.Shelves = new Transform[MapItem.DEFAULT_QUEUE_COUNT];
        for (int i = 0; i < f.Shelves.Length; i++)
        {
            FactoryShelfUI shelf = Make<FactoryShelfUI>(f.transform, true);
            shelf.gameObject.AddComponent<Button>().onClick.AddListener(shelf.OnClick);
            f.Shelves[i] = shelf.transform;
        }
    }

    /// <summary>The storage page: a row per stored product, or the row saying none is stored.</summary>
    static void Storage(StroageUI st)
    {
        st.loadingRotater = Make<LoadingRotator>(st.transform, true);
        st.ShopProdcutPrefeb = Prefab<ShopProductUi>(p => p.gameObject.AddComponent<Button>().onClick.AddListener(p.OnClick)).gameObject;
        st.putOnSale = ButtonTo("PutOnSale", st.transform, st.PutOnSale);
        st.plusQtyBtn = ButtonTo("PlusQty", st.transform, st.plusQty);
        st.minusQtyBtn = ButtonTo("MinusQty", st.transform, st.minusQty);
        st.plusPriceBtn = ButtonTo("PlusPrice", st.transform, st.plusPrice);
        st.minusPriceBtn = ButtonTo("MinusPrice", st.transform, st.minusPrice);
        st.leftDirectSettingBtn = ButtonTo("LowestPrice", st.transform, st.leftDirectBtn);
        st.rightDirectSettingBtn = ButtonTo("HighestPrice", st.transform, st.rigtDirectBtn);
        ButtonTo("Close", st.transform, () => st.close());
        st.ShopProdcutNotAvaiable = EngineLoop.Prefab(() =>
        {
            GameObject none = Ui("NoProducts");
            Ui("Text", none.transform).AddComponent<Text>();
            return none;
        });
    }

    /// <summary>The player's own roadside shop: each slot's button opens the storage page for that slot.</summary>
    static void OwnShop(RoadsideShopUi shop)
    {
        for (int i = 0; i < shop.slotTexts.Length; i++)
        {
            int slot = i;
            shop.slotTexts[i].transform.parent.GetComponent<Button>().onClick.AddListener(() => shop.openSlot(slot));
        }
    }

    /// <summary>The roadside shop page (the player's own, or the visited friend's): a row per sale slot, each a button with its text and sold mark.</summary>
    static RoadsideShopUi RoadsideShop(UIManager ui, bool friendsShop)
    {
        return Page<RoadsideShopUi>(ui, UI_PAGES_ID.RoadsideShopUI, r =>
        {
            r.friendsShop = friendsShop;
            r.slotTexts = new Text[PlayerProfile.DefaultSlotsCount];
            r.soldMarks = new GameObject[r.slotTexts.Length];
            for (int i = 0; i < r.slotTexts.Length; i++)
            {
                GameObject slot = Ui("Slot" + i, r.transform);
                slot.AddComponent<Button>();
                r.slotTexts[i] = Ui("Text", slot.transform).AddComponent<Text>();
                r.soldMarks[i] = Ui("Sold", slot.transform, false);
            }
        });
    }

    /// <summary>
    /// The HUD counters both the map and the store show, along the top of the screen and the barn at the bottom,
    /// each with the animator it pulses with, and the effect flying rewards to them: an icon and an amount per
    /// reward, which has arrived within destroyDis of its counter.
    /// </summary>
    static void Hud(Transform canvas)
    {
        Component coins = Counter<UpdateCoins>(canvas, 450), gems = Counter<UpdateGems>(canvas, 850), xp = Counter<UpdateXP>(canvas, 150), barn = Counter<UpdateBarn>(canvas, 1100, 80);
        Make<HudEffect>(canvas, true, h =>
        {
            h.HudEffectObj = EngineLoop.Prefab(() =>
            {
                GameObject icon = Ui("HudIcon");
                Ui("Icon", icon.transform).AddComponent<Image>();
                Ui("Amount", icon.transform).AddComponent<Text>();
                return icon;
            }).transform;
            h.destroyDis = 50;
            (h.CoinsDestination, h.AnimCoin) = (coins.transform, coins.GetComponent<Animator>());
            (h.GemsDestination, h.AnimGems) = (gems.transform, gems.GetComponent<Animator>());
            (h.XpDestination, h.AnimXp) = (xp.transform, xp.GetComponent<Animator>());
            (h.BarnDestination, h.AnimBarn) = (barn.transform, barn.GetComponent<Animator>());
        });
    }

    /// <summary>A HUD counter at (x, y) on the screen, with the animator it pulses with.</summary>
    static T Counter<T>(Transform canvas, float x, float y = 680) where T : Component
    {
        T counter = Make<T>(canvas, true, c => c.gameObject.AddComponent<Animator>());
        counter.transform.position = new Vector3(x, y, 0);
        return counter;
    }

    static Camera MainCamera()
    {
        Camera camera = Go("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.orthographic = true;
        return camera;
    }

    /// <summary>The store: a floor of walkable tiles (the A* grid), shelves standing on some of them, the customers' entry, cashier and trolley.</summary>
    static void Store()
    {
        Persistent();
        Camera camera = MainCamera();
        camera.transform.position = new Vector3(5.5f, 3.5f, -10);
        camera.gameObject.AddComponent<IngGameCameraController>();
        Transform canvas = Canvas();
        UIManager ui = Make<UIManager>(canvas, true);
        Pages(ui);
        Hud(canvas);
        UiTest hud = StoreHud(canvas);
        StorePages(ui, hud);
        Transform floor = Go("Floor").transform;
        var shelves = new System.Collections.Generic.List<ShelfView>();
        for (int x = 0; x < 12; x++)
        {
            for (int y = 0; y < 8; y++)
            {
                Tile tile = Go("Tile" + x + "_" + y, floor).AddComponent<Tile>();
                tile.x = x;
                tile.y = y;
                tile.transform.position = new Vector3(x, y, 0);
                if (y == 5 && x % 2 == 1 && x < 11)
                {
                    ShelfView shelf = Make<ShelfView>(floor, false, v => { v.shelfID = shelves.Count; v.tile = tile; v.dirtPrefab = Dirt(); v.soldPerDirt = 3; });
                    shelf.gameObject.AddComponent<BoxCollider2D>();
                    shelf.transform.position = tile.transform.position;
                    shelf.standPoint.position = new Vector3(x, y - 1, 0);
                    shelves.Add(shelf);
                }
            }
        }
        Transform entry = Go("CustomerEntry").transform;
        entry.position = new Vector3(0, 0, 0);
        Make<SupermallEngine>(null, false, e =>
        {
            e.Shelves = shelves.ToArray();
            e.customerEntry = entry;
            e.customerPrefab = Prefab<Customer>(null, false);
            e.uiEffect = Make<UIEffectHandler>(canvas, true);
        });
        Shutter(canvas);
        Make<CustomerGenerationLogic>(null, false, c => c.settings = new System.Collections.Generic.List<XP_GAME_SETTINGS> { new XP_GAME_SETTINGS
        {
            xp = 1, maxOrdersPerCustomer = 2, maxOrdersToDemand = 6, maxSellingCount = 20, gameSetings = new System.Collections.Generic.List<MODE_SETTINGS>
            {
                new MODE_SETTINGS { mode = GAME_MODE.EASY, categorySettings = new[] { 1, 1, 1, 0 } },
                new MODE_SETTINGS { mode = GAME_MODE.MEDIUM, categorySettings = new[] { 1, 1, 1, 1 } },
                new MODE_SETTINGS { mode = GAME_MODE.HARD, categorySettings = new[] { 2, 1, 1, 1 } },
            }
        } });
        GameObject paths = Go("PathRequestManager");
        paths.AddComponent<PathFinding>();
        paths.AddComponent<PathRequestManager>();
        Make<HeroController>(floor).transform.position = new Vector3(1, 2, 0);
        Make<HoleInImage>(canvas, true, h => { h.holeAt = HOLE_AT.NONE; h.image = Ui("Hole", h.transform).AddComponent<RawImage>(); h.image.texture = new Texture2D(8, 8); });
        Make<BillingCounter>();
        Make<CashierHandler>();
        PowerUps(canvas);
        Make<StoreCapacityBarControl>(canvas, true);
        Make<InBucketStandController>(null, false, b =>
        {
            b.baskets = new GameObject[2 * b.defaultAvailableBaskets];
            for (int i = 0; i < b.baskets.Length; i++) b.baskets[i] = Go("Basket" + i, b.transform);
        });
        Make<AutoFiller>(null, false, a => a.fillPrefab = Prefab<ParabolicFill>(f => f.product = Go("Unit", f.transform).AddComponent<SpriteRenderer>().transform, false));
        Make<TickManager>(null, false, t => t.tickPrefab = Prefab<Transform>(null, false).gameObject);
        Make<InvetoryView>(canvas, true);
        ShelfChoice(canvas);
        Make<InGameDecorationsHandler>();
        Make<ItemsAddeerCollectItem>();
        Make<ToastManager>(canvas, true);
    }

    /// <summary>The store HUD: Play, pause, map, market and decorations buttons; the day, map, market and customer counters each on its badge.</summary>
    static UiTest StoreHud(Transform canvas)
    {
        Text Badge(string name, Transform parent) => Ui(name, Ui(name + "Badge", parent).AddComponent<Image>().transform).AddComponent<Text>();
        return Make<UiTest>(canvas, true, u =>
        {
            u.StartButton = ButtonTo("StartButton", u.transform, u.Play).gameObject;
            u.pauseButton = ButtonTo("PauseButton", u.transform, u.Pause).gameObject;
            u.mainMenuMapButton = ButtonTo("MapButton", u.transform, u.Factory).gameObject;
            u.ingameDecorationsButton = ButtonTo("DecorationsButton", u.transform, u.openInGameDecorations).gameObject;
            u.CompleteThisLevelButton = ButtonTo("CompleteThisLevelButton", u.transform, u.completeThisLevel).gameObject;
            ButtonTo("MarketButton", u.transform, u.openMarket);
            u.dayCount = Badge("dayCount", u.transform);
            u.mapCount = Badge("mapCount", u.transform);
            u.marketCountUI = Badge("marketCountUI", u.transform);
            Make<UpdateCustomers>(u.transform, true, c => c.customersText = Badge("customersText", c.transform));
        });
    }

    /// <summary>The store's pages: decorations, pause (Resume; Main Menu resumes, then leaves for the map) and the end of the day with its perfection reward and a row per product sold.</summary>
    static void StorePages(UIManager ui, UiTest hud)
    {
        InGameDecorativeshandler decoratives = Page<InGameDecorativeshandler>(ui, UI_PAGES_ID.InGameDecoratives, d => ButtonTo("Close", d.transform, d.close));
        decoratives.decoratives = new[] { Decorative(decoratives, INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET) };
        Page<PauseMenuHandler>(ui, UI_PAGES_ID.Pause, p =>
        {
            ButtonTo("Resume", p.transform, hud.Resume);
            p.mainMenuBtn = ButtonTo("MainMenu", p.transform, hud.Resume);
            p.mainMenuBtn.onClick.AddListener(hud.Factory);
        });
        Page<GameOverScreen>(ui, UI_PAGES_ID.GAME_FINISH, g =>
        {
            ButtonTo("NextDay", g.transform, hud.RestartGame);
            ButtonTo("Map", g.transform, hud.Factory);
            g.productSoldRow = Prefab<ProductSold>();
            g.perfectionReward = Make<PerfectionRewardPopup>(g.transform, true);
            ButtonTo("Claim", g.perfectionReward.transform, g.perfectionReward.Claim);
            g.perfectionReward.gameObject.SetActive(false);
        });
    }

    /// <summary>A row of the decorations page: its buy button calls purchaseDecorative with the type.</summary>
    static InGameDecorativeshandler.DecorativeObject Decorative(InGameDecorativeshandler page, INGAME_DECORATIVE_TYPE type)
    {
        Transform row = Ui(type.ToString(), page.transform).transform;
        Transform price = Ui("Price", row).transform;
        return new InGameDecorativeshandler.DecorativeObject
        {
            type = type,
            btn = ButtonTo("Buy", row, () => page.purchaseDecorative((int)type)),
            icon = Ui("Icon", row).AddComponent<Image>(),
            limitText = Ui("Limit", row).AddComponent<Text>(),
            coinsText = Ui("Coins", price).AddComponent<Text>(),
            nameText = Ui("Name", row).AddComponent<Text>(),
            purchaseIcon = Ui("PriceIcon", price).AddComponent<Image>(),
            LockTint = Ui("Lock", row).AddComponent<Image>(),
            Tick = Ui("Tick", row).AddComponent<Image>(),
            xpText = Ui("Xp", row).AddComponent<Text>(),
        };
    }

    /// <summary>The product choice of a shelf: a button (icon, count) per product offered, and the slots the chosen product flies into.</summary>
    static void ShelfChoice(Transform canvas)
    {
        ShelfViewUI s = Make<ShelfViewUI>(canvas, true, v => v.panel = Ui("Panel", v.transform, false));
        s.productButtons = new Button[6];
        s.productIcons = new Image[6];
        s.productCounts = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            s.productButtons[i] = Ui("Product" + i, s.panel.transform).AddComponent<Button>();
            s.productIcons[i] = Ui("Icon", s.productButtons[i].transform).AddComponent<Image>();
            s.productCounts[i] = Ui("Count", s.productButtons[i].transform).AddComponent<Text>();
        }
        s.slots = new[] { Ui("Slot0", s.panel.transform).AddComponent<Image>(), Ui("Slot1", s.panel.transform).AddComponent<Image>(), Ui("Slot2", s.panel.transform).AddComponent<Image>() };
        Make<ParabolicAnimation>(null, false, a =>
        {
            a.AnimationItem = new System.Collections.Generic.List<Transform>();
            a.product = Go("Unit", a.transform).AddComponent<SpriteRenderer>().transform;
            a.targetPos = Go("Slots").transform;
            a.targetPos.position = new Vector3(-4, 2, 0);
        });
    }

    /// <summary>The dirt spot a shelf leaves: its sorting starts off and is switched on by DirtInfo.</summary>
    static DirtInfo Dirt()
    {
        return Prefab<DirtInfo>(d =>
        {
            d.sortlayer = d.gameObject.AddComponent<SpriteSorting>();
            d.sortlayer.Type = SpriteSorting.ObjectType.DIRT;
            d.sortlayer.Root = d.transform;
            Go("Spot", d.transform).AddComponent<SpriteRenderer>();
            d.sortlayer.enabled = false;
        }, false);
    }

    /// <summary>The shutter over the store: its clips call back when it has opened (open 1) and while it closes (open 2).</summary>
    static void Shutter(Transform canvas)
    {
        Make<LoadinShutter>(canvas, true, s =>
        {
            s.loadingAnimator = s.gameObject.AddComponent<Animator>();
            s.loadingAnimator.AddClipEvent(SupermallConstants.open, LoadinShutter.open, 0.5f, "shutterOPenCompleted");
            s.loadingAnimator.AddClipEvent(SupermallConstants.open, LoadinShutter.closing, 0.2f, "closeTextEnable");
            s.loadingAnimator.AddClipEvent(SupermallConstants.open, LoadinShutter.closing, 0.5f, "shutterClosed");
        });
    }

    /// <summary>The power-up buttons; each bar sits on its own holder, which a running timed power-up shows.</summary>
    static void PowerUps(Transform canvas)
    {
        Make<PowerUpHandler>(canvas, true, h =>
        {
            h.powerUpsPanel = Ui("PowerUps", h.transform);
            powerUP PowerUp(POWERUP_TYPE type, float time, bool coolDown) => Add<powerUP>(Ui(type.ToString(), h.powerUpsPanel.transform), p =>
            {
                p.type = type;
                p.time = time;
                p.considerCoolDown = coolDown;
                p.ProgressBar = Ui("ProgressBar", Ui("Bar", p.transform, false).transform).AddComponent<Image>();
                p.helpUi = Ui("Help", p.transform, false);
                p.gameObject.AddComponent<Button>().onClick.AddListener(() => p.startPowerUP(null));
            });
            h.powerUps = new[] { PowerUp(POWERUP_TYPE.TYPE_2XPORFIT, 10, false), PowerUp(POWERUP_TYPE.TYPE_AUTOFILL, 0, false), PowerUp(POWERUP_TYPE.TYPE_SKATE, 10, true) };
        });
    }

    /// <summary>A friend's town: the camera, the friend's roadside shop and like/add-friend buttons, the HUD.</summary>
    static void Friends()
    {
        Persistent();
        MainCamera().gameObject.AddComponent<FriendsCameraController>();
        Go("IsoWorld").AddComponent<IsoTools.IsoWorld>();
        Transform canvas = Canvas();
        UIManager ui = Make<UIManager>(canvas, true);
        Pages(ui);
        FriendsTown(canvas, Make<FriendsUIhandler>(canvas, true, f => f.shopUI = RoadsideShop(ui, true)));
        Hud(canvas);
        Make<ToastManager>(canvas, true);
    }

    /// <summary>The friend's market name, the like and add-friend buttons, the button opening the friend's shop, whose slot buttons buy, and the push banner.</summary>
    static void FriendsTown(Transform canvas, FriendsUIhandler f)
    {
        Make<FriendsNameUIHandler>(canvas, true);
        Make<InGamePushNotifierHandler>(canvas, true);
        f.likeButton.onClick.AddListener(f.like);
        f.addFriendButton.AddComponent<Button>().onClick.AddListener(f.addFriend);
        ButtonTo("ShopButton", canvas, () => UIManager.ShowPage(UI_PAGES_ID.RoadsideShopUI));
        ButtonTo("HomeButton", canvas, () => Analytics.Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME));
        for (int i = 0; i < f.shopUI.slotTexts.Length; i++)
        {
            int index = i;
            f.shopUI.slotTexts[i].transform.parent.GetComponent<Button>().onClick.AddListener(() => f.shopUI.buySlot(index));
        }
    }
}
