using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Analytics;

/// <summary>Job 9: a power-up started from its button or a collected item does its work and runs out.</summary>
public class PowerUpTests
{
    static powerUP Button(POWERUP_TYPE type, float time, bool coolDown = false)
    {
        powerUP p = null;
        EngineLoop.Build(() =>
        {
            p = World.Make<powerUP>(type.ToString());
            p.type = type;
            p.time = time;
            p.considerCoolDown = coolDown;
            GameObject barBox = new GameObject("barBox");
            barBox.SetActive(false);
            p.ProgressBar = new GameObject("bar").AddComponent<Image>();
            p.ProgressBar.transform.SetParent(barBox.transform);
            World.Fill(p);
        });
        Singleton<PowerUpHandler>.Instance.powerUps = new[] { p };
        return p;
    }

    [Fact]
    public void TwoTimesProfitDoublesWhatIsSoldUntilItsTimeRunsOut()
    {
        World.Fresh();
        ShelfView shelf = StoreTests.Store(PRODUCT_IDS.APPLE, 0);
        shelf.Shelf.AddCurrentItemsCount(6);
        Singleton<FtueManager>.Instance.SupermMallIndex = 0;
        Customer customer = World.Make<Customer>();
        powerUP profit = Button(POWERUP_TYPE.TYPE_2XPORFIT, 1f);

        profit.startPowerUP(null);
        Assert.True(profit.Enabled);
        Assert.True(profit.ProgressBar.transform.parent.gameObject.activeSelf);
        Singleton<SupermallEngine>.Instance.SellFromShelf(shelf, 2, customer);
        Assert.Equal(2 * 2 * 2, customer.BillAmount);

        SupermallEngine.Pause = true;
        float left = profit.ProgressBar.fillAmount;
        EngineLoop.Run(60);
        Assert.True(profit.Enabled);
        Assert.Equal(left, profit.ProgressBar.fillAmount);
        SupermallEngine.Pause = false;
        EngineLoop.Run(Mathf.RoundToInt(0.5f / Time.deltaTime));
        Assert.InRange(profit.ProgressBar.fillAmount, 0.4f, 0.6f);

        Assert.True(EngineLoop.RunUntil(() => !profit.Enabled, 40));
        Assert.False(profit.ProgressBar.transform.parent.gameObject.activeSelf);
        Assert.Equal(1f, profit.ProgressBar.fillAmount);
        Singleton<SupermallEngine>.Instance.SellFromShelf(shelf, 2, customer);
        Assert.Equal(8 + 2 * 2, customer.BillAmount);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SpeedShoesWaitOutTheirCoolDownUnlessGemsSkipIt()
    {
        World.Fresh();
        StoreTests.Store(PRODUCT_IDS.APPLE, 0);
        FtueManager ftue = Singleton<FtueManager>.Instance;
        ftue.HelpShownForSpeedShoe = true;
        ftue.ShoeBosterStartTime = Util.getCurrentMillis(true);
        powerUP shoes = Button(POWERUP_TYPE.TYPE_SKATE, 1f, true);
        XP.Gems = PowerUpHandler.BoosterCost;

        shoes.startPowerUP(null);
        Assert.False(shoes.Enabled);
        Assert.Equal(PowerUpHandler.BoosterCost, XP.Gems);
        Assert.True(shoes.SkipCostObject.activeSelf);

        XP.Gems = PowerUpHandler.BoosterCost + 3;
        shoes.startPowerUP(null);
        Assert.False(shoes.Enabled);
        Assert.Equal(3, XP.Gems);
        Assert.False(shoes.SkipCostObject.activeSelf);
        Assert.Equal(1f, shoes.CoolDownProgressBar.fillAmount);

        shoes.startPowerUP(null);
        Assert.True(Singleton<PowerUpHandler>.Instance.IsEnabled(POWERUP_TYPE.TYPE_SKATE));
        Assert.True(EngineLoop.RunUntil(() => !shoes.Enabled, 60));
        EngineLoop.Step();
        Assert.True(Util.getCurrentMillis(true) - ftue.ShoeBosterStartTime < shoes.coolDownTime);
        Assert.True(shoes.SkipCostObject.activeSelf);
        Assert.Equal(0.5f, shoes.icon.color.a);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AutofillStocksTheShelvesFromTheInventoryAndRefundsWhenThereIsNothingToStock()
    {
        World.Fresh();
        ShelfView shelf = StoreTests.Store(PRODUCT_IDS.APPLE, 3);
        Hud.Make();
        powerUP autofill = Button(POWERUP_TYPE.TYPE_AUTOFILL, 0f);
        XP.Gems = 10;

        autofill.startPowerUP(null);
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<ParabolicFill>() == null, 300));
        Assert.Equal(3, shelf.Shelf.CurrentItemsCount);
        Assert.Equal(0, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty);
        Assert.Equal(10, XP.Gems);

        autofill.startPowerUP(null);
        Assert.Equal(10 + PowerUpHandler.BoosterCost, XP.Gems);
        Assert.Equal(3, shelf.Shelf.CurrentItemsCount);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CollectedPowerUpsGiveAGemOrTwoToThreeUnitsOfTheGift()
    {
        World.Fresh();
        StoreTests.Store(PRODUCT_IDS.APPLE, 0);
        Hud.Make();
        EngineLoop.Step();
        Game.GameData.CreateNewinstance();
        Transform pickedUp = new GameObject("picked").transform;
        XP.Gems = 4;

        Button(POWERUP_TYPE.TYPE_COLLECT_GEM, 0f).startPowerUP(pickedUp);
        Assert.Equal(5, XP.Gems);
        Assert.Equal(1, Game.GameData.GemsMadeCount);

        powerUP gift = Button(POWERUP_TYPE.TYPE_COLLECT_ITEM, 0f);
        gift.ProductToGift = new System.Collections.Generic.List<ProductInfo> { Inventory.GetProduct(PRODUCT_IDS.MILK) };
        gift.startPowerUP(pickedUp);
        Assert.InRange(Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount, 2, 3);
        EngineLoop.Run(5);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
