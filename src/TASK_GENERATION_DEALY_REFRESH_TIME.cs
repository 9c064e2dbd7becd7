/// <summary>Shortest and longest time, in seconds, before a waiting order is refreshed.</summary>
[System.Serializable]
public class TASK_GENERATION_DEALY_REFRESH_TIME
{
    public float MIN_DELAY;
    public float MAX_DELAY;
}
