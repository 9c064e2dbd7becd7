using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 12 and 14: daily rewards claimed from their page; achievements listed from the pool and claimed.</summary>
public class RewardTests : System.IDisposable
{
    public void Dispose() => Hud.Clean();

    static DayRewardsUiHandler MakeDailyPage(int physicalDay, string rewardsJson, int slots)
    {
        ((List<DayRewards>)typeof(DayRewardsUiHandler).GetField("rewards", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        DayRewardsUiHandler.alreadyShownDailyRewards = false;
        DayRewardsUiHandler.setRewardsJson(SimpleJSON.JSON.Parse(rewardsJson).AsArray, physicalDay);

        GameObject page = new GameObject("DailyRewards");
        page.SetActive(false);
        DayRewardsUiHandler handler = page.AddComponent<DayRewardsUiHandler>();
        handler.title = World.Make<Text>("Title");
        handler.messege = World.Make<Text>("Messege");
        handler.sparkEffect = new GameObject("Spark").transform;
        handler.dayRewards = new List<DayRewardItemUI>();
        for (int i = 0; i < slots; i++)
        {
            GameObject slot = new GameObject("Day" + i);
            slot.transform.SetParent(page.transform, false);
            DayRewardItemUI item = slot.AddComponent<DayRewardItemUI>();
            item.background = World.Make<Image>();
            item.rewardBg = World.Make<Image>();
            item.rewardIcon = World.Make<Image>();
            item.dayBg = World.Make<Image>();
            item.rewardIconBig = World.Make<Image>();
            item.dayText = World.Make<Text>();
            item.rewardText = World.Make<Text>();
            item.rayRotatorObj = new GameObject("Rays");
            item.claimObject = new GameObject("Claim");
            handler.dayRewards.Add(item);
        }
        UIManager ui = World.Make<UIManager>();
        ui.RegisterPage(UI_PAGES_ID.DailyRewards, page);
        return handler;
    }

    [Fact]
    public void TodaysRewardIsClaimedFromThePageAndAnotherDaysIsNot()
    {
        World.Fresh();
        XP.Coins = 100;
        XP.Gems = 5;
        Hud.Make(SupermallConstants.MAP_SCENE_NAME);
        DayRewardsUiHandler page = MakeDailyPage(1,
            "[{\"day\":0,\"rewardType\":" + (int)PRICE_TYPE.COINS + ",\"reward\":100},{\"day\":1,\"rewardType\":" + (int)PRICE_TYPE.GEMS + ",\"reward\":20},{\"day\":2,\"rewardType\":" + (int)PRICE_TYPE.COINS + ",\"reward\":300}]", 3);

        UIManager.ShowPage(UI_PAGES_ID.DailyRewards);

        Assert.True(page.gameObject.activeSelf);
        Assert.True(DayRewardsUiHandler.alreadyShownDailyRewards);
        Assert.Equal("Daily Rewards", page.title.text);
        DayRewardItemUI yesterday = page.dayRewards[0], today = page.dayRewards[1], tomorrow = page.dayRewards[2];
        Assert.Equal("Day 2", today.dayText.text);
        Assert.Equal("+20", today.rewardText.text);
        Assert.Same(LoadAllAssets.Gems, today.rewardIcon.sprite);
        Assert.True(today.claimObject.activeSelf);
        Assert.False(yesterday.claimObject.activeSelf);
        Assert.False(tomorrow.claimObject.activeSelf);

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
        Hud.Make(SupermallConstants.MAP_SCENE_NAME);
        DayRewardsUiHandler page = MakeDailyPage(12,
            "[{\"day\":8,\"rewardType\":" + (int)PRICE_TYPE.COINS + ",\"reward\":150},{\"day\":9,\"rewardType\":" + (int)PRICE_TYPE.COINS + ",\"reward\":500}]", 2);
        UIManager.ShowPage(UI_PAGES_ID.DailyRewards);
        Assert.False(page.dayRewards[0].claimObject.activeSelf);
        Assert.True(page.dayRewards[1].claimObject.activeSelf);

        page.close();

        Assert.Equal(600f, XP.Coins);
        Assert.False(page.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    static AchivementsUiHandler MakeAchievementsPage(out GameObjectPooling pool)
    {
        pool = World.Make<GameObjectPooling>();
        pool.achivementItem = EngineLoop.Prefab(() =>
        {
            GameObject row = new GameObject("AchievementRow");
            AchivementUI ui = row.AddComponent<AchivementUI>();
            ui.progressText = new GameObject("Progress").AddComponent<Text>();
            ui.progressText.transform.SetParent(row.transform, false);
            ui.titleText = new GameObject("Title").AddComponent<Text>();
            ui.titleText.transform.SetParent(row.transform, false);
            ui.claimButton = new GameObject("Claim").AddComponent<Button>();
            ui.claimButton.transform.SetParent(row.transform, false);
            return row;
        });
        GameObject page = new GameObject("Achievements");
        page.SetActive(false);
        AchivementsUiHandler handler = page.AddComponent<AchivementsUiHandler>();
        handler.scrollRect = World.Make<ScrollRect>();
        handler.contentParent = new GameObject("Content").transform;
        return handler;
    }

    [Fact]
    public void AchievementsAreListedReadyFirstAndACompletedOneIsClaimedForItsTierReward()
    {
        World.Fresh();
        typeof(ToDoHandler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        XP.Gems = 10;
        XP.CurrentSubXP = 0;
        Hud.Make();
        List<AchiveMent> all = ToDoHandler.getInstance().Achivements;
        AchiveMent seller = all.Find(a => a.ID == ACHIVEMENT_ID.Smart_Seller);
        seller.CurrentCount = 80;
        AchivementsUiHandler page = MakeAchievementsPage(out GameObjectPooling pool);

        page.gameObject.SetActive(true);
        Assert.True(EngineLoop.RunUntil(() => page.contentParent.childCount == all.Count, 100));

        AchivementUI first = page.contentParent.GetChild(0).GetComponent<AchivementUI>();
        AchivementUI second = page.contentParent.GetChild(1).GetComponent<AchivementUI>();
        Assert.Same(seller, first.Task);
        Assert.Equal("80/72", first.progressText.text);
        Assert.Equal(ToDoHandler.getAchivementsTitle(ACHIVEMENT_ID.Smart_Seller), first.titleText.text);
        Assert.True(first.claimButton.interactable);
        Assert.False(second.claimButton.interactable);

        Assert.False(second.Claim());
        Assert.True(first.Claim());
        Assert.Equal(10 + 1, XP.Gems);
        Assert.Equal(5f, XP.CurrentSubXP);
        Assert.Equal(1, seller.TarrgetIndex);
        Assert.Equal("80/150", first.progressText.text);
        Assert.False(first.claimButton.interactable);
        Assert.False(first.Claim());

        page.gameObject.SetActive(false);
        Assert.Equal(0, page.contentParent.childCount);
        Assert.Empty(page.achivementObjectsFromPool);
        int pooled = pool.transform.childCount;
        page.gameObject.SetActive(true);
        Assert.True(EngineLoop.RunUntil(() => page.contentParent.childCount == all.Count, 100));
        Assert.Equal(pooled - all.Count, pool.transform.childCount);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
