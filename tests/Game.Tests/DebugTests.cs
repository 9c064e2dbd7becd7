/*
 * Covers behaviour that depends on debug mode. MakeCounter builds an FPS component with a Text in
 * a fresh scene, and the tests toggle GameData.isDebugOn around it, resetting it in finally blocks
 * so later tests start outside debug mode. The last test swaps the console writers to see which
 * log calls reach them.
 */
using System;
using System.IO;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The FPS counter and the map's slot page show only in debug mode; the game's Debug keeps logs quiet but lets errors through.</summary>
public class DebugTests
{
    static FPS MakeCounter()
    {
        World.Fresh();
        FPS fps = null;
        EngineLoop.Build(() =>
        {
            fps = World.Make<FPS>();
            fps.m_fps = fps.gameObject.AddComponent<Text>();
        });
        return fps;
    }

    [Fact]
    public void FpsShowsTheFrameRateInDebugMode()
    {
        GameData.isDebugOn = true;
        try
        {
            FPS fps = MakeCounter();
            // The counter reports once a quarter-second has passed; if deltaTime were 0.02 the
            // window would be floor(0.25 / 0.02) = 12 frames. The text is then still empty after
            // 12 frames and set after the 13th.
            int window = Mathf.FloorToInt(0.25f / Time.deltaTime);

            EngineLoop.Run(window);
            Assert.True(string.IsNullOrEmpty(fps.m_fps.text));
            EngineLoop.Run(1);

            Assert.True(fps.gameObject.activeSelf);
            Assert.EndsWith(" Fps", fps.m_fps.text);
            // The number before " Fps" must match 1 / deltaTime to one decimal place.
            Assert.Equal(1f / Time.deltaTime, float.Parse(fps.m_fps.text.Split(' ')[0]), 1);
        }
        finally
        {
            GameData.isDebugOn = false;
        }
    }

    [Fact]
    public void FpsHidesItselfOutsideDebugMode()
    {
        GameData.isDebugOn = false;
        FPS fps = MakeCounter();

        EngineLoop.Run(30);

        Assert.False(fps.gameObject.activeSelf);
        Assert.True(string.IsNullOrEmpty(fps.m_fps.text));
    }

    [Fact]
    public void InDebugModeTheMapsSlotPageLoadsTheStoreSavedUnderTheTypedId()
    {
        GameData.isDebugOn = true;
        GameServerStandIn.GameServer server = TownMap.Start(4, 300);
        try
        {
            TownMap.Place(FACTORY_TYPE.DECORATIVE, Decorative_type.FENCE);
            EngineLoop.Run(20);
            // The slot load below must bring coins back from 5 to 290, which is the 300 at start
            // less the fence's 10.
            XP.Coins = 5;
            SaveShopScreen slots = UnityEngine.Object.FindObjectOfType<SaveShopScreen>();
            // Typing the player's own user ID makes Load fetch the store saved under that ID. The
            // game then returns to the map with the saved coins and the single fence.
            slots.inputField.text = PlayerProfile.getInstance().UserID;
            World.Press("Load", slots);
            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
            Assert.Equal(290f, XP.Coins);
            Assert.Single(MapInfo.Instance.ItemsOnMap);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            GameData.isDebugOn = false;
            TownMap.Stop(server);
        }
    }

    [Fact]
    public void LogsStayQuietWhileErrorsReachTheEngineLog()
    {
        // The original writers are kept so the finally block can restore them even if a log call
        // throws.
        TextWriter oldOut = Console.Out, oldError = Console.Error;
        StringWriter output = new StringWriter(), errors = new StringWriter();
        Console.SetOut(output);
        Console.SetError(errors);
        try
        {
            Debug.Log("quiet note");
            Debug.LogWarning("quiet warning");
            Debug.LogError("loud failure");
        }
        finally
        {
            Console.SetOut(oldOut);
            Console.SetError(oldError);
        }

        // This is not a debug build, so neither quiet message may appear in either stream, while
        // the error text must reach the error stream.
        Assert.False(Debug.isDebugBuild);
        Assert.DoesNotContain("quiet", output.ToString() + errors.ToString());
        Assert.Contains("loud failure", errors.ToString());
    }
}
