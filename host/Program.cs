using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. Starts the game-server stand-in, registers the scenes, loads
/// StoryBoard and runs the frame loop, printing the game's log lines and each scene that opens.
/// Arguments: [frames (default 600)] [scene to go on to once the map has loaded, e.g. GamePlay].
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // A missing or non-numeric first argument falls back to 600 frames, e.g. "abc" gives 600.
        int frames = args.Length > 0 && int.TryParse(args[0], out int n) ? n : 600;
        string next = args.Length > 1 ? args[1] : null;
        var server = new GameServerStandIn.GameServer();
        server.Start();
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(MiveRiaConstants.SERVER_URL_SETTING)))
        {
            Environment.SetEnvironmentVariable(MiveRiaConstants.SERVER_URL_SETTING, server.BaseUrl);
        }
        Console.WriteLine("game server stand-in at " + server.BaseUrl + ", game uses " + MiveRiaConstants.SERVER_URL);
        Scenes.RegisterAll();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[frame " + Time.frameCount + "] scene " + scene.name + " (" + scene.buildIndex + ") active");
        SceneManager.LoadScene(SupermallConstants.StoryBoard_SCENE_NAME);
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step();
            if (next != null && LoadingGame.loadingComplete && SceneManager.GetActiveScene().name == SupermallConstants.MAP_SCENE_NAME)
            {
                Console.WriteLine("[frame " + Time.frameCount + "] going on to " + next);
                Analytics.Singleton<SceneLoader>.Instance.LoadScene(next);
                // Clearing next makes the switch happen at most once.
                next = null;
            }
        }
        EngineLoop.Quit();
        Console.WriteLine("after " + frames + " frames: scene " + SceneManager.GetActiveScene().name + ", player " + PlayerProfile.getInstance().UserID
            + ", loading complete " + LoadingGame.loadingComplete + ", level " + XP.CurrentXP + ", coins " + XP.Coins + ", map items " + MapInfo.Instance.ItemsOnMap.Count + ", server requests " + server.RequestCount);
        if (StoryHandler.Instance != null) Console.WriteLine("StoryBoard: connection error pop-up " + (StoryHandler.Instance.connectionErrorPopUp.activeSelf ? "shown: " + StoryHandler.Instance.connectionErrorMessege.text.Replace("\n", " ") : "hidden")
            + ", loading text \"" + LoadingGame.Instance.loadingText.text + "\"");
        foreach (Exception e in EngineLoop.Exceptions) Console.WriteLine("script exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        server.Stop();
        // Exit code 1 means at least one script exception was recorded.
        return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
    }
}
