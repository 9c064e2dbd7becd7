using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 15: to-do tasks come from level-up unlocks and finished factories, and go when the player does what they ask.</summary>
public class ToDoTests
{
    [Fact]
    public void AnUnlockedFactoryBecomesAPlaceTaskThatPlacingItCompletes()
    {
        MapEngine e = MapScene.Engine();
        ToDoHandler todo = ToDoHandler.getInstance();
        XP.Coins = 1000;

        todo.addTask(new List<LevelUp.ItemUnlcoked> { new LevelUp.ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY, (int)FACTORY_TYPE.HENCOOP, 2) });
        TodoTask task = todo.getTask((int)FACTORY_TYPE.HENCOOP, TaskType.Create_Factory);
        Assert.Equal(2, task.Target);
        Assert.True(todo.IsAnyTaskAvailable());

        for (int i = 0; i < 2; i++)
        {
            MapItemView hencoop = MapScene.View(FACTORY_TYPE.HENCOOP, 2, true);
            hencoop.position = new Vector3(10 + 3 * i, 10, 0);
            e.MapMode = MapEngine.MAP_MODE.STATE_BUY;
            e.menuItem = hencoop;
            e.EditConfirm();
            Assert.Equal(1 - i, task.Target);
        }

        Assert.Null(todo.getTask((int)FACTORY_TYPE.HENCOOP, TaskType.Create_Factory));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ACollectTaskNeedsABuiltFactoryAndCollectingTheProductCompletesIt()
    {
        MapEngine e = MapScene.Engine();
        Inventory.SetInstanceToNull();
        World.NoArt();
        ToDoHandler todo = ToDoHandler.getInstance();
        MapItemView bakery = MapScene.View(FACTORY_TYPE.BAKERY, 2, true);

        todo.addTaskToClollectProduct((int)PRODUCT_IDS.BREAD);
        Assert.Empty(todo.Tasks);
        MapScene.Put(e, bakery, 10, 10);
        todo.addTaskToClollectProduct((int)PRODUCT_IDS.BREAD);
        Assert.Empty(todo.Tasks);

        bakery.Item.State = MapItem.STATE_READY;
        todo.addTaskToClollectProduct((int)PRODUCT_IDS.BREAD);
        todo.addTaskToClollectProduct((int)PRODUCT_IDS.BREAD);
        Assert.Single(todo.Tasks);
        bakery.Item.ProductToCollect.Add(PRODUCT_IDS.BREAD);
        bakery.CollectProducts();

        Assert.Empty(todo.Tasks);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
