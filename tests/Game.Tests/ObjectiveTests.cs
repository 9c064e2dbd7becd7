using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 8: the day's objective is set and judged by its rules; the perfection reward is shown and paid.</summary>
public class ObjectiveTests
{
    [Fact]
    public void DaysObjectiveIsSetAndJudgedByItsRules()
    {
        World.Fresh();
        ObjectiveHandler objective = ObjectiveHandler.getInstance();
        objective.reset();
        XP.CurrentDAY = 4;
        var customers = new List<CategoryOrderDetails> { new CategoryOrderDetails { order = new List<Order>() }, new CategoryOrderDetails { order = new List<Order>() } };

        objective.generateCurrentObjective(customers);
        Assert.Equal(OBJECTIVE_TYPE.OBJECTIVE_NONE, objective.Objective);
        Assert.Equal(-1, objective.Target);
        Assert.False(objective.isObjectiveCompleted());
        Assert.Equal(0, objective.getReward());
        Assert.Equal(5, objective.getReward(true));

        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS;
        objective.Target = customers.Count;
        objective.CustomersServed = 1;
        Assert.False(objective.isObjectiveCompleted());
        objective.CustomersServed = 2;
        Assert.True(objective.isObjectiveCompleted());
        Assert.Equal(5, objective.getReward());

        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS;
        objective.Target = 5;
        objective.ItemsServedDetails[PRODUCT_IDS.APPLE] = 3;
        Assert.False(objective.isObjectiveCompleted());
        objective.ItemsServedDetails[PRODUCT_IDS.MILK] = 2;
        Assert.True(objective.isObjectiveCompleted());

        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS;
        objective.Target = 90;
        CustomerGenerationDetails.CurrentPopularityForLevel = 85;
        Assert.False(objective.isObjectiveCompleted());

        objective.Objective = OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS;
        objective.Target = 10;
        ObjectiveHandler.totalCoinsEarned = 10;
        Assert.True(objective.isObjectiveCompleted());

        objective.reset();
        Assert.Equal(OBJECTIVE_TYPE.OBJECTIVE_NONE, objective.Objective);
        Assert.Equal(0, ObjectiveHandler.totalCoinsEarned);
        Assert.Empty(objective.ItemsServedDetails);
        Assert.Equal(0, objective.CustomersServed);
        CustomerGenerationDetails.CurrentPopularityForLevel = 100;
    }

    static PerfectionRewardPopup Popup()
    {
        PerfectionRewardPopup popup = null;
        EngineLoop.Build(() =>
        {
            GameObject go = new GameObject("perfection");
            go.SetActive(false);
            popup = World.Fill(go.AddComponent<PerfectionRewardPopup>());
            popup.ProgressBar = new GameObject("bar").AddComponent<RectTransform>();
            popup.ProgressBar.sizeDelta = new Vector2(20, 12);
            popup.confiett.SetActive(false);
        });
        return popup;
    }

    [Fact]
    public void PerfectionRewardShowsThePopularityAndPaysTheScenesBonus()
    {
        World.Fresh();
        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        Hud.Make();
        EngineLoop.Step();
        PerfectionRewardPopup popup = Popup();
        CustomerGenerationDetails.CurrentPopularityForLevel = 100;
        XP.Coins = 10;
        Game.GameData.CreateNewinstance();
        int made = Game.GameData.CoinsMadeCount;

        popup.gameObject.SetActive(true);
        Assert.Equal("100", popup.popularityText.text);
        Assert.Equal(ObjectiveHandler.Bonus_Reward.ToString(), popup.rewardText.text);
        Assert.Equal(new Vector2(156, 12), popup.ProgressBar.sizeDelta);
        Assert.True(popup.confiett.activeSelf);

        popup.Claim();
        Assert.Equal(10 + ObjectiveHandler.Bonus_Reward, XP.Coins);
        Assert.Equal(made + ObjectiveHandler.Bonus_Reward, Game.GameData.CoinsMadeCount);
        Assert.False(popup.gameObject.activeSelf);

        GameEngine.activeScenename = SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME;
        popup.gameObject.SetActive(true);
        Assert.Equal(ObjectiveHandler.Bonus_Reward_glass.ToString(), popup.rewardText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
