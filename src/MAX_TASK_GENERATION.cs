/// <summary>Least and most orders of a customer in one store day mode.</summary>
[System.Serializable]
public class MAX_TASK_GENERATION
{
    public int MIN_TASKS;
    public int MAX_TASKS;
}
