using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD coin counter: its Text shows XP.Coins; SetCoins refreshes the one in the scene. Earned coins show when
/// their effect lands, spent coins at once.
/// </summary>
public class UpdateCoins : MonoBehaviour
{
	public Text coinsText;
	static UpdateCoins instance;
	float shown;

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

	void Update()
	{
		if (XP.Coins < shown)
		{
			SetCoins();
		}
	}


	public static void SetCoins()
	{
		if (instance != null && instance.coinsText != null)
		{
			instance.shown = XP.Coins;
			instance.coinsText.text = ((long)XP.Coins).ToString();
		}
	}
}
