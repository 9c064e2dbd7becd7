/*
 * Plays a store day with apples on the first shelf and presses power-up buttons, looked up by type
 * through PowerUpHandler. Autofill's flying items must land before the shelf and sales are
 * counted. Once the skate effect ends it is in cool-down: a press with exactly BoosterCost gems
 * only shows the skip cost, while a press with more pays it and a second press turns the skate on.
 * The 2x profit bar stays still while paused, and the power-up doubles apple earnings.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Analytics;

/// <summary>The store's power-up buttons do their work, run out, and wait out their cool-down.</summary>
public class PowerUpTests
{
    /// <summary>
    /// Single requires exactly one power-up of each type under the handler.
    /// </summary>
    static powerUP Button(POWERUP_TYPE type) => Singleton<PowerUpHandler>.Instance.powerUps.Single(p => p.type == type);

    /// <summary>Into the store with apples on the first shelf (the others left without a product), and Play.</summary>
    static GameServerStandIn.GameServer Playing()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE);
        StoreScene.Press(StoreScene.Hud.StartButton);
        return server;
    }

    [Fact]
    public void AutofillStocksTheShelvesWithAProductAndSpeedShoesInTheirCoolDownAreRefusedWithoutGems()
    {
        GameServerStandIn.GameServer server = Playing();
        try
        {
            ShelfView apples = StoreScene.Engine.Shelves[0];
            StoreScene.Press(Button(POWERUP_TYPE.TYPE_AUTOFILL).gameObject);
            // No ParabolicFill left means every autofilled item has landed.
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<ParabolicFill>() == null, 300));
            // Each of the five apples is either on the shelf or already sold, and the inventory is
            // left at 0.
            Assert.Equal(5, apples.Shelf.CurrentItemsCount + ObjectiveHandler.getInstance().ItemsServedDetails.Values.Sum());
            Assert.Equal(0, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty);

            powerUP shoes = Button(POWERUP_TYPE.TYPE_SKATE);
            StoreScene.Press(shoes.gameObject);
            Assert.True(Singleton<PowerUpHandler>.Instance.IsEnabled(POWERUP_TYPE.TYPE_SKATE));
            // Once the skate is no longer enabled, it is in its cool-down.
            Assert.True(EngineLoop.RunUntil(() => !shoes.Enabled, 400));
            // Gems equal to BoosterCost are refused: nothing is spent, and the skip cost is shown.
            XP.Gems = PowerUpHandler.BoosterCost;
            StoreScene.Press(shoes.gameObject);
            Assert.False(shoes.Enabled);
            Assert.Equal(PowerUpHandler.BoosterCost, XP.Gems);
            Assert.True(shoes.SkipCostObject.activeSelf);

            // One gem over the cost is enough: the press takes BoosterCost, leaving 1, and hides
            // the skip cost. The next press turns the skate on.
            XP.Gems = PowerUpHandler.BoosterCost + 1;
            StoreScene.Press(shoes.gameObject);
            Assert.Equal(1, XP.Gems);
            Assert.False(shoes.SkipCostObject.activeSelf);
            StoreScene.Press(shoes.gameObject);
            Assert.True(shoes.Enabled);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TwoTimesProfitDoublesWhatIsSoldAndItsTimeStandsStillWhileTheDayIsPaused()
    {
        GameServerStandIn.GameServer server = Playing();
        try
        {
            powerUP profit = Button(POWERUP_TYPE.TYPE_2XPORFIT);
            StoreScene.Press(profit.gameObject);
            Assert.True(profit.ProgressBar.transform.parent.gameObject.activeSelf);
            StoreScene.Press(StoreScene.Hud.pauseButton);
            // The fill amount read while paused must not change over 60 frames.
            float left = profit.ProgressBar.fillAmount;
            EngineLoop.Run(60);
            Assert.Equal(left, profit.ProgressBar.fillAmount);
            StoreScene.Hud.Resume();

            StoreScene.Tap(StoreScene.Engine.Shelves[0]);
            Assert.True(EngineLoop.RunUntil(() => !profit.Enabled, 700));
            Assert.False(profit.ProgressBar.transform.parent.gameObject.activeSelf);
            int sold = ObjectiveHandler.getInstance().ItemsServedDetails[PRODUCT_IDS.APPLE];
            // Expected earnings are 2 per apple times the number sold, doubled; for example, 3
            // apples give 2*3*2 = 12.
            Assert.Equal(2 * sold * 2, StoreScene.Engine.EarningsByProduct[PRODUCT_IDS.APPLE]);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }
}
