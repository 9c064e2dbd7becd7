/*
 * Boots a fresh game to the map, runs ten seconds' worth of frames and checks how far the custom
 * timer moved.
 */
using UnityEngine;
using Xunit;

/// <summary>The game timer counts whole seconds of frames.</summary>
public class TimerTests
{
    [Fact]
    public void TheGameTimerCountsWholeSecondsOfPlay()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            float start = CustomTimer.Time_Since_Start;

            // The frame count is ten divided by the unscaled frame time, rounded; for example,
            // 0.02-second frames give 500 frames.
            EngineLoop.Run(Mathf.RoundToInt(10 / Time.unscaledDeltaTime));

            Assert.InRange(CustomTimer.Time_Since_Start - start, 9, 10);
        }
        finally
        {
            server.Stop();
        }
    }
}
