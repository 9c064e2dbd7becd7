using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store HUD customer counter: its Text shows the customers served today against the day's
/// customers (SupermallEngine.NumberOfCustomerServed / CustomerGenerationLogic.maxCustomers), e.g.
/// "3/8"; SetCustomers refreshes the one in the scene.
/// </summary>
public class UpdateCustomers : MonoBehaviour
{
	public Text customersText;
	static UpdateCustomers instance;

	void Awake()
	{
		instance = this;
		if (customersText == null)
		{
			customersText = GetComponent<Text>();
		}
	}

	void Start()
	{
		SetCustomers();
	}


	public static void SetCustomers()
	{
		if (instance != null && instance.customersText != null)
		{
			instance.customersText.text = SupermallEngine.NumberOfCustomerServed + "/" + CustomerGenerationLogic.maxCustomers;
		}
	}
}
