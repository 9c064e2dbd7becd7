using Analytics;
using IsoTools;
using UnityEngine;
using Xunit;

/// <summary>The town map as a player past the tutorial finds it after a start, and what that player does on it.</summary>
static class TownMap
{
    /// <summary>A fresh game started as the program starts it, saved with the tutorial and the first visitor's help done at this level and these coins (and what more is given), and started again.</summary>
    public static GameServerStandIn.GameServer Start(int level = 4, float coins = 300, System.Action more = null)
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        FtueManager ftue = Singleton<FtueManager>.Instance;
        ftue.FTUE_INDEX = ftue.helps.Length;
        DemandGenerationDetails.getInstance().demandHelpShown = true;
        DemandGenerationDetails.getInstance().saveData();
        XP.CurrentXP = level;
        XP.Coins = coins;
        more?.Invoke();
        Restart();
        return server;
    }

    /// <summary>The game is paused (it saves) and started again on its data: run until the opening glide has ended, and close the page it opened.</summary>
    public static void Restart()
    {
        EngineLoop.Pause(true);
        World.Launch();
        Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
        EngineLoop.Run(30);
        Assert.True(EngineLoop.RunUntil(() => !CameraController.moveCamera, 600));
        UIManager.HidePage(UIManager.CurrentPage);
    }

    public static void Stop(GameServerStandIn.GameServer server)
    {
        AdsManager.timeIncrementer = 0;
        server.Stop();
    }

    /// <summary>An hour passes on the game's clock.</summary>
    public static void Later()
    {
        AdsManager.timeIncrementer++;
        EngineLoop.Run(3);
    }

    /// <summary>The build button, the item's tab and the item's button on the build page: whether the map now places the item.</summary>
    public static bool Buy(FACTORY_TYPE type, Decorative_type decorative = Decorative_type.NONE)
    {
        bool isDecorative = type == FACTORY_TYPE.DECORATIVE;
        World.Press("FactoryIconHolder");
        World.Press(isDecorative ? "DecorativesTab" : "FactoriesTab");
        World.Press(isDecorative ? decorative.ToString() : type.ToString(), Object.FindObjectOfType<PlantFactoryUI>());
        return MapEngine.Instance.MapMode == MapEngine.MAP_MODE.STATE_BUY;
    }

    /// <summary>A button of the edit bar (OK, Flip, Cancel, Store).</summary>
    public static void Edit(string button) => World.Press(button, MapEngine.Instance.editMenuAnimator);

    /// <summary>The item bought from the build page, placed where the map offers it and confirmed by OK.</summary>
    public static MapItemView Place(FACTORY_TYPE type, Decorative_type decorative = Decorative_type.NONE)
    {
        Assert.True(Buy(type, decorative));
        MapItemView view = MapEngine.Instance.menuItem;
        Edit("OK");
        return view;
    }

    public static MapItemView Item(FACTORY_TYPE type)
    {
        foreach (MapItemView v in MapEngine.Instance.getItemsOfType((int)type).Values) return v;
        return null;
    }

    /// <summary>Where the middle of the cells from (row, col) over size shows on the screen.</summary>
    public static Vector3 Screen(Vector3 cell, Vector3 size)
    {
        return Camera.main.WorldToScreenPoint(IsoWorld.Instance.IsoToScreen(new Vector3(cell.x + size.x / 2, cell.y + size.y / 2, 0)));
    }

    public static Vector3 Screen(MapItemView item) => Screen(item.position, item.size);

    /// <summary>A tap on the item; the camera glides to it, and it opens on arrival.</summary>
    public static void Tap(MapItemView item)
    {
        Input.SetMouse(Screen(item), true);
        EngineLoop.Step();
        Input.SetMouse(Screen(item), false);
        EngineLoop.Run(2);
        Assert.True(EngineLoop.RunUntil(() => !CameraController.moveCamera, 300));
    }

    /// <summary>A finger pressed at from, moved to to and lifted.</summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        Input.SetMouse(from, true);
        EngineLoop.Step();
        Input.SetMouse(to, true);
        Input.SetTouch(0, to, TouchPhase.Moved, to - from);
        EngineLoop.Step();
        Input.SetMouse(to, false);
        Input.SetTouches();
        EngineLoop.Step();
    }
}

