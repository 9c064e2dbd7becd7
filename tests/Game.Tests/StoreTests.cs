using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Analytics;

/// <summary>Job 7: store play — A* walking, shelves filled from the trolley, the day's orders, the trolley, sorting and dirt.</summary>
public class StoreTests
{
    /// <summary>A store floor of w × h tiles one unit apart, with a PathFinding and its PathRequestManager.</summary>
    static Dictionary<(int, int), Tile> Floor(int w, int h)
    {
        var tiles = new Dictionary<(int, int), Tile>();
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++)
            {
                Tile t = tiles[(x, y)] = World.Make<Tile>();
                t.x = x; t.y = y;
                t.node = new ANode(true, t.transform.position = new Vector3(x, y, 0), x, y);
            }
        World.Make<PathFinding>().gameObject.AddComponent<PathRequestManager>();
        return tiles;
    }

    /// <summary>A store (GamePlay scene) with one shelf of the product, whose capacity level is upgrade.</summary>
    internal static ShelfView Store(PRODUCT_IDS product, int inInventory, int upgrade = 2)
    {
        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        SupermallEngine.State = SupermallEngine.STATE.STATE_PLAY;
        SupermallEngine.Pause = false;
        Inventory.SetInstanceToNull();
        Inventory.GetProduct(product).AddCount(inInventory, false, false);
        ShelfView view = World.Fill(World.Make<ShelfView>("shelf"));
        view.transform.position = new Vector3(3, 0, 0);
        view.Shelf.CurrentItemId = (int)product;
        view.Shelf.UpgradeId = upgrade;
        SupermallEngine store = Singleton<SupermallEngine>.Instance;
        store.Shelves = new[] { view };
        store.RefreshProducts();
        Singleton<FtueManager>.Instance.TrolyUpgradeIndex = 0;
        Trolley.getInstance().resetLimit();
        Trolley.getInstance().CurrentItemsCount = 0;
        return view;
    }

    [Fact]
    public void CustomerPathGoesAroundABlockedTile()
    {
        World.Fresh();
        var tiles = Floor(3, 2);
        tiles[(1, 0)].node.Walkable = false;
        List<ANode> path = null;
        bool found = false;

        PathRequestManager.RequestPath("customer", new Vector3(0, 0, 0), new Vector3(2, 0, 0), (s, t, p, ok) => { path = p; found = ok; });
        EngineLoop.RunUntil(() => path != null, 10);

        Assert.True(found);
        Assert.Equal(new[] { "0,1", "1,1", "2,1", "2,0" }, path.Select(n => n.ToString()));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The store HUD (UiTest) with the objects its Start and buttons touch.</summary>
    internal static UiTest Ui()
    {
        UiTest ui = null;
        EngineLoop.Build(() =>
        {
            ui = World.Make<UiTest>();
            Text Label(string n)
            {
                GameObject box = new GameObject(n + "Box");
                box.AddComponent<Image>();
                Text t = new GameObject(n).AddComponent<Text>();
                t.transform.SetParent(box.transform);
                return t;
            }
            ui.dayCount = Label("day"); ui.startADayText = Label("startA"); ui.dayText = Label("dayWord"); ui.mapCount = Label("map");
            ui.pauseButton = new GameObject("pause");
            ui.handObject = new GameObject("hand");
            ui.StartButton = new GameObject("start").AddComponent<Button>().gameObject;
        });
        return ui;
    }

    [Fact]
    public void ShelfIsStockedUnitByUnitFromTheInventoryUntilItRunsOut()
    {
        World.Fresh();
        ShelfView shelf = Store(PRODUCT_IDS.APPLE, 3);
        Inventory.GetProduct(PRODUCT_IDS.APPLE).AddCount(2, true, false);
        Trolley.getInstance().fillTrolley();
        ParabolicFill fill = World.Make<ParabolicFill>();
        fill.AnimationItem = new List<Transform>();
        fill.product = EngineLoop.Prefab(() => new GameObject("unit").AddComponent<SpriteRenderer>().gameObject).transform;

        fill.Fill(new GameObject("trolley").transform, Sprite.Placeholder("apple", 8, 8), 6, shelf);
        Assert.True(EngineLoop.RunUntil(() => fill == null, 300));

        Assert.Equal((5, 2, "5"), (shelf.Shelf.CurrentItemsCount, shelf.Shelf.OrganicProductCount, shelf.Count.text));
        Assert.Equal(0, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty);
        Assert.NotNull(GameObject.Find("FloatingText_" + TextManager.TEXTS.DONT_HAVE_THIS_ITEM));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CompletingTheDaySellsEveryOrderFromTheInventoryAndPaysForIt()
    {
        World.Fresh();
        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        Inventory.SetInstanceToNull();
        ProductInfo apple = Inventory.GetProduct(PRODUCT_IDS.APPLE), milk = Inventory.GetProduct(PRODUCT_IDS.MILK);
        apple.AddCount(2, true, false); apple.AddCount(5, false, false);
        milk.AddCount(4, false, false);
        Hud.Make();
        World.Make<AdsManager>();
        EngineLoop.Step();
        UiTest ui = Ui();
        CustomerGenerationLogic.Instance = World.Make<CustomerGenerationLogic>();
        CustomerGenerationLogic.Instance.categoryOrderDetails = new List<CategoryOrderDetails>
        {
            new CategoryOrderDetails { customerType = CUSTOMER_TYPE.UNCLE, XP_RewardFor_Customer = 2, order = new List<Order> { new Order(0, 3, false) } },
            new CategoryOrderDetails { customerType = CUSTOMER_TYPE.GUY, XP_RewardFor_Customer = 1, order = new List<Order> { new Order(3, 2, false) } },
        };
        ObjectiveHandler.getInstance().reset();
        Singleton<FtueManager>.Instance.SupermMallIndex = 0;
        XP.CurrentDAY = 2; XP.Coins = 100; XP.CurrentSubXP = 0;

        ui.completeThisLevel();

        Assert.Equal(100 + 3 * 2 + 2 * 4, XP.Coins);
        Assert.Equal((4, 0, 2), (apple.Qty, apple.OrganicCount, milk.Qty));
        Assert.Equal(2, ObjectiveHandler.getInstance().CustomersServed);
        Assert.Equal(3, ObjectiveHandler.getInstance().ItemsServedDetails[PRODUCT_IDS.APPLE]);
        Assert.Equal(Util.CalculateXp(apple.Time) * 2 / 2 + 2 + 1, XP.CurrentSubXP);
        Assert.Equal(3, XP.CurrentDAY);
        Assert.Equal(SupermallEngine.STATE.STATE_FINISH, SupermallEngine.State);
        Assert.Equal(UI_PAGES_ID.GAME_FINISH, UIManager.CurrentPage);

        ui.StartButton.GetComponent<Button>().interactable = false;
        ui.completeThisLevel();
        Assert.Equal(3, XP.CurrentDAY);
        Assert.Empty(EngineLoop.Exceptions);
    }

    static MODE_SETTINGS Mode(GAME_MODE mode, params int[] perCategory)
    {
        return new MODE_SETTINGS { mode = mode, categorySettings = perCategory };
    }

    static CustomerGenerationLogic Generator()
    {
        Inventory.SetInstanceToNull();
        Inventory.GetProduct(PRODUCT_IDS.APPLE).AddCount(30, false, false);
        Inventory.GetProduct(PRODUCT_IDS.MILK).AddCount(30, false, false);
        Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall = new List<int> { 0, 3 };
        GameEngine.xpDetails = new XPSystemDetail(1, 30);
        CustomerGenerationLogic.Instance = World.Make<CustomerGenerationLogic>();
        CustomerGenerationLogic.Instance.settings = new List<XP_GAME_SETTINGS>
        {
            new XP_GAME_SETTINGS
            {
                xp = 1, maxOrdersPerCustomer = 1, maxOrdersToDemand = 20, maxSellingCount = 20,
                gameSetings = new List<MODE_SETTINGS> { Mode(GAME_MODE.EASY, 3, 3, 0, 0), Mode(GAME_MODE.MEDIUM, 0, 1, 0, 1), Mode(GAME_MODE.HARD, 2, 0, 1, 0) }
            }
        };
        XP.CurrentXP = 1;
        return CustomerGenerationLogic.Instance;
    }

    [Fact]
    public void DaysCustomersComeByCategoryFromTheSettingsOfTheDaysMode()
    {
        World.Fresh();
        CustomerGenerationLogic logic = Generator();
        string Customers() => string.Join(",", logic.categoryOrderDetails.Select(c => c.customerType + ":" + c.order.Sum(o => o.Qty)).OrderBy(x => x));

        XP.CurrentDAY = 3;
        logic.startLogic();
        Assert.Equal("GRANDMA:1,NEW_GUY:2,UNCLE:1", Customers());
        Assert.Equal(3, CustomerGenerationLogic.maxCustomers);
        Assert.Equal(4, ObjectiveHandler.productsToSellCount);
        Assert.Equal(GameEngine.xpDetails.TotalXpForGamePlay, logic.categoryOrderDetails.Sum(c => c.XP_RewardFor_Customer));

        XP.CurrentDAY = 4;
        logic.startLogic();
        Assert.Equal("GUY:2,NEW_KID:1", Customers());

        XP.CurrentDAY = 1;
        logic.startLogic();
        Assert.Equal(4, logic.categoryOrderDetails.Count);
        Assert.Equal(4, CustomerGenerationLogic.maxCustomers);
        Assert.Equal(25, logic.categoryOrderDetails[0].order[0].ProductID);
    }

    [Fact]
    public void NextCustomerIsOneWhoseTypeIsNotInTheStore()
    {
        World.Fresh();
        CustomerGenerationLogic logic = Generator();
        logic.categoryOrderDetails = new List<CategoryOrderDetails>
        {
            new CategoryOrderDetails { category = CUSTOMER_CATEGORY.CATEGORY_1, customerType = CUSTOMER_TYPE.UNCLE, order = new List<Order>() },
            new CategoryOrderDetails { category = CUSTOMER_CATEGORY.CATEGORY_2, customerType = CUSTOMER_TYPE.GUY, order = new List<Order>() },
        };
        Customer inStore = World.Make<Customer>();
        inStore.CustomerType = CUSTOMER_TYPE.UNCLE;
        Singleton<SupermallEngine>.Instance.Customers.Add(inStore);

        Assert.Equal(CUSTOMER_TYPE.GUY, logic.getCustomer().customerType);
        Assert.Equal(1, logic.getCustomerRemainigCount());
    }

    [Fact]
    public void TrolleyTakesUpToItsLimitAndGivesNoMoreThanItAndTheInventoryHold()
    {
        World.Fresh();
        Store(PRODUCT_IDS.APPLE, 15);
        Trolley trolley = Trolley.getInstance();

        trolley.fillTrolley();
        Assert.Equal(12, trolley.CurrentItemsCount);
        Assert.Equal(12, trolley.fillFromTrolley(20, 0));
        Inventory.GetProduct(PRODUCT_IDS.APPLE).RemoveCount(12);
        Assert.Equal(3, trolley.fillFromTrolley(5, 0));
        trolley.RemoveFromTrolley(20);
        Assert.Equal(0, trolley.CurrentItemsCount);

        Inventory.GetProduct(PRODUCT_IDS.APPLE).AddCount(27, false, false);
        Singleton<FtueManager>.Instance.TrolyUpgradeIndex = 5;
        trolley.resetLimit();
        trolley.fillTrolley();
        Assert.Equal(22, trolley.CurrentItemsCount);
    }

    static SpriteSorting Sorted(SpriteSorting.ObjectType type, float y, int parts)
    {
        SpriteSorting sorting = World.Make<SpriteSorting>(type.ToString());
        sorting.gameObject.AddComponent<SpriteRenderer>();
        sorting.transform.position = new Vector3(0, y, 0);
        sorting.Type = type;
        sorting.Root = new GameObject("root").transform;
        for (int i = 0; i < parts; i++)
        {
            new GameObject("part" + i).AddComponent<SpriteRenderer>().transform.SetParent(sorting.Root);
        }
        return sorting;
    }

    [Fact]
    public void LowerThingsInTheStoreAreDrawnInFront()
    {
        World.Fresh();
        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        SpriteSorting back = Sorted(SpriteSorting.ObjectType.CUSTOMER, 1.5f, 0);
        SpriteSorting front = Sorted(SpriteSorting.ObjectType.CUSTOMER, -0.5f, 0);
        SpriteSorting dirt = Sorted(SpriteSorting.ObjectType.DIRT, 1f, 2);
        SpriteSorting shelf = Sorted(SpriteSorting.ObjectType.SHELF, 2f, 3);

        EngineLoop.Step();

        Assert.Equal(-1500, back.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(500, front.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.All(dirt.Root.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(-1000 + 13, r.sortingOrder));
        Assert.Equal(new[] { -1999, -1998, -1997 }, shelf.Root.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sortingOrder));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ShelfGetsDirtyAfterSalesAndTheDirtGoesWhenItIsCleaned()
    {
        World.Fresh();
        ShelfView shelf = Store(PRODUCT_IDS.APPLE, 0);
        shelf.dirtPrefab = EngineLoop.Prefab(() =>
        {
            GameObject go = new GameObject("dirt");
            DirtInfo info = go.AddComponent<DirtInfo>();
            info.sortlayer = go.AddComponent<SpriteSorting>();
            info.sortlayer.enabled = false;
            return go;
        }).GetComponent<DirtInfo>();

        shelf.AddSold(shelf.soldPerDirt);
        DirtInfo dirt = shelf.Dirt;
        Assert.False(dirt.collected || dirt.sortlayer.enabled);
        EngineLoop.RunUntil(() => dirt.sortlayer.enabled, 40);
        Assert.InRange(Time.time, 0.45f, 0.6f);

        shelf.Clean();
        EngineLoop.Step();
        Assert.True(dirt.collected);
        Assert.True(dirt == null);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ProductChosenForAShelfFliesIntoEachSlotAndThenThePanelCloses()
    {
        World.Fresh();
        ShelfView shelf = Store(PRODUCT_IDS.APPLE, 0);
        Inventory.GetProduct(PRODUCT_IDS.MILK).AddCount(4, false, false);
        ParabolicAnimation flight = World.Make<ParabolicAnimation>();
        flight.AnimationItem = new List<Transform>();
        flight.product = new GameObject("template").AddComponent<SpriteRenderer>().transform;
        flight.targetPos = new GameObject("slots").transform;
        flight.targetPos.position = new Vector3(-4, 2, 0);
        ShelfViewUI ui = Singleton<ShelfViewUI>.Instance;
        ui.panel = new GameObject("panel");
        ui.slots = Enumerable.Range(0, 3).Select(i => new GameObject("slot" + i).AddComponent<Image>()).ToArray();
        EngineLoop.Step();

        ui.Open(shelf);
        ui.SelectProduct((int)PRODUCT_IDS.MILK);
        Assert.Equal((int)PRODUCT_IDS.MILK, shelf.Shelf.CurrentItemId);
        Assert.True(ui.panel.activeSelf);
        Assert.DoesNotContain(ui.slots, s => s.gameObject.activeSelf);

        Assert.True(EngineLoop.RunUntil(() => !ui.panel.activeSelf, 200));
        Assert.All(ui.slots, s => Assert.True(s.gameObject.activeSelf));
        Assert.Empty(flight.AnimationItem);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
