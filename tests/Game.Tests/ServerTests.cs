/*
 * Checks the game's server traffic against a local GameServer: resuming from a pause refreshes the
 * server time offset, a request to an unreachable address reports failure to its callback and
 * clears the chosen gift, and analytics events go out only after analytics has started. xUnit
 * makes a new instance for each test, so the constructor and Dispose run around every test. The
 * constructor resets the world, starts a server and clears the static session and analytics flags.
 * Dispose stops that server and undoes the static and environment settings, so they do not leak
 * into the next test.
 */
using System;
using Analytics;
using UnityEngine;
using Xunit;

/// <summary>Server calls go out through HttpRequestHandler and HttpRequest; analytics events reach the service.</summary>
public class ServerTests : IDisposable
{
    /// <summary>
    /// Started by the constructor. The failure test checks that it saw no request, and the
    /// analytics test reads the events it received.
    /// </summary>
    readonly GameServerStandIn.GameServer server;

    public ServerTests()
    {
        World.Fresh();
        server = World.Server();
        World.Make<AdsManager>();
        HttpRequest.sessionID = null;
        // Must start false so the analytics test can show that events logged before startAnalytics
        // do not reach the server.
        CustomAnalytics.isStarted = false;
        CustomAnalytics.enableFenvotroAnalytics = true;
    }

    public void Dispose()
    {
        server.Stop();
        FtueManager.isLoadingForTheFirstTime = true;
        // Clears the closed URL set by the failure tests, so it does not redirect the next test's
        // requests.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
    }

    /// <summary>
    /// Counts how many times the request handler reported a failure. Only Failed is overridden.
    /// </summary>
    class Callback : HttpRequestCallback
    {
        public int failures;
        public override void Failed() { failures++; }
    }

    [Fact]
    public void ResumingAfterAPauseFetchesTheServerTimeAndEndsThePause()
    {
        // The server from StartToMap is stopped in finally, so a failed assertion does not leave
        // it running.
        GameServerStandIn.GameServer game = World.StartToMap();
        try
        {
            EngineLoop.Pause(true);
            Assert.True(UIManager.Pause);
            // An hour's offset. Only a fresh fetch from the server can bring it back into the ±5
            // second range checked after resuming.
            Util.ServerTimeDiffernceInSeconds = 3600;

            EngineLoop.Pause(false);

            Assert.True(EngineLoop.RunUntil(() => !UIManager.Pause, 100));
            Assert.InRange(Util.ServerTimeDiffernceInSeconds, -5, 5);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            game.Stop();
        }
    }

    [Fact]
    public void AFailedConnectionTellsTheCallerAndDropsTheChosenGift()
    {
        // Nothing listens on this address, so every request fails.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", World.ClosedUrl());
        Callback callback = new Callback();
        // Any selection other than -1. The failed SEND_GIFT_API request must reset it to -1.
        SocialManager.GiftSelectedIndex = 2;

        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.PURCHASE_SALE, callback);
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_GIFT_API);
        // The result is not asserted, so the asserts below report which of the two outcomes did
        // not happen.
        EngineLoop.RunUntil(() => callback.failures > 0 && SocialManager.GiftSelectedIndex == -1, 100);

        Assert.Equal(1, callback.failures);
        Assert.Equal(-1, SocialManager.GiftSelectedIndex);
        // Zero requests shows that both calls went to the closed URL and not to the constructor's
        // server.
        Assert.Equal(0, server.RequestCount);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AnalyticsEventsWaitForTheProfileThenReachTheService()
    {
        CustomAnalytics analytics = World.Analytics();
        EngineLoop.Step();
        analytics.logSourceEvent(CustomAnalytics.Coins_Key, 50, "test");
        // Three more steps give an event time to go out. None may go out before startAnalytics.
        EngineLoop.Run(3);
        Assert.Empty(server.AnalyticsEvents);

        analytics.startAnalytics();
        Assert.True(EngineLoop.RunUntil(() => CustomAnalytics.isStarted, 100));
        analytics.logSourceEvent(CustomAnalytics.Coins_Key, 50, "test");
        EngineLoop.RunUntil(() => server.AnalyticsEvents.Count > 1, 100);

        // A default of -1 means nothing was stored. The started analytics must have stored ID 1.
        Assert.Equal(1, PlayerPrefs.GetInt("gameAliveUserID", -1));
        // Exactly two events arrive. The second is the coins event logged after the start, and the
        // server records its service, name and amount.
        Assert.Equal(2, server.AnalyticsEvents.Count);
        Assert.Equal("FireEvent.php", (string)server.AnalyticsEvents[1]["service"]);
        Assert.Equal("Source_Coins", (string)server.AnalyticsEvents[1]["eventName"]);
        Assert.Equal(50, (double)server.AnalyticsEvents[1]["Coins"]);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
