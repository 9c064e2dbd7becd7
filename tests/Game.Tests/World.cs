using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the engine stand-in for each test: its own data folder, no objects, and the game's
/// saved data forgotten; or a new run of the program started as host/Program.cs starts it.
/// </summary>
public static class World
{
    public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    static World()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
    }

    public static void Fresh()
    {
        GoogleMobileAds.Api.MobileAds.TestFill = false;
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        foreach (string f in Directory.GetFiles(Application.persistentDataPath))
        {
            File.Delete(f);
        }
        Forget();
    }

    /// <summary>A new run of the program as host/Program.cs starts it, on the same data folder: nothing left from the last run but its files, the scenes registered, StoryBoard loaded.</summary>
    public static void Launch()
    {
        EngineLoop.Reset();
        Forget();
        Scenes.RegisterAll();
        SceneManager.LoadScene(SupermallConstants.StoryBoard_SCENE_NAME);
    }

    public static bool OnMap() => LoadingGame.loadingComplete && SceneManager.GetActiveScene().name == SupermallConstants.MAP_SCENE_NAME;

    /// <summary>A fresh game started as host/Program.cs starts it (the game-server stand-in, the scenes, StoryBoard), run until the map has loaded and its first requests are answered.</summary>
    public static GameServerStandIn.GameServer StartToMap()
    {
        Fresh();
        GameServerStandIn.GameServer server = Server();
        Launch();
        Assert.True(EngineLoop.RunUntil(OnMap, 600));
        EngineLoop.Run(10);
        return server;
    }

    /// <summary>Forgets the game's data held in memory, as a new run of the game starts.</summary>
    public static void Forget()
    {
        XP.Name = "Name";
        XP.CurrentXP = 1;
        XP.CurrentSubXP = 0;
        XP.Coins = 200;
        XP.Gems = 10;
        XP.CurrentDAY = 1;
        XP.BarnUpgradeIndex = 0;
        Inventory.SetInstanceToNull();
        MapInfo.setInstanceToNull();
        Game.GameData.setInstance(null);
        PlayerProfile.setNull();
        PlayerProfile.Friends.Clear();
        PlayerProfile.UnApporvedFriends.Clear();
        PlayerProfile.GiftFromFriendsList.Clear();
        PlayerProfile.SelectedFriend = null;
        SellerManagement.setNull();
        ProductsCountMaintainer.setNull();
        DemandGenerationDetails.setNull();
        TreeSetDataController.setNull();
        LoadingGame.loadingComplete = false;
        FtueManager.isLoadingForTheFirstTime = true;
        DayRewardsUiHandler.alreadyShownDailyRewards = false;
        GoogleMobileAds.Api.RewardBasedVideoAd.TestReset();
        typeof(TheNextFlow.UnityPlugins.MobileNativePopups).GetProperty("OpenDialog").SetValue(null, null);
        ((IList)typeof(UIManager).GetField("openPages", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        ShowInputUI.cropsCount = 0;
        LoadAllAssets.Instance = null;
        GameEngine.activeScenename = SupermallConstants.StoryBoard_SCENE_NAME;
        ((IList)typeof(DayRewardsUiHandler).GetField("rewards", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        SupermallEngine.State = SupermallEngine.STATE.ASSIGN_SHELF;
        typeof(ToDoHandler).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(MapEngine).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(ObjectiveHandler).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        foreach (Type t in typeof(Analytics.Singleton<>).Assembly.GetTypes())
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Analytics.Singleton<>))
                {
                    b.GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The player presses the button of that name on the screen (among the buttons under the given object, if one is
    /// given), as the engine does: a button that is not interactable ignores it. A frame passes.
    /// </summary>
    public static void Press(string name, Component under = null)
    {
        UnityEngine.UI.Button button = Array.Find(under == null ? UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>() : under.GetComponentsInChildren<UnityEngine.UI.Button>(), b => b.name == name);
        Assert.True(button != null, "no button " + name + " on the screen");
        if (button.interactable) button.onClick.Invoke();
        EngineLoop.Step();
    }

    public static T Make<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    /// <summary>The analytics object with its request prefab, which it pools as soon as it is enabled.</summary>
    public static CustomAnalytics Analytics()
    {
        AnalyticsRequest prefab = EngineLoop.Prefab(() => new GameObject("Request", typeof(AnalyticsRequest))).GetComponent<AnalyticsRequest>();
        CustomAnalytics analytics = null;
        EngineLoop.Build(() => (analytics = Make<CustomAnalytics>()).httpreQuest = prefab);
        return analytics;
    }

    /// <summary>The game-server stand-in, started, with the game pointed at it; config, if given, changes its configuration first.</summary>
    public static GameServerStandIn.GameServer Server(Action<JsonNode> config = null)
    {
        string path = null;
        if (config != null)
        {
            JsonNode file = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Server", "config.json")));
            config(file["Config"]);
            File.WriteAllText(path = Path.Combine(Path.GetTempPath(), "game-config-" + Guid.NewGuid().ToString("N") + ".json"), file.ToJsonString());
        }
        GameServerStandIn.GameServer server = new GameServerStandIn.GameServer(path);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
        return server;
    }

    /// <summary>A loopback address where nothing listens.</summary>
    public static string ClosedUrl()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port;
    }

    /// <summary>A request made straight to the server, as another player's device would.</summary>
    public static JsonNode Post(GameServerStandIn.GameServer server, string state, string body)
    {
        using (System.Net.Http.HttpClient c = new System.Net.Http.HttpClient())
        {
            var r = c.PostAsync(server.BaseUrl + "/" + state, new System.Net.Http.StringContent(body, System.Text.Encoding.UTF8, "application/json")).Result;
            return JsonNode.Parse(r.Content.ReadAsStringAsync().Result);
        }
    }
}
