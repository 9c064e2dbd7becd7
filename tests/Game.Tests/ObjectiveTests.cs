/*
 * Drives whole store days through StoreScene and EngineLoop and checks the end-of-day page against
 * what ObjectiveHandler recorded, then checks ObjectiveHandler's rules directly. The first test
 * plays day 3 with apples and milk and claims the perfection reward. It then goes through Next Day
 * into a new engine for a bread-only day, returns to the map and re-enters the store to see the
 * bread assignment kept. The second test sets the objective type, target and counters by hand and
 * reads isObjectiveCompleted and getReward after each change. Both rely on static state such as
 * totalCoinsEarned and CurrentPopularityForLevel, which the second test resets at its end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Analytics;

/// <summary>The end-of-day page with the products sold and the perfection reward, the next day and its own page, back to the map; the day's objective rules.</summary>
public class ObjectiveTests
{
    [Fact]
    public void EndOfDayPageListsTheProductsSoldPaysThePerfectionRewardAndLeadsToTheNextDayAndBackToTheMap()
    {
        // Enters the store on day 3 with apples and milk on the first two shelves. The returned
        // server must be stopped in the finally block whatever the asserts do.
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE, PRODUCT_IDS.MILK);
        try
        {
            StoreScene.Press(StoreScene.Hud.StartButton);
            StoreScene.Tap(StoreScene.Engine.Shelves[0]);
            StoreScene.Tap(StoreScene.Engine.Shelves[1]);
            // RunUntil returns false if the day has not ended within its limit of 3000, so the
            // test fails instead of waiting forever.
            Assert.True(EngineLoop.RunUntil(StoreScene.DayOver, 3000));

            GameOverScreen page = GameOverScreen.Instance;
            Dictionary<PRODUCT_IDS, int> sold = ObjectiveHandler.getInstance().ItemsServedDetails;
            ProductSold[] rows = page.productsSoldList.GetComponentsInChildren<ProductSold>();
            // Sorting the keys makes the check independent of dictionary order, and only the two
            // assigned products may appear.
            Assert.Equal(new[] { PRODUCT_IDS.APPLE, PRODUCT_IDS.MILK }, sold.Keys.OrderBy(k => k));
            // Rows are matched to dictionary values by position, with each count shown as "x" plus
            // the number; for example, 2 apples give "x2".
            Assert.Equal(sold.Values.Select(n => "x" + n), rows.Select(r => r.soldCount.text));
            // Each row's earnings text starts with '+', which is stripped before parsing. The rows
            // must add up to the day's total; for example, "+6" and "+4" make 10.
            Assert.Equal(ObjectiveHandler.totalCoinsEarned, rows.Sum(r => int.Parse(r.earningsFromProduct.text.TrimStart('+'))));
            // Popularity at its full 100 goes with the perfection popup being shown for this day.
            Assert.Equal(100, CustomerGenerationDetails.CurrentPopularityForLevel);
            PerfectionRewardPopup perfection = page.perfectionReward;
            Assert.True(perfection.gameObject.activeSelf);
            Assert.Equal(ObjectiveHandler.Bonus_Reward.ToString(), perfection.rewardText.text);
            float coins = XP.Coins;
            // Pressing the popup's button adds Bonus_Reward to the coins read just before and
            // hides the popup.
            StoreScene.Press(perfection.GetComponentInChildren<Button>().gameObject);
            Assert.Equal(coins + ObjectiveHandler.Bonus_Reward, XP.Coins);
            Assert.False(perfection.gameObject.activeSelf);

            // Keeps the current engine so the wait below can tell when Next Day has made a new
            // one.
            SupermallEngine first = StoreScene.Engine;
            StoreScene.Press(page.GetComponentsInChildren<Button>().First(b => b.name == "NextDay").gameObject);
            // The next day counts as ready only once a new engine exists and the loading shutter
            // is no longer active.
            Assert.True(EngineLoop.RunUntil(() => StoreScene.Engine != first && !Singleton<LoadinShutter>.Instance.isLoadingActive, 600));
            Assert.Null(Object.FindObjectOfType<GameOverScreen>());
            // Only the first shelf gets bread, so the new page must have exactly one product row.
            StoreScene.Assign(0, PRODUCT_IDS.BREAD);
            StoreScene.Press(StoreScene.Hud.StartButton);
            StoreScene.Tap(StoreScene.Engine.Shelves[0]);
            Assert.True(EngineLoop.RunUntil(StoreScene.DayOver, 3000));
            page = GameOverScreen.Instance;
            // Served customers must number at least one and at most as many as the engine
            // generated.
            Assert.InRange(ObjectiveHandler.getInstance().CustomersServed, 1, SupermallEngine.NumberOfCustomerGenerated);
            Assert.Equal(ObjectiveHandler.getInstance().CustomersServed.ToString(), page.customersServedText.text);
            // Coins earned are shown as the plain number, without the '+' used in the product
            // rows.
            Assert.Equal(ObjectiveHandler.totalCoinsEarned.ToString(), page.coinsEarnedText.text);
            Assert.Equal("x" + ObjectiveHandler.getInstance().ItemsServedDetails[PRODUCT_IDS.BREAD], Assert.Single(page.productsSoldList.GetComponentsInChildren<ProductSold>()).soldCount.text);

            StoreScene.Press(page.GetComponentsInChildren<Button>().First(b => b.name == "Map").gameObject);
            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
            StoreScene.Visit();
            // The shelf keeps its item as an int id, so the enum is cast for the comparison.
            Assert.Equal((int)PRODUCT_IDS.BREAD, StoreScene.Engine.Shelves[0].Shelf.CurrentItemId);
            StoreScene.Press(StoreScene.Hud.StartButton);
            // One step after Start is enough for the engine to reach STATE_PLAY.
            EngineLoop.Step();
            Assert.Equal(SupermallEngine.STATE.STATE_PLAY, SupermallEngine.State);
            // Exceptions collected by EngineLoop during the whole run fail the test even when
            // every assert passed.
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void DaysObjectiveIsSetAndJudgedByItsRules()
    {
        // A fresh world and a reset handler keep counters from earlier tests out.
        World.Fresh();
        ObjectiveHandler objective = ObjectiveHandler.getInstance();
        objective.reset();
        XP.CurrentDAY = 4;
        var customers = new List<CategoryOrderDetails> { new CategoryOrderDetails { order = new List<Order>() }, new CategoryOrderDetails { order = new List<Order>() } };

        // On day 4 with two customers whose orders are empty, generation gives no objective and a
        // target of -1, which is never complete.
        objective.generateCurrentObjective(customers);
        Assert.Equal(OBJECTIVE_TYPE.OBJECTIVE_NONE, objective.Objective);
        Assert.Equal(-1, objective.Target);
        Assert.False(objective.isObjectiveCompleted());
        Assert.Equal(0, objective.getReward());
        // An unmet objective pays 0 unless getReward is forced with true, which gives 5. A met
        // objective also pays 5 below.
        Assert.Equal(5, objective.getReward(true));

        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS;
        // The target is the customer count, 2, so one served falls short and two complete it.
        objective.Target = customers.Count;
        objective.CustomersServed = 1;
        Assert.False(objective.isObjectiveCompleted());
        objective.CustomersServed = 2;
        Assert.True(objective.isObjectiveCompleted());
        Assert.Equal(5, objective.getReward());

        // Items sold are counted across products: 3 apples alone miss the target of 5, and adding
        // 2 milk reaches it.
        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS;
        objective.Target = 5;
        objective.ItemsServedDetails[PRODUCT_IDS.APPLE] = 3;
        Assert.False(objective.isObjectiveCompleted());
        objective.ItemsServedDetails[PRODUCT_IDS.MILK] = 2;
        Assert.True(objective.isObjectiveCompleted());

        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS;
        objective.Target = 90;
        // Happiness is judged by the level's popularity, and 85 against a target of 90 is not met.
        CustomerGenerationDetails.CurrentPopularityForLevel = 85;
        Assert.False(objective.isObjectiveCompleted());

        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS;
        objective.Target = 10;
        // The target is inclusive, so 10 coins earned against a target of 10 completes the
        // objective.
        ObjectiveHandler.totalCoinsEarned = 10;
        Assert.True(objective.isObjectiveCompleted());

        objective.reset();
        Assert.Equal(OBJECTIVE_TYPE.OBJECTIVE_NONE, objective.Objective);
        Assert.Equal(0, ObjectiveHandler.totalCoinsEarned);
        Assert.Empty(objective.ItemsServedDetails);
        Assert.Equal(0, objective.CustomersServed);
        // Popularity is static, so it is put back to 100 for later tests.
        CustomerGenerationDetails.CurrentPopularityForLevel = 100;
    }
}
