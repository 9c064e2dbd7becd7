using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD barn counter: its Text shows the organic units in the barn against the barn capacity of the
/// current level, e.g. "12/55"; SetBarnCount refreshes the one in the scene.
/// </summary>
public class UpdateBarn : MonoBehaviour
{
	public Text barnText;
	static UpdateBarn instance;

	void Awake()
	{
		instance = this;
		if (barnText == null)
		{
			barnText = GetComponent<Text>();
		}
	}

	void Start()
	{
		SetBarnCount();
	}


	public static void SetBarnCount()
	{
		if (instance != null && instance.barnText != null)
		{
			instance.barnText.text = Inventory.Instance.totalItemsOrganic() + "/" + XP.Instance.GetXPDetails(XP.CurrentXP).BARN_CAPACITY;
		}
	}
}
