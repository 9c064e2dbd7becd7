using UnityEngine;
using UnityEngine.UI;

/// <summary>HUD gem counter: its Text shows XP.Gems; SetGems refreshes the one in the scene.</summary>
public class UpdateGems : MonoBehaviour
{
	public Text gemsText;
	static UpdateGems instance;

	void Awake()
	{
		instance = this;
		if (gemsText == null)
		{
			gemsText = GetComponent<Text>();
		}
	}

	void Start()
	{
		SetGems();
	}


	public static void SetGems()
	{
		if (instance != null && instance.gemsText != null)
		{
			instance.gemsText.text = XP.Gems.ToString();
		}
	}
}
