using Analytics;
using UnityEngine;
using Xunit;

/// <summary>The least of a town map scene the map tests need: the engine with its HUD leaves, a camera, the tutorial done.</summary>
static class MapScene
{
    public static Camera MainCamera(Vector3 at, float size)
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.orthographicSize = size;
        camera.transform.position = at;
        CameraController.mainCamera = camera;
        return camera;
    }

    /// <summary>A map item view of the given footprint, with its click collider, flip layer, edit tile and mode animator.</summary>
    public static MapItemView View(FACTORY_TYPE type, int rows, bool isNew = false)
    {
        MapItemView v = new GameObject(type.ToString()).AddComponent<MapItemView>();
        v.FactoryType = type;
        v.size = new Vector3(rows, rows, 1);
        v.gameObject.AddComponent<PolygonCollider2D>();
        v.FactoryModeAnim = v.gameObject.AddComponent<Animator>();
        v.Layer = new GameObject("Layer").AddComponent<MapItemLayer>();
        v.Layer.transform.SetParent(v.transform, false);
        v.EditModeTile = new GameObject("EditTile");
        v.Item = new MapItem((int)type, 0, isNew);
        v.Item.getTotalRows = v.Item.getTotalCols = rows;
        return v;
    }

    /// <summary>Places view on the map at (row, col) as a loaded map has it: item listed, cells covered, view registered.</summary>
    public static void Put(MapEngine e, MapItemView v, int row, int col)
    {
        v.Item.MapItemPositionRow = row;
        v.Item.MapItemPositionCol = col;
        v.Set();
        MapInfo.Instance.addItemOnMap(v.Item);
        Util.writeCollisionCell(row, col, v.Item, false);
        if (!e.MapItemsOnMap.ContainsKey(v.Item.ItemId))
        {
            e.MapItemsOnMap.Add(v.Item.ItemId, new System.Collections.Generic.Dictionary<string, MapItemView>());
        }
        e.MapItemsOnMap[v.Item.ItemId].Add(v.Item.UniqueId, v);
    }

    /// <summary>Saves items of one type at the given (row, col) pairs, then lets the map load them from a prefab view.</summary>
    public static void Load(MapEngine e, FACTORY_TYPE type, params int[] rowCols)
    {
        MapItemView prefab = null;
        EngineLoop.Prefab(() => (prefab = View(type, 2)).gameObject);
        e.Factories = new[] { new MapEngine.FactoryObj { type = type, gameObject = prefab } };
        for (int i = 0; i < rowCols.Length; i += 2)
        {
            MapItem item = new MapItem((int)type, 0, false) { MapItemPositionRow = rowCols[i], MapItemPositionCol = rowCols[i + 1], getTotalRows = 2, getTotalCols = 2 };
            MapInfo.Instance.addItemOnMap(item);
            Util.writeCollisionCell(item.MapItemPositionRow, item.MapItemPositionCol, item, false);
        }
        Game.GameData.isLoaded = true;
        Assert.True(EngineLoop.RunUntil(() => LoadingGame.loadingComplete, 60));
    }

    public static MapEngine Engine(int xp = 3)
    {
        World.Fresh();
        GameEngine.activeScenename = SupermallConstants.MAP_SCENE_NAME;
        MapInfo.setInstanceToNull();
        Game.GameData.isLoaded = false;
        FtueManager.isLoadingForTheFirstTime = false;
        UIManager.isUIActive = false;
        CameraController.Scrolling = CameraController.Zoom = false;
        CameraController.additionalZoom = 0;
        XP.CurrentXP = xp;
        XP.CurrentDAY = 1;
        Singleton<FtueManager>.Instance.FTUE_INDEX = 99;
        new GameObject("IsoWorld").AddComponent<IsoTools.IsoWorld>();
        new GameObject("Events").AddComponent<UnityEngine.EventSystems.EventSystem>();
        MainCamera(Vector3.zero, 5);
        MapEngine e = null;
        EngineLoop.Build(() =>
        {
            World.Analytics();
            e = new GameObject("Map").AddComponent<MapEngine>();
            foreach (string button in new[] { "socialButtonObject", "FactoryIcon" })
            {
                GameObject holder = new GameObject(button + "Holder", typeof(Animator));
                GameObject b = new GameObject(button, typeof(Animator));
                b.transform.SetParent(holder.transform);
                typeof(MapEngine).GetField(button).SetValue(e, b);
            }
            World.Fill(e);
            e.puffEffect = e.effect = EngineLoop.Prefab(() => new GameObject("Puff", typeof(EffectHandler))).GetComponent<EffectHandler>();
            e.Factories = new MapEngine.FactoryObj[0];
            e.DefaultFactory = new MapItemView[0];
            World.Fill(new GameObject("ShowTimeUI").AddComponent<ShowTimeUI>());
            World.Fill(new GameObject("ShowInputUI").AddComponent<ShowInputUI>());
            World.Fill(new GameObject("Loading").AddComponent<LoadingGame>());
            new GameObject("Birds").AddComponent<BirdsGenerator>();
        });
        return e;
    }
}

