/*
 * Tests the roadside shop's storage page on a town map. Start gives the barn 2 strawberries and 3
 * milk, taps the sale building and lands on the shop. OpenSlot clicks a slot and returns the
 * storage page. Putting goods on sale takes them out of the barn at once. Replacing a slot's
 * goods, or a save that fails, gives them back. Closing the page without putting goods on sale
 * leaves the slot as it was.
 */
using System;
using Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A slot of the roadside shop opens the storage page, which puts up to the stored quantity of a product on sale, saved through the server.</summary>
public class StorageTests
{
    static GameServerStandIn.GameServer Start()
    {
        // The callback adds 2 strawberries and 3 milk before the map is used.
        GameServerStandIn.GameServer server = TownMap.Start(4, 300, () =>
        {
            Inventory.GetProduct(PRODUCT_IDS.STRAWBERRY).AddCount(2, true, false);
            Inventory.GetProduct(PRODUCT_IDS.MILK).AddCount(3, true, false);
        });
        TownMap.Tap(TownMap.Item(FACTORY_TYPE.SALE_FACTORY));
        Assert.Equal(UI_PAGES_ID.RoadsideShopUI, UIManager.CurrentPage);
        return server;
    }

    static StroageUI OpenSlot(int slot)
    {
        // Each slot's button is the parent of its text.
        UnityEngine.Object.FindObjectOfType<RoadsideShopUi>().slotTexts[slot].transform.parent.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(UI_PAGES_ID.StorageUI, UIManager.CurrentPage);
        return Singleton<StroageUI>.Instance;
    }

    [Fact]
    public void EachSlotPutsAChosenProductOnSaleUpToTheStoredQuantity()
    {
        GameServerStandIn.GameServer server = Start();
        try
        {
            StroageUI storage = OpenSlot(0);
            EngineLoop.Step();
            // Both stored products are listed. Milk is preselected, and strawberry is child 1.
            Assert.Equal(2, storage.conteintParent.childCount);
            Assert.Equal((int)PRODUCT_IDS.MILK, storage.SelectedProdcut.Id);
            World.Press("ShopProductUi(Clone)", storage.conteintParent.GetChild(1));
            Assert.Equal((int)PRODUCT_IDS.STRAWBERRY, storage.SelectedProdcut.Id);
            // Two presses reach the stored 2 strawberries, so the plus button is then disabled.
            World.Press("PlusQty", storage);
            World.Press("PlusQty", storage);
            Assert.Equal("2x", storage.sellingCount.text);
            Assert.False(storage.plusQtyBtn.interactable);
            World.Press("HighestPrice", storage);
            // The highest price is computed from quantity 2 and maxPercentForProfit with integer
            // division. The plus-price button is then disabled.
            Assert.Equal(2 * 2 * StroageUI.maxPercentForProfit / 100, PlayerProfile.getInstance().SaleSlots[0].Price);
            Assert.False(storage.plusPriceBtn.interactable);
            World.Press("PutOnSale", storage);
            Assert.True(EngineLoop.RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.RoadsideShopUI, 100));

            // With the defaults, slot 1 gets the preselected milk at quantity 1.
            World.Press("PutOnSale", OpenSlot(1));
            Assert.True(EngineLoop.RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.RoadsideShopUI, 100));
            RoadsideShopUi shop = UnityEngine.Object.FindObjectOfType<RoadsideShopUi>();
            Assert.StartsWith("Strawberry x2", shop.slotTexts[0].text);
            Assert.StartsWith("Milk x1", shop.slotTexts[1].text);
            // Stock leaves the barn at once: strawberry 2 - 2 = 0, milk 3 - 1 = 2.
            Assert.Equal(0, Inventory.GetProduct(PRODUCT_IDS.STRAWBERRY).OrganicCount);
            Assert.Equal(2, Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount);

            storage = OpenSlot(0);
            EngineLoop.Step();
            World.Press("ShopProductUi(Clone)", storage.conteintParent.GetChild(0));
            Assert.Equal((int)PRODUCT_IDS.MILK, storage.SelectedProdcut.Id);
            // Closing without putting goods on sale leaves slot 0 with its strawberries and price.
            World.Press("Close", storage);
            Assert.StartsWith("Strawberry x2  10", shop.slotTexts[0].text);
            storage = OpenSlot(0);
            EngineLoop.Step();
            World.Press("ShopProductUi(Clone)", storage.conteintParent.GetChild(0));
            // Replacing slot 0 with milk returns its 2 strawberries to the barn, as the assert
            // below shows.
            World.Press("PutOnSale", storage);
            Assert.True(EngineLoop.RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.RoadsideShopUI, 100));
            Assert.StartsWith("Milk x1", shop.slotTexts[0].text);
            Assert.Equal(2, Inventory.GetProduct(PRODUCT_IDS.STRAWBERRY).OrganicCount);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }

    [Fact]
    public void AFailedSaveGivesTheGoodsBackToTheBarn()
    {
        GameServerStandIn.GameServer server = Start();
        try
        {
            // Slot 0 gets 1 milk, leaving 2 in the barn.
            World.Press("PutOnSale", OpenSlot(0));
            Assert.True(EngineLoop.RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.RoadsideShopUI, 100));
            StroageUI storage = OpenSlot(0);
            // Raises the slot's quantity to 2.
            World.Press("PlusQty", storage);
            // The save now goes to a closed address, so it fails.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", World.ClosedUrl());
            storage.putOnSale.onClick.Invoke();
            // The extra milk leaves the barn before the save is answered: 2 - 1 = 1.
            Assert.Equal(1, Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount);
            Assert.True(EngineLoop.RunUntil(() => !storage.loadingRotater.gameObject.activeSelf, 100));
            // After the failure the milk is back at 2, the slot keeps quantity 1 and the page
            // stays open.
            Assert.Equal(2, Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount);
            Assert.Equal(1, PlayerProfile.getInstance().SaleSlots[0].Qty);
            Assert.Equal(UI_PAGES_ID.StorageUI, UIManager.CurrentPage);
            World.Press("Close", storage);
            Assert.Equal(UI_PAGES_ID.RoadsideShopUI, UIManager.CurrentPage);
            Assert.StartsWith("Milk x1", UnityEngine.Object.FindObjectOfType<RoadsideShopUi>().slotTexts[0].text);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }
}
