using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 6: the storage screen lists the barn's goods and puts a chosen quantity on a sale slot, saved through the server.</summary>
public class StorageTests
{
    static StroageUI Storage(SaleSlot slot)
    {
        World.Fresh();
        MapInfo.setInstanceToNull();
        Inventory.SetInstanceToNull();
        World.NoArt();
        GameEngine.xpDetails = new XPSystemDetail(5, 0);
        Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount = 7;
        Inventory.GetProduct(27).OrganicCount = 3;
        StroageUI s = null;
        EngineLoop.Build(() =>
        {
            World.Analytics();
            UIManager ui = new GameObject("UI").AddComponent<UIManager>();
            s = World.Fill(new GameObject("Storage").AddComponent<StroageUI>());
            s.loadingRotater = new GameObject("Rotator").AddComponent<LoadingRotator>();
            s.scrollrect = s.gameObject.AddComponent<ScrollRect>();
            s.layout = s.gameObject.AddComponent<GridLayoutGroup>();
            s.ShopProdcutPrefeb = EngineLoop.Prefab(() => new GameObject("Product", typeof(ShopProductUi)));
            ui.RegisterPage(UI_PAGES_ID.StorageUI, s.gameObject);
            ui.RegisterPage(UI_PAGES_ID.RoadsideShopUI, new GameObject("Roadside"));
        });
        UIManager.ShowPage(UI_PAGES_ID.StorageUI);
        s.setData(slot);
        return s;
    }

    [Fact]
    public void PuttingTheMostStockedProductOnSaleTakesItFromTheBarnAndSavesTheSlot()
    {
        GameServerStandIn.GameServer server = World.Server();
        try
        {
            SaleSlot slot = new SaleSlot();
            StroageUI s = Storage(slot);
            PlayerProfile.getInstance().UserID = (string)World.Post(server, "WELCOME_API", "{\"device\":\"t3\"}")["Data"]["Profile"]["Data"]["userId"];
            Assert.Equal(2, s.conteintParent.childCount);
            Assert.Equal((int)PRODUCT_IDS.BREAD, s.SelectedProdcut.Id);
            Assert.Equal("3x", s.sellingCount.text);
            Assert.Equal("18", s.sellingPrice.text);

            s.plusQty();
            s.rigtDirectBtn();
            Assert.Equal(4 * 6 * 250 / 100, slot.Price);
            Assert.False(s.plusPriceBtn.interactable);
            s.PutOnSale();

            Assert.Equal(4, slot.Qty);
            Assert.Equal(3, Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount);
            Assert.True(EngineLoop.RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.RoadsideShopUI, 100));
            Assert.Equal(3, Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount);
            Assert.False(s.gameObject.activeSelf);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            server.Stop();
        }
    }

    [Fact]
    public void AFailedSaveGivesTheGoodsBackToTheBarn()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", World.ClosedUrl());
        SaleSlot slot = new SaleSlot();
        StroageUI s = Storage(slot);
        new GameObject("Toasts").AddComponent<ToastManager>();

        s.PutOnSale();
        Assert.Equal(4, Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount);
        EngineLoop.RunUntil(() => Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount == 7, 100);

        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Assert.Equal(7, Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount);
        Assert.Equal(UI_PAGES_ID.StorageUI, UIManager.CurrentPage);
    }
}
