/*
 * Checks that the to-do handler's tasks and achievements follow play. Reaching XP 5 adds an
 * apple-tree placement task, and placing the tree removes it. A product-creation update advances
 * only the achievement for that product. A collect task is not added for bread right after its
 * bakery is placed, is held once when strawberries are asked for twice, and goes when the farm's
 * product is collected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>To-do tasks come from a level-up's unlocks and from factories at work, and go when the player does what they ask.</summary>
public class ToDoTests
{
    [Fact]
    public void ALevelUpGivesPlaceTasksAndPlacingTheFactoryCompletesItsTask()
    {
        // Sub-XP starts at 69, so the run reaches XP 5 within 600 frames.
        GameServerStandIn.GameServer server = TownMap.Start(4, 300, () => XP.CurrentSubXP = 69);
        try
        {
            ToDoHandler todo = ToDoHandler.getInstance();
            TownMap.Place(FACTORY_TYPE.DECORATIVE, Decorative_type.FENCE);
            // Before the level-up, placing the fence yields no apple-tree task.
            Assert.Null(todo.getTask((int)FACTORY_TYPE.APPLE_TREE, TaskType.Create_Factory));
            Assert.True(EngineLoop.RunUntil(() => XP.CurrentXP == 5, 600));
            // The level-up adds an apple-tree task asking for one placement.
            Assert.Equal(1, todo.getTask((int)FACTORY_TYPE.APPLE_TREE, TaskType.Create_Factory).Target);

            EngineLoop.Run(30);
            TownMap.Place(FACTORY_TYPE.APPLE_TREE);
            Assert.Null(todo.getTask((int)FACTORY_TYPE.APPLE_TREE, TaskType.Create_Factory));
            // Other tasks remain after the apple-tree task is done.
            Assert.True(todo.IsAnyTaskAvailable());
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }

    [Theory]
    [InlineData(44, ACHIVEMENT_ID.PopCorn_Magician)] // popcorn
    [InlineData((int)PRODUCT_IDS.BUTTER, ACHIVEMENT_ID.Butter_king)]
    public void CreatingAProductAdvancesItsOwnAchievementOnly(int product, ACHIVEMENT_ID achievement)
    {
        World.Fresh();
        ToDoHandler todo = ToDoHandler.getInstance();
        todo.updateAchivement(product, TaskType.Create_Product, 1);
        // Only achievements with a nonzero count are compared, so any other advanced achievement
        // fails the equality.
        Assert.Equal(new[] { achievement }, todo.Achivements.Where(a => a.CurrentCount > 0).Select(a => a.ID));
    }

    [Fact]
    public void ACollectTaskNeedsABuiltFactoryAndCollectingTheProductCompletesIt()
    {
        GameServerStandIn.GameServer server = TownMap.Start();
        try
        {
            ToDoHandler todo = ToDoHandler.getInstance();
            TownMap.Place(FACTORY_TYPE.BAKERY);
            todo.addTaskToClollectProduct((int)PRODUCT_IDS.BREAD);
            // No collect task is held for bread at this point.
            Assert.Null(todo.getTask((int)PRODUCT_IDS.BREAD, TaskType.Collect_Product));

            todo.addTaskToClollectProduct((int)PRODUCT_IDS.STRAWBERRY);
            todo.addTaskToClollectProduct((int)PRODUCT_IDS.STRAWBERRY);
            // The repeated strawberry request adds no second task.
            Assert.Single(todo.Tasks);
            MapItemView farm = TownMap.Item(FACTORY_TYPE.FARM);
            // The first tap and Product1 start production, and after time passes the second tap
            // collects it, which empties the task list.
            TownMap.Tap(farm);
            World.Press("Product1");
            TownMap.Later();
            TownMap.Tap(farm);

            Assert.Empty(todo.Tasks);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }
}
