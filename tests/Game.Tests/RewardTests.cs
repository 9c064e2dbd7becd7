using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 12 and 14: daily rewards claimed from their page; achievements listed from the pool and claimed.</summary>
public class RewardTests : System.IDisposable
{
    public void Dispose() => Hud.Clean();

    static string Day(int day, PRICE_TYPE type, int amount) => "{\"day\":" + day + ",\"rewardType\":" + (int)type + ",\"reward\":" + amount + "}";

    static DayRewardsUiHandler DailyPage(int physicalDay, params string[] days)
    {
        Hud.Clean();
        Hud.Make(SupermallConstants.MAP_SCENE_NAME);
        DayRewardsUiHandler.setRewardsJson(SimpleJSON.JSON.Parse("[" + string.Join(",", days) + "]").AsArray, physicalDay);
        GameObject page = new GameObject("DailyRewards");
        page.SetActive(false);
        DayRewardsUiHandler handler = page.AddComponent<DayRewardsUiHandler>();
        World.Fill(handler).dayRewards = new List<DayRewardItemUI>();
        foreach (string d in days)
        {
            handler.dayRewards.Add(World.Fill(World.Make<DayRewardItemUI>()));
        }
        World.Make<UIManager>().RegisterPage(UI_PAGES_ID.DailyRewards, page);
        UIManager.ShowPage(UI_PAGES_ID.DailyRewards);
        return handler;
    }

    [Fact]
    public void TodaysRewardIsClaimedFromThePageAndAnotherDaysIsNot()
    {
        World.Fresh();
        XP.Coins = 100;
        XP.Gems = 5;
        DayRewardsUiHandler page = DailyPage(1, Day(0, PRICE_TYPE.COINS, 100), Day(1, PRICE_TYPE.GEMS, 20), Day(2, PRICE_TYPE.COINS, 300));

        Assert.True(page.gameObject.activeSelf);
        Assert.True(DayRewardsUiHandler.alreadyShownDailyRewards);
        Assert.Equal("Daily Rewards", page.title.text);
        DayRewardItemUI yesterday = page.dayRewards[0], today = page.dayRewards[1], tomorrow = page.dayRewards[2];
        Assert.Equal("Day 2", today.dayText.text);
        Assert.Equal("+20", today.rewardText.text);
        Assert.Same(LoadAllAssets.Gems, today.rewardIcon.sprite);
        Assert.True(today.claimObject.activeSelf);
        Assert.False(yesterday.claimObject.activeSelf || tomorrow.claimObject.activeSelf);

        tomorrow.Claim();
        yesterday.Claim();
        Assert.Equal(100f, XP.Coins);
        Assert.Equal(UI_PAGES_ID.DailyRewards, UIManager.CurrentPage);

        today.Claim();
        Assert.Equal(25, XP.Gems);
        Assert.False(page.gameObject.activeSelf);
        Assert.NotEqual(UI_PAGES_ID.DailyRewards, UIManager.CurrentPage);
        Assert.True(EngineLoop.RunUntil(Hud.Landed, 3000));
        Assert.Equal("25", Hud.Gems.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ClosingThePageStillGrantsAPendingRewardAndTheLastSlotStaysDueAfterDayNine()
    {
        World.Fresh();
        XP.Coins = 100;
        DayRewardsUiHandler page = DailyPage(12, Day(8, PRICE_TYPE.COINS, 150), Day(9, PRICE_TYPE.COINS, 500));
        Assert.False(page.dayRewards[0].claimObject.activeSelf);
        Assert.True(page.dayRewards[1].claimObject.activeSelf);

        page.close();

        Assert.Equal(600f, XP.Coins);
        Assert.False(page.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AchievementsAreListedReadyFirstAndACompletedOneIsClaimedForItsTierReward()
    {
        World.Fresh();
        Hud.Clean();
        XP.Gems = 10;
        XP.CurrentSubXP = 0;
        Hud.Make();
        List<AchiveMent> all = ToDoHandler.getInstance().Achivements;
        AchiveMent seller = all.Find(a => a.ID == ACHIVEMENT_ID.Smart_Seller);
        seller.CurrentCount = 80;
        GameObjectPooling pool = World.Make<GameObjectPooling>();
        pool.achivementItem = EngineLoop.Prefab(() =>
        {
            AchivementUI row = new GameObject("Row").AddComponent<AchivementUI>();
            foreach (string part in new[] { "Progress", "Title", "Claim" })
                new GameObject(part).transform.SetParent(row.transform, false);
            row.progressText = row.transform.GetChild(0).gameObject.AddComponent<Text>();
            row.titleText = row.transform.GetChild(1).gameObject.AddComponent<Text>();
            row.claimButton = row.transform.GetChild(2).gameObject.AddComponent<Button>();
            return row.gameObject;
        });
        GameObject go = new GameObject("Achievements");
        go.SetActive(false);
        AchivementsUiHandler page = go.AddComponent<AchivementsUiHandler>();
        page.scrollRect = World.Make<ScrollRect>();
        page.contentParent = new GameObject("Content").transform;

        go.SetActive(true);
        Assert.True(EngineLoop.RunUntil(() => page.contentParent.childCount == all.Count, 100));

        AchivementUI first = page.contentParent.GetChild(0).GetComponent<AchivementUI>();
        AchivementUI second = page.contentParent.GetChild(1).GetComponent<AchivementUI>();
        Assert.Equal("80/72", first.progressText.text);
        Assert.Equal(ToDoHandler.getAchivementsTitle(ACHIVEMENT_ID.Smart_Seller), first.titleText.text);
        Assert.True(first.claimButton.interactable);
        Assert.False(second.claimButton.interactable);

        Assert.False(second.Claim());
        Assert.True(first.Claim());
        Assert.Equal(11, XP.Gems);
        Assert.Equal(5f, XP.CurrentSubXP);
        Assert.Equal("80/150", first.progressText.text);
        Assert.False(first.Claim());

        go.SetActive(false);
        Assert.Equal(0, page.contentParent.childCount);
        int pooled = pool.transform.childCount;
        go.SetActive(true);
        Assert.True(EngineLoop.RunUntil(() => page.contentParent.childCount == all.Count, 100));
        Assert.Equal(pooled - all.Count, pool.transform.childCount);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
