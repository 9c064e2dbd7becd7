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
    public void CustomTimerCountsWholeSecondsAndKeepsTheRest()
    {
        World.Fresh();
        World.Make<CustomTimer>();
        int framesPerSecond = Mathf.RoundToInt(1f / Time.fixedUnscaledDeltaTime);

        EngineLoop.Run(framesPerSecond);
        Assert.Equal(0, CustomTimer.Time_Since_Start);
        EngineLoop.Run(1);
        Assert.Equal(1, CustomTimer.Time_Since_Start);
        EngineLoop.Run(framesPerSecond * 2);
        Assert.Equal(3, CustomTimer.Time_Since_Start);
    }
}
