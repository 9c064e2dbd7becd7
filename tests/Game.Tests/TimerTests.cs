using UnityEngine;
using Xunit;

/// <summary>Jobs 13 and 24: the spin wheel turns with game time; the game timer counts whole seconds of frames.</summary>
public class TimerTests
{
    [Fact]
    public void RewardRotaterTurnsTheWheelOneFullTurnPerSecondClockwise()
    {
        World.Fresh();
        RewardRotater rotater = World.Make<RewardRotater>();
        rotater.rotate = new GameObject("wheel").AddComponent<RectTransform>();

        EngineLoop.Run(15);

        Assert.Equal(180f, rotater.rotate.eulerAngles.z, 1);
        EngineLoop.Run(7);
        Assert.True(rotater.rotate.eulerAngles.z < 180f && rotater.rotate.eulerAngles.z > 90f);
    }

    [Fact]
    public void TheGameTimerCountsWholeSecondsOfPlay()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            float start = CustomTimer.Time_Since_Start;

            EngineLoop.Run(Mathf.RoundToInt(10 / Time.unscaledDeltaTime));

            Assert.InRange(CustomTimer.Time_Since_Start - start, 9, 10);
        }
        finally
        {
            server.Stop();
        }
    }
}
