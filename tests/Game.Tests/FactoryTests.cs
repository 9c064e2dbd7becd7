using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 5: a factory's production screen lists its products, queues runs, and its shelves hand finished goods to the barn.</summary>
public class FactoryTests
{
    static FactoryProductionViewScreen Screen()
    {
        World.Fresh();
        MapInfo.setInstanceToNull();
        Inventory.SetInstanceToNull();
        XP.CurrentXP = 50;
        World.NoArt();
        FactoryProductionViewScreen s = null;
        EngineLoop.Build(() =>
        {
            s = World.Fill(new GameObject("Production").AddComponent<FactoryProductionViewScreen>());
            s.Transparent = Sprite.Placeholder("Transparent", 8, 8);
            s.FactoryProduct = EngineLoop.Prefab(() => World.Fill(new GameObject("Product").AddComponent<FactoryProductViewUI>()).gameObject).GetComponent<FactoryProductViewUI>();
            s.QueueItem = EngineLoop.Prefab(() => World.Fill(new GameObject("Queued").AddComponent<FactoryProductQueueViewUI>()).gameObject).GetComponent<FactoryProductQueueViewUI>();
            s.Shelves = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                FactoryShelfUI shelf = new GameObject("Shelf" + i).AddComponent<FactoryShelfUI>();
                shelf.icon = new GameObject("Icon").AddComponent<Image>();
                shelf.icon.transform.SetParent(shelf.transform);
                s.Shelves[i] = shelf.transform;
            }
            World.Fill(new GameObject("Current").AddComponent<FactoryCurrentProductionItemUI>());
        });
        return s;
    }

    [Fact]
    public void OpeningAFactoryListsItsProductsAndAClickedProductJoinsTheQueue()
    {
        FactoryProductionViewScreen s = Screen();
        MapItemView bakery = MapScene.View(FACTORY_TYPE.BAKERY, 2);

        s.SetData(bakery);
        Assert.Equal("Bakery", s.FactoryName.text);
        Assert.Equal(Factory.GetFactory(FACTORY_TYPE.BAKERY).FactoryItems.Length, s.FactoryProductParent.childCount);
        FactoryProductViewUI bread = s.FactoryProductParent.GetChild(0).GetComponent<FactoryProductViewUI>();
        Assert.Equal(Inventory.getProductNameLocalised((int)PRODUCT_IDS.BREAD), bread.nameText.text);

        Assert.True(bread.OnClick());
        EngineLoop.Step();

        Assert.Equal(1, s.QueueItemParent.childCount);
        Assert.Equal(5, s.FactoryProductParent.childCount);
        Assert.Equal(MapItem.STATE_PRODUCING, bakery.Item.State);
        Assert.NotNull(bakery.Item.QueueForProduction[0].Job);
        Assert.True(FactoryCurrentProductionItemUI.Insatance.panel.activeSelf);
        Assert.Equal("x" + Inventory.GetProduct(PRODUCT_IDS.BREAD).ProductionUnit, FactoryCurrentProductionItemUI.Insatance.unitText.text);
        FactoryProductViewUI again = s.FactoryProductParent.GetChild(0).GetComponent<FactoryProductViewUI>();
        Assert.True(again.OnClick());
        Assert.True(again.OnClick());
        Assert.False(again.OnClick());
        Assert.Equal(MapItem.DEFAULT_QUEUE_COUNT, bakery.Item.QueueForProduction.Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AShelfHoldsAFinishedProductUntilItsClickMovesItToTheBarn()
    {
        FactoryProductionViewScreen s = Screen();
        MapItemView bakery = MapScene.View(FACTORY_TYPE.BAKERY, 2);
        bakery.Item.ProductToCollect.Add(PRODUCT_IDS.BREAD);
        int stored = Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount;

        s.SetData(bakery);
        FactoryShelfUI shelf = s.Shelves[0].GetComponent<FactoryShelfUI>();
        Assert.Equal(PRODUCT_IDS.BREAD, shelf.Id);
        Assert.Equal(PRODUCT_IDS.NONE, s.Shelves[1].GetComponent<FactoryShelfUI>().Id);

        shelf.OnClick();
        shelf.OnClick();

        Assert.Equal(stored + Inventory.GetProduct(PRODUCT_IDS.BREAD).ProductionUnit, Inventory.GetProduct(PRODUCT_IDS.BREAD).OrganicCount);
        Assert.Empty(bakery.Item.ProductToCollect);
        Assert.Equal(MapItem.STATE_IDLE, bakery.Item.State);
        Assert.Same(s.Transparent, shelf.icon.sprite);
        Assert.Equal(PRODUCT_IDS.NONE, shelf.Id);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