/// <summary>Job 3: the town map loads its items into views, buys, places, moves and flips them on free cells only.</summary>
public class MapTests
{
    [Fact]
    public void BuyingAFactoryPlacesItOnFreeCellsSpendsItsPriceAndRefusesCoveredCells()
    {
        MapEngine e = MapScene.Engine();
        XP.Coins = 1000;
        MapItemView first = MapScene.View(FACTORY_TYPE.HENCOOP, 2, true);
        first.position = new Vector3(10, 10, 0);
        e.MapMode = MapEngine.MAP_MODE.STATE_BUY;
        e.menuItem = first;

        e.EditConfirm();

        Assert.Equal(850, XP.Coins);
        Assert.Equal(MapEngine.MAP_MODE.STATE_NORMAL, e.MapMode);
        Assert.Null(e.menuItem);
        Assert.Single(MapInfo.Instance.ItemsOnMap);
        Assert.Same(first, e.getItemViewWithUniqueId((int)FACTORY_TYPE.HENCOOP, "10_10"));
        Assert.False(MapInfo.Instance.getTilesInfo[11, 11]);
        Assert.True(MapInfo.Instance.getTilesInfo[12, 12]);
        Assert.Equal(MapItem.STATE_BUILD, first.Item.State);

        MapItemView second = MapScene.View(FACTORY_TYPE.HENCOOP, 2, true);
        second.position = new Vector3(11, 11, 0);
        e.MapMode = MapEngine.MAP_MODE.STATE_BUY;
        e.menuItem = second;
        Assert.False(Util.isItemOnValidPosition(89, 0, second));

        e.EditConfirm();

        Assert.Equal(850, XP.Coins);
        Assert.Equal(MapEngine.MAP_MODE.STATE_BUY, e.MapMode);
        Assert.Same(second, e.menuItem);
        Assert.Single(MapInfo.Instance.ItemsOnMap);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MovingAndFlippingAnItemFreesItsOldCellsCoversTheNewOnesAndKeepsItsCollider()
    {
        MapEngine e = MapScene.Engine();
        MapItemView view = MapScene.View(FACTORY_TYPE.HENCOOP, 2);
        MapScene.Put(e, view, 20, 20);
        Vector2[] path = view.GetComponent<PolygonCollider2D>().GetPath(0);

        e.goForEditForThisItem(view);
        Assert.Equal(MapEngine.MAP_MODE.STATE_EDIT, e.MapMode);
        Assert.True(MapInfo.Instance.getTilesInfo[20, 20]);
        Assert.Equal(path[0] * 2, view.GetComponent<PolygonCollider2D>().GetPath(0)[0]);
        view.position = new Vector3(30, 25, 0);
        e.EditFlip();
        e.EditConfirm();

        Assert.Equal(MapEngine.MAP_MODE.STATE_NORMAL, e.MapMode);
        Assert.True(MapInfo.Instance.getTilesInfo[21, 21]);
        Assert.False(MapInfo.Instance.getTilesInfo[31, 26]);
        Assert.Equal("30_25", view.Item.UniqueId);
        Assert.Same(view, e.getItemViewWithUniqueId((int)FACTORY_TYPE.HENCOOP, "30_25"));
        Assert.Null(e.getItemViewWithUniqueId((int)FACTORY_TYPE.HENCOOP, "20_20"));
        Assert.Equal(1, view.Item.FlipID);
        Assert.True(view.Layer.transform.localScale.x < 0);
        Assert.Equal(path, view.GetComponent<PolygonCollider2D>().GetPath(0));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LoadingTheMapMakesAViewOfEachSavedItemOnItsCell()
    {
        MapEngine e = MapScene.Engine(1);
        MapScene.Load(e, FACTORY_TYPE.BAKERY, 5, 7, 40, 7);

        Assert.Equal(100, LoadingGame.Instance.Percent);
        Assert.Equal(2, e.getItemsOfType((int)FACTORY_TYPE.BAKERY).Count);
        MapItemView view = e.getItemViewWithUniqueId((int)FACTORY_TYPE.BAKERY, "40_7");
        Assert.Same(MapInfo.Instance.ItemsOnMap[1], view.Item);
        Assert.Equal(new Vector3(40, 7, 0), view.position);
        Assert.Equal(2, view.Item.getTotalRows);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
