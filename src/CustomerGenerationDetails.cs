/// <summary>
/// Customer data of the store day: the customer types' attributes and the store's popularity of
/// the day (100 when a day starts; the finish screen and objectives read it).
/// </summary>
public class CustomerGenerationDetails
{
    private static CustomerGenerationDetails instance;
    public static int CurrentPopularityForLevel = 100;
    public CustomerDetails customerDetails = new CustomerDetails();

    public static CustomerGenerationDetails Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CustomerGenerationDetails();
            }
            return instance;
        }
    }
}
