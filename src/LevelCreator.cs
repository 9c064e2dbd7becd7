/// <summary>Upgrade table of factories.</summary>
public static class LevelCreator
{
    /// <summary>
    /// [factory kind, upgrade step, {coins, milliseconds}]: the cost and time of each upgrade step.
    /// </summary>
    public static readonly long[,,] FACTORY_PRODUCTION_TIME_PER_UPGRADE = new long[,,]
    {
        { { 0, 60000 }, { 100, 120000 }, { 250, 300000 }, { 500, 600000 } }
    };
}
