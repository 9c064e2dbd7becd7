using UnityEngine;
using UnityEngine.UI;

/// <summary>HUD coin counter: its Text shows XP.Coins; SetCoins refreshes the one in the scene.</summary>
public class UpdateCoins : MonoBehaviour
{
	public Text coinsText;
	static UpdateCoins instance;

	void Awake()
	{
		instance = this;
		if (coinsText == null)
		{
			coinsText = GetComponent<Text>();
		}
	}

	void Start()
	{
		SetCoins();
	}


	public static void SetCoins()
	{
		if (instance != null && instance.coinsText != null)
		{
			instance.coinsText.text = ((long)XP.Coins).ToString();
		}
	}
}