/// <summary>The town map's items are bought from the build page, placed on free cells, moved, flipped, stored and kept; the visitor beside the market takes his demand.</summary>
public class MapTests
{
    [Fact]
    public void BoughtItemsArePaidPlacedMovedFlippedStoredAndThereAfterARestartWhereTheStoredOneIsPlacedFree()
    {
        GameServerStandIn.GameServer server = TownMap.Start();
        try
        {
            MapEngine map = MapEngine.Instance;
            World.Press("FactoryIconHolder");
            World.Press("Close", Object.FindObjectOfType<PlantFactoryUI>());
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            MapItemView fence = TownMap.Place(FACTORY_TYPE.DECORATIVE, Decorative_type.FENCE);
            MapItemView coop = TownMap.Place(FACTORY_TYPE.HENCOOP);
            Assert.Equal(300 - 10 - 150, XP.Coins);
            Assert.Equal(MapItem.STATE_BUILD, coop.Item.State);

            Assert.True(EngineLoop.RunUntil(() => !CameraController.moveCamera, 300));
            Input.SetMouse(TownMap.Screen(coop), true);
            EngineLoop.Run(10);
            Assert.Equal(MapEngine.MAP_MODE.STATE_EDIT, map.MapMode);
            Vector3 cell = coop.position + new Vector3(2, 3, 0);
            TownMap.Drag(TownMap.Screen(coop), TownMap.Screen(cell, coop.size));
            Assert.Equal(cell, coop.position);
            TownMap.Edit("Flip");
            TownMap.Edit("OK");
            Assert.Equal(MapEngine.MAP_MODE.STATE_NORMAL, map.MapMode);
            Assert.False(MapInfo.Instance.getTilesInfo[(int)cell.x, (int)cell.y]);
            (Vector3 fenceCell, string fenceId) = (fence.position, fence.Item.UniqueId);
            Input.SetMouse(TownMap.Screen(fence), true);
            EngineLoop.Run(10);
            TownMap.Edit("Store");
            Input.SetMouse(TownMap.Screen(fenceCell, Vector3.one), false);
            EngineLoop.Step();
            Assert.True(fence == null);
            Assert.True(MapInfo.Instance.getTilesInfo[(int)fenceCell.x, (int)fenceCell.y]);

            TownMap.Restart();
            Assert.Equal(140f, XP.Coins);
            MapItemView coopAgain = MapEngine.Instance.getItemViewWithUniqueId((int)FACTORY_TYPE.HENCOOP, cell.x + "_" + cell.y);
            Assert.Equal(cell, coopAgain.position);
            Assert.Equal(1, coopAgain.Item.FlipID);
            Assert.True(coopAgain.Layer.transform.localScale.x < 0);
            Assert.Null(MapEngine.Instance.getItemViewWithUniqueId((int)FACTORY_TYPE.DECORATIVE, fenceId));
            Assert.Equal(Decorative_type.FENCE, Assert.Single(MapInfo.Instance.StoredItems).decorativeType);
            TownMap.Place(FACTORY_TYPE.DECORATIVE, Decorative_type.FENCE);
            Assert.Equal(140f, XP.Coins);
            Assert.Empty(MapInfo.Instance.StoredItems);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }

    [Fact]
    public void APlaceOnCoveredCellsAndAnItemBeyondTheCoinsAreRefused()
    {
        GameServerStandIn.GameServer server = TownMap.Start(4, 170);
        try
        {
            MapEngine map = MapEngine.Instance;
            MapItemView coop = TownMap.Place(FACTORY_TYPE.HENCOOP);
            Assert.False(TownMap.Buy(FACTORY_TYPE.HENCOOP));

            Assert.True(TownMap.Buy(FACTORY_TYPE.DECORATIVE, Decorative_type.FENCE));
            MapItemView fence = map.menuItem;
            TownMap.Edit("Store");
            Assert.Equal(MapEngine.MAP_MODE.STATE_BUY, map.MapMode);
            EngineLoop.Run(30);
            MapItemView market = TownMap.Item(FACTORY_TYPE.MARKET);
            TownMap.Drag(TownMap.Screen(fence), TownMap.Screen(market));
            Assert.Equal(market.position, fence.position);
            Assert.Equal(map.NotAvailableCellColor, fence.BaseTiles.Find("00").GetComponent<SpriteRenderer>().color);
            TownMap.Edit("OK");
            Assert.Equal(MapEngine.MAP_MODE.STATE_BUY, map.MapMode);
            TownMap.Edit("Cancel");

            Assert.Equal(20f, XP.Coins);
            Assert.Single(MapInfo.Instance.ItemsOnMap);
            Assert.True(fence == null);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }

    [Fact]
    public void TheFirstVisitorsHelpEndsAtHisFirstTapAndHisDemandIsHandedOverOnlyWithTheGoods()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            FtueManager ftue = Singleton<FtueManager>.Instance;
            ftue.FTUE_INDEX = ftue.helps.Length;
            XP.CurrentXP = 3;
            EngineLoop.Pause(true);
            World.Launch();
            Assert.True(EngineLoop.RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.MIKE_POPUP, 900));
            MapDemandGenerationUnit visitor = Object.FindObjectOfType<MapDemandGenerationUnit>();
            ActualDemand demand = DemandGenerationDetails.getInstance().singleDGen;
            Assert.Equal(Inventory.getProductNameLocalised(demand.productIds[0]) + " x" + demand.quantities[0], visitor.demandText.text.Split('\n')[0]);
            Assert.StartsWith(demand.coinsReward + " ", visitor.rewardText.text);
            World.Press("OK", Object.FindObjectOfType<UIManager>());
            Assert.True(visitor.helpHand.activeSelf);

            foreach (int id in demand.productIds) Inventory.GetProduct(id).RemoveCount(Inventory.GetProduct(id).Qty);
            float coins = XP.Coins;
            StoreScene.Tap(visitor);
            Assert.Same(demand, DemandGenerationDetails.getInstance().singleDGen);
            Assert.False(visitor.helpHand.activeSelf);
            Vector3 camera = Camera.main.transform.position;
            TownMap.Drag(new Vector3(300, 600, 0), new Vector3(500, 600, 0));
            Assert.NotEqual(camera.x, Camera.main.transform.position.x);

            for (int i = 0; i < demand.productIds.Count; i++) Inventory.GetProduct(demand.productIds[i]).AddCount(demand.quantities[i], false, false);
            StoreScene.Tap(visitor);
            Assert.Null(DemandGenerationDetails.getInstance().singleDGen);
            Assert.Equal(coins + demand.coinsReward, XP.Coins);
            Assert.All(demand.productIds, id => Assert.Equal(0, Inventory.GetProduct(id).Qty));
            System.Text.Json.Nodes.JsonObject supplied = null;
            Assert.True(EngineLoop.RunUntil(() => (supplied = server.AnalyticsEvents.Find(e => (string)e["eventName"] == "Map_Demand_Fullfilled")) != null, 300));
            Assert.Equal((demand.coinsReward, demand.xpReward), ((int)supplied["COINS_REWARED"], (int)supplied["XP_REWARED"]));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }
}
