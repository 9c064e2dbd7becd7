/*
 * Follows a bakery and the farm through their production screens, with TownMap.Later standing in
 * for an hour on the game clock between steps. Achievement looks up an achievement's progress by
 * id in the to-do list, so collected goods can be checked against it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A factory's production screen queues its products, and its shelves hand the finished goods to the barn.</summary>
public class FactoryTests
{
    static AchiveMent Achievement(ACHIVEMENT_ID id) => ToDoHandler.getInstance().Achivements.Find(a => a.ID == id);

    [Fact]
    public void ABuiltBakeryMakesTheBreadItsScreenQueuesWithinItsThreePlacesAndItsShelvesGiveItToTheBarn()
    {
        GameServerStandIn.GameServer server = TownMap.Start();
        try
        {
            MapItemView bakery = TownMap.Place(FACTORY_TYPE.BAKERY);
            TownMap.Later();
            // An hour after placing, the bakery has finished building and stands idle.
            Assert.Equal(MapItem.STATE_IDLE, bakery.Item.State);
            TownMap.Tap(bakery);
            Assert.True(ShowInputUI.Instance.isActive());

            World.Press("Production");
            FactoryProductionViewScreen screen = FactoryProductionViewScreen.Instance;
            Assert.Equal(UI_PAGES_ID.ITEM_PRODUCTION, UIManager.CurrentPage);
            Assert.Equal(5, screen.FactoryProductParent.childCount);
            // The first product's button is pressed twice, putting two breads in the queue and
            // showing the current-production panel.
            World.Press("Button", screen.FactoryProductParent.GetChild(0));
            World.Press("Button", screen.FactoryProductParent.GetChild(0));
            Assert.Equal(2, screen.QueueItemParent.childCount);
            Assert.True(FactoryCurrentProductionItemUI.Insatance.panel.activeSelf);

            TownMap.Later();
            // An hour later the first bread sits on shelf 0 and one item remains queued.
            Assert.Equal(PRODUCT_IDS.BREAD, screen.Shelves[0].GetComponent<FactoryShelfUI>().Id);
            Assert.Equal(1, screen.QueueItemParent.childCount);
            Assert.True(FactoryCurrentProductionItemUI.Insatance.panel.activeSelf);
            TownMap.Later();
            World.Press("Button", screen.FactoryProductParent.GetChild(1));
            World.Press("Button", screen.FactoryProductParent.GetChild(1));
            // Both shelves hold bread and the queue has one place, so only one of the two presses
            // is queued and all three places are full.
            Assert.Single(bakery.Item.QueueForProduction);
            int bread = Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount;
            foreach (Transform shelf in screen.Shelves)
            {
                shelf.GetComponent<Button>().onClick.Invoke();
            }
            // Pressing each shelf moves its bread to the barn. The bread count rises by 2, the
            // bread achievement counts both, and both shelves go back to NONE.
            Assert.Equal(bread + 2, Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount);
            Assert.Equal(2, Achievement(ACHIVEMENT_ID.Tasty_Bite).CurrentCount);
            Assert.Equal(new[] { PRODUCT_IDS.NONE, PRODUCT_IDS.NONE }, new[] { screen.Shelves[0].GetComponent<FactoryShelfUI>().Id, screen.Shelves[1].GetComponent<FactoryShelfUI>().Id });
            World.Press("Close", screen);
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }

    [Fact]
    public void ATapOnTheFarmWithCropsWaitingHarvestsThemAndTheBarnShowsUntilTheLastHasLanded()
    {
        GameServerStandIn.GameServer server = TownMap.Start();
        try
        {
            MapItemView farm = TownMap.Item(FACTORY_TYPE.FARM);
            TownMap.Tap(farm);
            Button[] products = ShowInputUI.Instance.productButtons;
            // The first six product buttons show the icons of the farm's factory items in order,
            // and any buttons after them are hidden.
            Assert.Equal(System.Array.ConvertAll(farm.Item.FactoryDetails.FactoryItems, LoadAllAssets.GetProductIcon), System.Array.ConvertAll(products[..6], b => b.GetComponent<Image>().sprite));
            Assert.DoesNotContain(products[6..], b => b.gameObject.activeSelf);
            World.Press("Product3");
            // Pressing the fourth product queues nothing.
            Assert.Empty(farm.Item.QueueForProduction);
            World.Press("Product0");
            World.Press("Product1");
            World.Press("Production");
            // Two hours let both queued crops grow, leaving two to collect.
            TownMap.Later();
            TownMap.Later();
            Assert.Equal(2, farm.Item.ProductToCollect.Count);
            World.Press("Close", FactoryProductionViewScreen.Instance);

            // Tapping the farm while crops are waiting harvests them.
            TownMap.Tap(farm);
            Assert.Equal(2, Inventory.GetProduct(PRODUCT_IDS.STRAWBERRY).OrganicCount);
            Assert.Equal(2, Achievement(ACHIVEMENT_ID.Strawbery_Farmer).CurrentCount);
            Assert.Equal(4, Achievement(ACHIVEMENT_ID.Ultimate_Harvester).CurrentCount);
            Assert.Equal(MapItem.STATE_IDLE, farm.Item.State);
            Assert.Equal(2, ShowInputUI.cropsCount);
            // The barn effect's State is 1 while harvested crops are still in flight, and drops to
            // 0 once cropsCount reaches zero.
            Assert.Equal(1, ShowInputUI.Instance.BarnEffect.GetInteger(SupermallConstants.State));
            Assert.True(EngineLoop.RunUntil(() => ShowInputUI.cropsCount == 0, 600));
            Assert.Equal(0, ShowInputUI.Instance.BarnEffect.GetInteger(SupermallConstants.State));
            TownMap.Tap(farm);
            World.Press("Production");
            ProductInfo wheat = Inventory.GetProduct(farm.Item.FactoryDetails.FactoryItems[0]);
            int harvested = wheat.OrganicCount;
            // Pressing a shelf after the harvest leaves the wheat count unchanged.
            World.Press("FactoryShelfUI", FactoryProductionViewScreen.Instance);
            Assert.Equal(harvested, wheat.OrganicCount);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }
}
