/// <summary>Shortest and longest wait, in seconds, between two orders.</summary>
[System.Serializable]
public class DELAY_TASK_GENERATION
{
    public float MIN_DELAY;
    public float MAX_DELAY;
}
