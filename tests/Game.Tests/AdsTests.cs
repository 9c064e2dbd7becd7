using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>From the start: the rewarded video offered on the social page pays when an ad fills and is watched, within the day's quota, which comes back a day after the last one.</summary>
public class AdsTests : System.IDisposable
{
    GameServerStandIn.GameServer server;

    /// <summary>
    /// TestFill and GEM_REWARD are static and outlive this test, so they are put back for the other
    /// tests here.
    /// </summary>
    public void Dispose()
    {
        server?.Stop();
        MobileAds.TestFill = false;
        AdsManager.GEM_REWARD = 1;
    }

    /// <summary>The social page's offer opens the rewarded video page, whose coins (or gems) button is pressed.</summary>
    static RewardedVideoAdsUnit WatchForCoins(string button = "WatchCoins")
    {
        MapEngine.Instance.socialButtonObject.GetComponent<Button>().onClick.Invoke();
        World.Press("Watch", Object.FindObjectOfType<WatchVideoSocialUI>());
        RewardedVideoAdsUnit page = Object.FindObjectOfType<RewardedVideoAdsUnit>();
        World.Press(button, page);
        return page;
    }

    [Fact]
    public void TwoFilledVideosADayPayTheirCoinsWhileOneWithNoFillAndAThirdAreRefused()
    {
        server = World.StartToMap();
        float coins = XP.Coins;
        int gems = XP.Gems;
        // TestFill is still off, so no ad fills: the coins stay and the page shows the no-ads
        // floating text.
        RewardedVideoAdsUnit page = WatchForCoins();
        Assert.Equal(coins, XP.Coins);
        Assert.NotNull(page.transform.Find("FloatingText_" + TextManager.TEXTS.ADS_NO_AVAILABLE));

        Assert.Empty(EngineLoop.Exceptions);

        MobileAds.TestFill = true;
        // The game is paused, so it saves, then launched again with fills on.
        EngineLoop.Pause(true);
        World.Launch();
        Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
        for (int i = 1; i <= 2; i++)
        {
            page = WatchForCoins();
            // Each video adds 100 coins: after the second one the total is coins + 200.
            Assert.Equal(coins + 100 * i, XP.Coins);
            Assert.False(page.gameObject.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<UpdateCoins>().GetComponentInChildren<Text>().text == XP.Coins.ToString(), 600));
        }

        // A third video the same day is refused: the coins stay at +200 and the page stays open.
        page = WatchForCoins();
        Assert.Equal(coins + 200, XP.Coins);
        Assert.Equal(gems, XP.Gems);
        Assert.True(page.gameObject.activeSelf);

        EngineLoop.Pause(true);
        // Moving the last coins video back 86400000 ms (one day) lets the count restart at 0 after
        // the relaunch.
        PlayerPrefs.SetString("LastVideoAdsShownTimeCoins", (Util.getCurrentMillis(true) - 86400000L).ToString());
        World.Launch();
        Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
        Assert.Equal(0, AdsManager.Instance.AdsCoinsShownCount);
        WatchForCoins();
        Assert.Equal(coins + 300, XP.Coins);

        AdsManager.GEM_REWARD = 2;
        // The gems button is pressed only once an ad has loaded again.
        Assert.True(EngineLoop.RunUntil(AdsManager.Instance.isAdLoaded, 600));
        WatchForCoins("WatchGems");
        Assert.Equal(gems + 2, XP.Gems);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
