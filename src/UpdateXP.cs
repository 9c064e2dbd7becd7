using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD level counter: its Text shows the level (XP.CurrentXP) and its bar the share of the points
/// the level needs (XP.CurrentSubXP); SetXp refreshes the one in the scene.
/// </summary>
public class UpdateXP : MonoBehaviour
{
	public Text levelText;
	public Image progressBar;
	static UpdateXP instance;

	void Awake()
	{
		instance = this;
		if (levelText == null)
		{
			levelText = GetComponent<Text>();
		}
	}

	void Start()
	{
		SetXp();
	}


	public static void SetXp()
	{
		if (instance == null)
		{
			return;
		}
		if (instance.levelText != null)
		{
			instance.levelText.text = XP.CurrentXP.ToString();
		}
		if (instance.progressBar != null)
		{
			instance.progressBar.fillAmount = Mathf.Clamp01(XP.CurrentSubXP / XP.Instance.SubXpForLevel(XP.CurrentXP));
		}
	}
}
