using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 1: the start goes from StoryBoard through the welcome call to the map, or shows the connection error.</summary>
public class StartTests
{
    static void StartFrom(string serverUrl)
    {
        World.Fresh();
        Environment.SetEnvironmentVariable(MiveRiaConstants.SERVER_URL_SETTING, serverUrl);
        Scenes.RegisterAll();
        SceneManager.LoadScene(SupermallConstants.StoryBoard_SCENE_NAME);
    }

    [Fact]
    public void StartReachesTheMapWithThePlayerLoadedFromTheServer()
    {
        GameServerStandIn.GameServer server = World.Server();
        try
        {
            StartFrom(server.BaseUrl);
            bool onMap = EngineLoop.RunUntil(() => LoadingGame.loadingComplete && SceneManager.GetActiveScene().name == SupermallConstants.MAP_SCENE_NAME, 300);

            Assert.True(onMap);
            Assert.Equal(1, Application.loadedLevel);
            Assert.False(string.IsNullOrEmpty(PlayerProfile.getInstance().UserID));
            Assert.True(server.RequestCount > 0);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void StartWithoutServerShowsTheConnectionErrorAndStaysOnStoryBoard()
    {
        StartFrom(World.ClosedUrl());

        EngineLoop.Run(60);

        Assert.Equal(SupermallConstants.StoryBoard_SCENE_NAME, SceneManager.GetActiveScene().name);
        Assert.True(StoryHandler.Instance.connectionErrorPopUp.activeSelf);
        Assert.False(LoadingGame.loadingComplete);
    }
}
