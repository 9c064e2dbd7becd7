/// <summary>
/// Store settings of one day mode (easy, medium, hard): order counts and delays, and how many
/// customers of each category (CATEGORY_1 to CATEGORY_4) come that day.
/// </summary>
[System.Serializable]
public class MODE_SETTINGS
{
    public GAME_MODE mode;
    public MAX_TASK_GENERATION maxTasks;
    public DELAY_TASK_GENERATION dealyBwnTasks;
    public TASK_GENERATION_DEALY_REFRESH_TIME delayRefreshTasks;
    /// <summary>Customers of CATEGORY_1, CATEGORY_2, CATEGORY_3 and CATEGORY_4, in that order.</summary>
    public int[] categorySettings = new int[0];
}
