/*
 * Tests the game's launch from StoryBoard. With a server, the start reaches the map with the
 * player loaded. Without a server or under maintenance, it stays on StoryBoard with the connection
 * error shown. A start quit before the map loaded must not block the next start. Repeated trips
 * between the map and the store must keep the tutorial index and give each store visit its own
 * engine. Each test starts and stops its own server, in finally where assertions follow.
 */
using System;
using Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start goes from StoryBoard through the welcome call to the map, or shows the connection error; a later start finds what the last one left.</summary>
public class StartTests
{
    [Theory]
    [InlineData("en-US")]
    [InlineData("fr-FR")]
    public void StartReachesTheMapWithThePlayerLoadedFromTheServer(string culture)
    {
        // The thread's culture is saved and restored in finally. The test runs under en-US and
        // fr-FR, whose number formats differ, so the start must not depend on the current culture.
        System.Globalization.CultureInfo before = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(culture);
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            // The map is expected at scene index 1.
            Assert.Equal(1, Application.loadedLevel);
            // The player ID must be the one the server assigned, "1000".
            Assert.Equal("1000", PlayerProfile.getInstance().UserID);
            Assert.InRange(Util.ServerTimeDiffernceInSeconds, -5, 5);
            Assert.NotNull(HttpRequest.sessionID);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
            System.Globalization.CultureInfo.CurrentCulture = before;
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StartWithoutServerOrUnderMaintenanceShowsTheConnectionErrorAndStaysOnStoryBoard(bool maintenance)
    {
        World.Fresh();
        // In the maintenance case a server runs with serverMaintainance set. Otherwise there is no
        // server and the URL points at a closed address.
        GameServerStandIn.GameServer server = maintenance ? World.Server(c => c["serverMaintainance"] = true) : null;
        if (!maintenance) Environment.SetEnvironmentVariable(MiveRiaConstants.SERVER_URL_SETTING, World.ClosedUrl());
        World.Launch();

        EngineLoop.Run(60);

        // Stopped before the assertions, so a failing assert does not leave it running.
        server?.Stop();
        Assert.Equal(SupermallConstants.StoryBoard_SCENE_NAME, SceneManager.GetActiveScene().name);
        Assert.True(StoryHandler.Instance.connectionErrorPopUp.activeSelf);
        Assert.False(LoadingGame.loadingComplete);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void QuittingBeforeTheMapHasLoadedLeavesANextStartThatReachesTheMap()
    {
        World.Fresh();
        Environment.SetEnvironmentVariable(MiveRiaConstants.SERVER_URL_SETTING, World.ClosedUrl());
        World.Launch();
        EngineLoop.Run(60);
        // Ends the first run before the map loaded. The second launch, with a working server, must
        // still reach the map.
        EngineLoop.Quit();

        GameServerStandIn.GameServer server = World.Server();
        try
        {
            World.Launch();
            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void EachVisitToTheStoreHasTheStoresOwnObjectsAndTheTutorialKeepsItsProgress()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            EngineLoop.Run(200); // the opening glide ends: the next map load is a later one
            // A tutorial index that must survive both round trips between the map and the store.
            Singleton<FtueManager>.Instance.FTUE_INDEX = 5;
            for (int visit = 0; visit < 2; visit++)
            {
                World.Press("playButton");
                Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SupermallConstants.GAMEPLAY_SCENE_NAME, 600));
                EngineLoop.Run(5);
                // The singleton must be the engine of the scene now loaded, not one left from the
                // previous visit.
                Assert.Same(UnityEngine.Object.FindObjectOfType<SupermallEngine>(), Singleton<SupermallEngine>.Instance);
                Assert.NotNull(Singleton<SupermallEngine>.Instance);
                Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
                Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
                EngineLoop.Run(100);
                Assert.Equal(5, Singleton<FtueManager>.Instance.FTUE_INDEX);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
        finally
        {
            server.Stop();
        }
    }
}
