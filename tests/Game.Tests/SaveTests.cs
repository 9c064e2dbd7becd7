using Game;
using UnityEngine;
using Xunit;

/// <summary>Job 2: a pause writes every store to its file, and a new run reads the progress back.</summary>
public class SaveTests
{
    static GameEngine Ready()
    {
        World.Fresh();
        World.Make<AdsManager>();
        World.Make<MapEngine>();
        LoadingGame.loadingComplete = true;
        GameData.isLocalDataFailed = false;
        GameEngine.activeScenename = SupermallConstants.MAP_SCENE_NAME;
        XP.CurrentXP = 1;
        XP.CurrentSubXP = 0;
        return World.Make<GameEngine>();
    }

    /// <summary>Forgets everything held in memory, as a new run of the game starts.</summary>
    static void Restart()
    {
        XP.Coins = 0;
        XP.Gems = 0;
        XP.CurrentXP = 1;
        World.Forget();
    }

    [Fact]
    public void PausingSavesProgressAndTheNextRunLoadsItBack()
    {
        Ready();
        XP.Coins = 1234;
        XP.Gems = 17;
        XP.CurrentXP = 4;
        Inventory.GetProduct(PRODUCT_IDS.MILK).AddCount(6, true, false);
        Inventory.GetProduct(PRODUCT_IDS.MILK).AddCount(4, false, false);
        MapItem farm = new MapItem((int)FACTORY_TYPE.FARM, 0, false) { MapItemPositionRow = 12, MapItemPositionCol = 30 };
        MapInfo.Instance.addItemOnMap(farm);
        SellerManagement.getInstance().HasDoneIAp = true;

        EngineLoop.Pause(true);
        Restart();
        GameData data = GameData.Instance;

        Assert.Empty(EngineLoop.Exceptions);
        Assert.False(GameData.isLocalDataFailed);
        Assert.Equal(1234f, XP.Coins);
        Assert.Equal(17, XP.Gems);
        Assert.Equal(4, XP.CurrentXP);
        Assert.Equal(6, Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount);
        Assert.Equal(4, Inventory.GetProduct(PRODUCT_IDS.MILK).NonOrganic);
        MapItem loaded = Assert.Single(data.MapInfo.ItemsOnMap);
        Assert.Equal((int)FACTORY_TYPE.FARM, loaded.ItemId);
        Assert.Equal(12, loaded.MapItemPositionRow);
        Assert.Equal(30, loaded.MapItemPositionCol);
        Assert.True(SellerManagement.getInstance().HasDoneIAp);
    }

    [Fact]
    public void QuittingRightAfterAPauseDoesNotSaveAgainButQuittingAfterAResumeDoes()
    {
        Ready();
        World.Analytics();
        XP.Coins = 100;
        EngineLoop.Pause(true);
        XP.Coins = 555;
        EngineLoop.Quit();
        Restart();
        Assert.NotNull(GameData.Instance);
        Assert.Equal(100f, XP.Coins);

        XP.Coins = 700;
        EngineLoop.Pause(false);
        EngineLoop.Quit();
        Restart();
        Assert.NotNull(GameData.Instance);
        Assert.Equal(700f, XP.Coins);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EnoughPointsRaiseSeveralLevelsKeepTheRestAndStockTheNewProducts()
    {
        Ready();
        World.Analytics();
        MapEngine map = MapEngine.Instance;
        map.socialCountBg = new GameObject("todo badge");
        map.socialCountBg.SetActive(false);
        map.socialButtonHandObject = new GameObject("hand");
        map.socialButtonHandObject.SetActive(false);
        map.socialButtonObject = new GameObject("todo button");
        map.socialButtonObject.AddComponent<Animator>();
        GameData.CreateNewinstance();
        XP.CurrentSubXP = XP.Instance.SubXpForLevel(1) + XP.Instance.SubXpForLevel(2) + 5;

        XP.Instance.UpgradeXP();

        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal(3, XP.CurrentXP);
        Assert.Equal(5f, XP.CurrentSubXP);
        Assert.Equal(3, GameEngine.xpDetails.Level);
        ProductInfo bagel = Inventory.GetProduct(PRODUCT_IDS.BAGEL);
        Assert.False(bagel.Locked);
        Assert.Equal(Inventory.NEW_PRODUCT_QTY, bagel.NonOrganic);
        Assert.True(Inventory.GetProduct(PRODUCT_IDS.STRAWBERRY_ROLL).Locked);
        Assert.True(map.socialCountBg.activeSelf);
    }

    [Fact]
    public void AnUnreadableSaveIsFlaggedSoTheServerCopyIsFetched()
    {
        Ready();
        World.Analytics();
        GameData.isLocalDataFailed = false;
        System.IO.File.WriteAllBytes(AdsManager.FilePath + GameData.CurrentfilePath, new byte[] { 1, 2, 3 });

        Assert.NotNull(GameData.Instance);

        Assert.True(GameData.isLocalDataFailed);
        GameData.isLocalDataFailed = false;
    }
}
