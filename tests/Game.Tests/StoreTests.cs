/*
 * Runs store play on top of a real start. StoreScene starts a new game, sets the day, enters the
 * store through the map's Play button and assigns products to shelves by tapping and pressing
 * buttons, as a player would. Each StoreTests test enters the store this way, drives a day or one
 * subsystem, and checks coins, inventory, customers, paths, the trolley or draw order. Each stops
 * its server in finally. Clicks and taps step the engine so their effects apply before the next
 * check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Analytics;

/// <summary>The store as the player reaches it: the game started as the program starts it, the map, then the store through SceneLoader.</summary>
static class StoreScene
{
    public static SupermallEngine Engine => Singleton<SupermallEngine>.Instance;
    public static UiTest Hud => Singleton<UiTest>.Instance;

    /// <summary>Starts a new game (a new player has 5 of each first-level product) on the given day, goes into the store and gives the first shelves the products.</summary>
    public static GameServerStandIn.GameServer Enter(int day, params PRODUCT_IDS[] products)
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        // The day is set before the visit, so the store opens on that day.
        XP.CurrentDAY = day;
        Visit();
        // Shelf i gets products[i], in the order given.
        for (int i = 0; i < products.Length; i++)
        {
            Assign(i, products[i]);
        }
        return server;
    }

    /// <summary>From the map into the store by the map's Play button, until the store's shutter has opened.</summary>
    public static void Visit()
    {
        World.Press("playButton");
        // Waits for both the store scene and the end of the shutter's loading before shelves are
        // used.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SupermallConstants.GAMEPLAY_SCENE_NAME && !Singleton<LoadinShutter>.Instance.isLoadingActive, 600));
    }

    public static void Press(GameObject button)
    {
        button.GetComponent<Button>().onClick.Invoke();
        // One step lets the click's effects apply before the caller checks them.
        EngineLoop.Step();
    }

    public static void Tap(Component c)
    {
        // Converts the world position to screen space, then presses and releases the mouse over
        // two steps as a click.
        Vector3 at = Camera.main.WorldToScreenPoint(c.transform.position);
        Input.SetMouse(at, true);
        EngineLoop.Step();
        Input.SetMouse(at, false);
        EngineLoop.Step();
    }

    /// <summary>Taps the shelf, presses the product's button on the panel that opens and waits until the product has flown in and the panel closed.</summary>
    public static void Assign(int shelf, PRODUCT_IDS product)
    {
        ShelfViewUI choice = Singleton<ShelfViewUI>.Instance;
        Tap(Engine.Shelves[shelf]);
        Assert.True(choice.panel.activeSelf);
        // The button is picked by the product's index in ProductItemAvailableInInvetory, so the
        // buttons must follow that list's order.
        Press(choice.productButtons[Engine.ProductItemAvailableInInvetory.FindIndex(p => p.Id == (int)product)].gameObject);
        Assert.True(EngineLoop.RunUntil(() => !choice.panel.activeSelf, 200));
    }

    public static bool DayOver() => UIManager.CurrentPage == UI_PAGES_ID.GAME_FINISH;
}

/// <summary>Store play: shelves given products, a day of customers buying what the hero stocks, A* walking, the trolley, sorting and dirt.</summary>
public class StoreTests
{
    [Fact]
    public void ADayServesTheCustomersFromTheShelvesTheHeroStocksAndCleans()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE, PRODUCT_IDS.MILK, PRODUCT_IDS.BREAD);
        try
        {
            SupermallEngine store = StoreScene.Engine;
            ShelfView apples = store.Shelves[0], milk = store.Shelves[1], bread = store.Shelves[2];
            Assert.All(Singleton<ShelfViewUI>.Instance.slots, s => Assert.True(s.gameObject.activeSelf));
            // The bread went elsewhere: its shelf now holds a product not owned.
            Inventory.GetProduct(PRODUCT_IDS.BREAD).RemoveCount(5); // the bread went elsewhere: its shelf now holds a product not owned

            // Start finds the bread shelf holding a product that is not owned. It shows that
            // shelf's exclamation icon and stays in ASSIGN_SHELF.
            StoreScene.Press(StoreScene.Hud.StartButton);
            Assert.True(bread.ExlamationIcon.activeSelf);
            Assert.Equal(SupermallEngine.STATE.ASSIGN_SHELF, SupermallEngine.State);
            // Shelf 2 is given milk instead, so the next Start is accepted.
            StoreScene.Assign(2, PRODUCT_IDS.MILK);
            StoreScene.Press(StoreScene.Hud.StartButton);
            EngineLoop.Step();
            Assert.Equal(SupermallEngine.STATE.STATE_PLAY, SupermallEngine.State);
            // Starting the day advances it from 3 to 4.
            Assert.Equal(4, XP.CurrentDAY);

            // Tapping a shelf sends the hero to stock it.
            StoreScene.Tap(apples);
            StoreScene.Tap(milk);
            Assert.True(EngineLoop.RunUntil(() => apples.Shelf.CurrentItemsCount > 0 && milk.Shelf.CurrentItemsCount > 0, 600));
            Assert.True(EngineLoop.RunUntil(() => store.Shelves.Any(s => s.Dirt != null), 900));
            ShelfView dirty = store.Shelves.First(s => s.Dirt != null);
            DirtInfo dirt = dirty.Dirt;
            // Waits until the dirt is drawn before tapping it.
            Assert.True(EngineLoop.RunUntil(() => dirt.sortlayer.enabled, 30));
            StoreScene.Tap(dirty);
            Assert.True(EngineLoop.RunUntil(() => dirt == null, 300));

            Assert.True(EngineLoop.RunUntil(StoreScene.DayOver, 3000));
            Assert.InRange(ObjectiveHandler.getInstance().CustomersServed, 1, SupermallEngine.NumberOfCustomerGenerated);
            // The counter shows customers served over maxCustomers.
            Assert.Equal(ObjectiveHandler.getInstance().CustomersServed + "/" + CustomerGenerationLogic.maxCustomers, UnityEngine.Object.FindObjectOfType<UpdateCustomers>().customersText.text);
            // A new game's 200 coins plus everything earned in the day.
            Assert.Equal(200 + ObjectiveHandler.totalCoinsEarned, XP.Coins);
            int sold = ObjectiveHandler.getInstance().ItemsServedDetails.Values.Sum();
            // A new player has 5 apples and 5 milk, so 10 minus the items sold must remain, with
            // every shelf empty.
            Assert.Equal(10 - sold, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty + Inventory.GetProduct(PRODUCT_IDS.MILK).Qty);
            Assert.All(store.Shelves, s => Assert.Equal(0, s.Shelf.CurrentItemsCount));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void PathsGoAroundTheShelvesOfADayAndNotThroughThem()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE);
        try
        {
            StoreScene.Press(StoreScene.Hud.StartButton);
            List<ANode> path = null;
            // The path from (1,4) to (1,6) must go around the shelf between them. A not-found
            // result becomes an empty list, so the wait ends and the count check fails instead of
            // timing out.
            PathRequestManager.RequestPath(new Vector3(1, 4, 0), new Vector3(1, 6, 0), (from, to, nodes, found) => path = found ? nodes : new List<ANode>());
            Assert.True(EngineLoop.RunUntil(() => path != null, 10));
            Assert.Equal(4, path.Count);
            Assert.DoesNotContain("1,5", path.Select(n => n.ToString()));
            Assert.Equal("1,6", path.Last().ToString());

            Unit unit = World.Make<Unit>();
            unit.transform.position = new Vector3(1, 4, 0);
            unit.target = new GameObject("Target").transform;
            unit.target.position = path.Last().position;
            // A Unit given the path's last node as its target must reach it exactly.
            Assert.True(EngineLoop.RunUntil(() => unit.transform.position == unit.target.position, 300));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TheDaysCustomersComeFromTheDaysModeShareItsXpAndTheNextIsOneWhoseTypeIsNotInTheStore()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE, PRODUCT_IDS.MILK);
        try
        {
            CustomerGenerationLogic logic = CustomerGenerationLogic.Instance;
            List<CategoryOrderDetails> customers = null;
            // The same rules must hold for day 1 and day 5.
            foreach (int day in new[] { 1, 5 })
            {
                XP.CurrentDAY = day;
                logic.startLogic();
                customers = logic.categoryOrderDetails;
                Assert.Equal(CustomerGenerationLogic.maxCustomers, customers.Count);
                // The customers' XP rewards sum to the day's gameplay XP, and their quantities sum
                // to the items to sell.
                Assert.Equal(GameEngine.xpDetails.TotalXpForGamePlay, customers.Sum(c => c.XP_RewardFor_Customer));
                Assert.Equal(ObjectiveHandler.productsToSellCount, customers.Sum(c => c.TotalQty));
                Assert.InRange(customers.Sum(c => c.order.Count), 1, 6);
                Assert.All(customers, c => Assert.InRange(c.order.Count, 1, 2));
                if (day == 1) Assert.Equal(25, customers[0].order[0].ProductID);
            }
            // Checked on the day 5 list left by the loop.
            Assert.DoesNotContain(customers, c => c.category == CUSTOMER_CATEGORY.CATEGORY_4);

            CUSTOMER_TYPE inStore = customers[0].customerType;
            // A VIP of the first customer's type enters the store. The next customer must be of
            // another type, and one fewer remains.
            StoreScene.Engine.generateVipCustomer(new CustomerOrderDetails { customerType = inStore, order = new List<Order>() });
            int left = customers.Count;
            Assert.NotEqual(inStore, logic.getCustomer().customerType);
            Assert.Equal(left - 1, logic.getCustomerRemainigCount());
            // Below the server's second level (5): its first level's setting.
            XP.CurrentXP = 3; // below the server's second level (5): its first level's setting
            logic.startLogic();
            Assert.Equal(1, logic.getSelectedSetting().Setting.xp);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void OnTheFirstDayTheItemsToSellAreThoseOfTheFourCustomersKept()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE);
        try
        {
            CustomerGenerationLogic logic = CustomerGenerationLogic.Instance;
            // Six customers of one order.
            logic.settings[0].getModeSetting(GAME_MODE.EASY).categorySettings = new[] { 2, 2, 2, 0 }; // six customers of one order
            XP.CurrentDAY = 1;
            logic.startLogic();
            // Only four of the six configured customers are kept.
            Assert.Equal(4, logic.categoryOrderDetails.Count);
            Assert.Equal(ObjectiveHandler.productsToSellCount, logic.categoryOrderDetails.Sum(c => c.TotalQty));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TrolleyTakesUpToItsLimitAndGivesNoMoreThanItAndTheInventoryHold()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE);
        try
        {
            ProductInfo apples = Inventory.GetProduct(PRODUCT_IDS.APPLE);
            // Sets apples to exactly 15.
            apples.AddCount(15 - apples.Qty, false, false);
            // At upgrade index 0 the limit is 12.
            Singleton<FtueManager>.Instance.TrolyUpgradeIndex = 0;
            Trolley trolley = Trolley.getInstance();
            trolley.resetLimit();

            trolley.fillTrolley();
            Assert.Equal(12, trolley.CurrentItemsCount);
            // fillFromTrolley gives the smaller of the request and the trolley's contents: min(20,
            // 12) = 12.
            Assert.Equal(12, trolley.fillFromTrolley(20, 0));
            // 3 apples remain, so the next fill gives min(5, 3) = 3.
            apples.RemoveCount(12);
            Assert.Equal(3, trolley.fillFromTrolley(5, 0));
            trolley.RemoveFromTrolley(20);
            Assert.Equal(0, trolley.CurrentItemsCount);

            // 3 + 27 = 30 apples, so the limit rather than the stock sets the 22 below.
            apples.AddCount(27, false, false);
            // The first level past the table adds 2.
            Singleton<FtueManager>.Instance.TrolyUpgradeIndex = 4; // the first level past the table adds 2
            trolley.resetLimit();
            trolley.fillTrolley();
            Assert.Equal(22, trolley.CurrentItemsCount);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void AfterTheUpgradersHelpAMallUpgradeTappedOnTheMapMakesCompletingTheDayAtOncePayWithTheUpgradesShare()
    {
        GameServerStandIn.GameServer server = TownMap.Start(coins: 1000);
        try
        {
            MallUpgrader upgrader = UnityEngine.Object.FindObjectOfType<MallUpgrader>();
            // Waits for the upgraders' help to end before tapping.
            Assert.True(EngineLoop.RunUntil(() => !MallUpgrader.isShowingHelp, 300));
            Vector3 seen = Camera.main.WorldToViewportPoint(upgrader.transform.position);
            // The upgrader must be inside the camera's view for the tap to reach it.
            Assert.InRange(seen.x, 0f, 1f);
            Assert.InRange(seen.y, 0f, 1f);
            // 999 coins are not enough, so the index stays 0.
            XP.Coins = 999;
            StoreScene.Tap(upgrader);
            Assert.Equal(0, Singleton<FtueManager>.Instance.SupermMallIndex);
            // 1000 coins pay for the upgrade exactly, leaving 0 coins and index 1.
            XP.Coins = 1000;
            StoreScene.Tap(upgrader);
            Assert.Equal((0f, 1), (XP.Coins, Singleton<FtueManager>.Instance.SupermMallIndex));
            XP.CurrentDAY = 2;
            StoreScene.Visit();
            ProductInfo apple = Inventory.GetProduct(PRODUCT_IDS.APPLE), milk = Inventory.GetProduct(PRODUCT_IDS.MILK);
            apple.AddCount(2, true, false);
            // Two fixed customers replace the generated ones: 3 apples for one and 5 of product 3
            // for the other, with XP 2 and 1.
            CustomerGenerationLogic.Instance.categoryOrderDetails = new List<CategoryOrderDetails>
            {
                new CategoryOrderDetails { customerType = CUSTOMER_TYPE.UNCLE, XP_RewardFor_Customer = 2, order = new List<Order> { new Order(0, 3, false) } },
                new CategoryOrderDetails { customerType = CUSTOMER_TYPE.GUY, XP_RewardFor_Customer = 1, order = new List<Order> { new Order(3, 5, false) } },
            };
            XP.Coins = 100;
            XP.CurrentSubXP = 0;

            StoreScene.Press(StoreScene.Hud.CompleteThisLevelButton);
            // Integer arithmetic: 100 + 6 + 2100 / 100 = 127.
            Assert.Equal(100 + 3 * 2 + 5 * 4 * 105 / 100, XP.Coins);
            // Apples end at 4 with none organic, and all milk is sold.
            Assert.Equal((4, 0, 0), (apple.Qty, apple.OrganicCount, milk.Qty));
            Assert.Equal(2, ObjectiveHandler.getInstance().CustomersServed);
            Assert.Equal(3, ObjectiveHandler.getInstance().ItemsServedDetails[PRODUCT_IDS.APPLE]);
            // The customers' XP of 2 and 1 is added to the XP from the sold apples.
            Assert.Equal(Util.CalculateXp(apple.Time) * 2 / 2 + 2 + 1, XP.CurrentSubXP);
            Assert.Equal(3, XP.CurrentDAY);
            Assert.Equal(UI_PAGES_ID.GAME_FINISH, UIManager.CurrentPage);
            Assert.False(GameOverScreen.Instance.perfectionReward.gameObject.activeSelf);

            // With the start button greyed, pressing the button again must not advance the day.
            StoreScene.Hud.greyStartButton(true);
            StoreScene.Press(StoreScene.Hud.CompleteThisLevelButton);
            Assert.Equal(3, XP.CurrentDAY);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TheMarketButtonOpensTheSellersPacksWhichAreBoughtForCoinsIntoTheInventory()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3);
        try
        {
            SellerProduct[] packs = Market.getSamSeller().Packages;
            // Quantities owned before, so each pack's Qty can be checked as added.
            int[] owned = packs.Select(p => Inventory.GetProduct(p.ProductId).Qty).ToArray();
            XP.Coins = 100;
            World.Press("MarketButton");
            SellerShopUI page = Singleton<SellerShopUI>.Instance;
            Assert.Equal(UI_PAGES_ID.SELLER_SHOP, UIManager.CurrentPage);

            World.Press("Package0", page);
            World.Press("Package1", page);
            Assert.Equal(100 - packs[0].Price - packs[1].Price, XP.Coins);
            Assert.Equal(owned.Select((q, i) => q + packs[i].Qty), packs.Select(p => Inventory.GetProduct(p.ProductId).Qty));
            // The first pack's buy button is disabled once bought.
            Assert.False(page.buyButtons[0].interactable);
            World.Press("Close", page);
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// Makes a sorted object with its own renderer at height y, and a root holding parts child
    /// renderers.
    /// </summary>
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
        // Sorting uses the store's rules only under the gameplay scene name.
        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        SpriteSorting back = Sorted(SpriteSorting.ObjectType.CUSTOMER, 1.5f, 0);
        SpriteSorting front = Sorted(SpriteSorting.ObjectType.CUSTOMER, -0.5f, 0);
        SpriteSorting dirt = Sorted(SpriteSorting.ObjectType.DIRT, 1f, 2);
        SpriteSorting shelf = Sorted(SpriteSorting.ObjectType.SHELF, 2f, 3);

        EngineLoop.Step();

        // The order is -1000 × y: y 1.5 gives -1500, and y -0.5 gives 500.
        Assert.Equal(-1500, back.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(500, front.GetComponent<SpriteRenderer>().sortingOrder);
        // Every part of the dirt at y 1 shares -1000 + 13.
        Assert.All(dirt.Root.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(-1000 + 13, r.sortingOrder));
        // Shelf parts at y 2 count up from -2000: -1999, -1998, -1997.
        Assert.Equal(new[] { -1999, -1998, -1997 }, shelf.Root.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sortingOrder));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
