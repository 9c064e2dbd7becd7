using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the engine stand-in for each test: its own data folder, no objects, and the game's
/// singletons and saved data forgotten (a destroyed singleton otherwise stays null for the rest of the process).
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
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        foreach (string f in Directory.GetFiles(Application.persistentDataPath))
        {
            File.Delete(f);
        }
        Forget();
        foreach (Type t in typeof(Analytics.Singleton<>).Assembly.GetTypes())
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Analytics.Singleton<>))
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    {
                        f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>Forgets the game's data held in memory, as a new run of the game starts.</summary>
    public static void Forget()
    {
        Inventory.SetInstanceToNull();
        MapInfo.setInstanceToNull();
        Game.GameData.setInstance(null);
        PlayerProfile.setNull();
        SellerManagement.setNull();
        ProductsCountMaintainer.setNull();
        DemandGenerationDetails.setNull();
        TreeSetDataController.setNull();
    }

    public static T Make<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }
}
