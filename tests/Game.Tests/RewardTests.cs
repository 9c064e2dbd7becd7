/*
 * Starts the game to the map and checks three rewards: the daily reward page, the lucky wheel and
 * achievement claims on the social page. ComeBack relaunches after a save and can move the stored
 * start time back a day, which makes the daily reward due. Spin reads the wheel's payout from the
 * change in coins plus gems. xUnit makes a new instance for each test, so the server field belongs
 * to one test and is stopped in Dispose.
 */
using Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>From the start: the reward the map offers once a day, the lucky wheel, the achievements of the social page.</summary>
public class RewardTests : System.IDisposable
{
    /// <summary>
    /// Stays null if World.StartToMap throws, hence the null-conditional call in Dispose.
    /// </summary>
    GameServerStandIn.GameServer server;

    public void Dispose() => server?.Stop();

    /// <summary>After a run with no script errors, saves as a pause does and starts the program again (a day later when nextDay), run until the map's camera has settled.</summary>
    static void ComeBack(bool nextDay)
    {
        Assert.Empty(EngineLoop.Exceptions);
        EngineLoop.Pause(true);
        if (nextDay)
        {
            // app_StartTime holds milliseconds as a string, so subtracting 86400000 (24 h) makes
            // the last start a day older.
            PlayerPrefs.SetString("app_StartTime", (long.Parse(PlayerPrefs.GetString("app_StartTime")) - 86400000L).ToString());
        }
        World.Launch();
        Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
        EngineLoop.Run(30);
    }

    [Fact]
    public void TheMapOffersTheDaysRewardOnceADayAndClosingThePageStillClaimsIt()
    {
        server = World.StartToMap();
        Singleton<FtueManager>.Instance.FTUE_INDEX = 99; // the tutorial is over: the next start offers the day's reward
        ComeBack(true);
        DayRewardsUiHandler page = Object.FindObjectOfType<DayRewardsUiHandler>();
        Assert.Equal(UI_PAGES_ID.DailyRewards, UIManager.CurrentPage);
        // After one day's gap, index 1 is today's row, and the first day's claim button is hidden.
        DayRewardItemUI first = page.dayRewards[0], today = page.dayRewards[1];
        Assert.Equal("Day 2", today.dayText.text);
        Assert.Equal("+100", today.rewardText.text);
        Assert.False(first.claimObject.activeSelf);
        Transform rays = today.rayRotatorObj.GetComponent<RewardRotater>().rotate;
        float angle = rays.eulerAngles.z;
        EngineLoop.Step();
        // The reward rays must turn on each step.
        Assert.NotEqual(angle, rays.eulerAngles.z);
        float coins = XP.Coins;

        first.Claim();
        today.claimObject.GetComponent<Button>().onClick.Invoke();
        // After both claims the coins are exactly 100 higher, the amount today's row shows.
        Assert.Equal(coins + 100, XP.Coins);
        Assert.False(page.gameObject.activeSelf);

        ComeBack(false);
        // A relaunch on the same day opens no reward page.
        Assert.Null(Object.FindObjectOfType<DayRewardsUiHandler>());

        ComeBack(true);
        page = Object.FindObjectOfType<DayRewardsUiHandler>();
        Assert.True(page.dayRewards[2].claimObject.activeSelf);
        page.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
        // Closing the page still pays the third day: 250 in total minus the earlier 100 is 150.
        Assert.Equal(coins + 250, XP.Coins);
        Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Presses Spin: what it paid, which the wheel has turned to.</summary>
    static int Spin(SpinWheelUIHandler page)
    {
        // Coins and gems are summed, so a payout of either kind counts as won.
        float wealth = XP.Coins + XP.Gems;
        page.spinButton.onClick.Invoke();
        int won = (int)(XP.Coins + XP.Gems - wealth);
        if (won > 0)
        {
            Assert.Equal("+" + won, page.rewardText.text);
            // Finds the first segment paying that amount. The wheel must rest 45 degrees per
            // segment back from 0, to one decimal place; for example, segment 2 gives (360 - 90) %
            // 360 = 270.
            int drawn = System.Array.FindIndex(page.wheel.segments, s => s.amount == won);
            Assert.Equal((360f - 45f * drawn) % 360f, page.wheel.transform.eulerAngles.z, 1);
        }
        return won;
    }

    [Fact]
    public void TheWheelOnTheMapOpensItsPageAndASpinPaysThenWaitsForTheHoldTime()
    {
        server = World.StartToMap();
        Assert.Null(Object.FindObjectOfType<SpinWheelUIHandler>());
        TownMap.Tap(MapEngine.Instance.luckyWheelObject.GetComponent<MapItemView>());
        SpinWheelUIHandler page = Object.FindObjectOfType<SpinWheelUIHandler>();

        // Seeding Random with 2 makes the draw repeatable, so the first spin pays.
        Random.InitState(2);
        int won = Spin(page);
        Assert.True(won > 0);
        EngineLoop.Step();
        Vector3 flyUp = System.Array.Find(HudEffect.Insatnce.GetComponentsInChildren<Text>(), t => t.text == "+" + won).transform.parent.position;
        // The floating "+amount" text must lie within the screen, and its position is printed on
        // failure.
        Assert.True(flyUp.x >= 0 && flyUp.x <= Screen.width && flyUp.y >= 0 && flyUp.y <= Screen.height, flyUp.ToString());
        Assert.False(page.spinButton.interactable);
        // Right after a spin the timer reads 59 minutes and the button is off, so another spin
        // pays 0.
        Assert.StartsWith("59m:", page.timerText.text);
        Assert.Equal(0, Spin(page));

        // Moving the last spin time back by the hold time makes the wheel ready at once.
        SpinWheelHandler.LastSpinTime -= SpinWheelHandler.HoldTime;
        Assert.True(Spin(page) > 0);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheSocialPageListsAchievementsReadyFirstAndOnlyADoneOneIsClaimed()
    {
        server = World.StartToMap();
        // A count of 80 passes Smart_Seller's goal of 72, so it is ready and sorted first.
        ToDoHandler.getInstance().Achivements.Find(a => a.ID == ACHIVEMENT_ID.Smart_Seller).CurrentCount = 80;
        int gems = XP.Gems;
        MapEngine.Instance.socialButtonObject.GetComponent<Button>().onClick.Invoke();
        AchivementsUiHandler page = Object.FindObjectOfType<AchivementsUiHandler>();
        Assert.True(EngineLoop.RunUntil(() => page.contentParent.childCount == ToDoHandler.getInstance().Achivements.Count, 100));
        AchivementUI done = page.contentParent.GetChild(0).GetComponent<AchivementUI>();
        AchivementUI notDone = page.contentParent.GetChild(1).GetComponent<AchivementUI>();
        Assert.Equal("80/72", done.progressText.text);

        World.Press("Claim", notDone);
        Assert.Equal(gems, XP.Gems);
        // Only the finished achievement pays: 1 gem and 5 sub-XP, and its goal moves on to 150.
        World.Press("Claim", done);
        Assert.Equal(gems + 1, XP.Gems);
        Assert.Equal(5f, XP.CurrentSubXP);
        Assert.Equal("80/150", done.progressText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
