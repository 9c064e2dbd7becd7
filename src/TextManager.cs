using System.Collections;
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short floating notices ("shelf is full", "can't be moved", ...): a text shown over a
/// GameObject that drifts away and is removed after a while. The texts come from the
/// localization data under the TEXTS member's name; "{0}" in a text takes the caller's detail.
/// </summary>
public class TextManager : Singleton<TextManager>
{
	public enum TEXTS
	{
		SHELF_LIMIT_REACHED,
		DONT_HAVE_THIS_ITEM,
		INVENTORY_IS_EMPTY,
		CAN_NOT_MOVE,
		PLUS_1_Basket,
		ADS_NO_AVAILABLE
	}

	public float lifeTime = 1.2f;
	public float speed = 1f;
	public int fontSize = 28;
	public Color color = Color.white;

	public static string getText(TEXTS id, string detail = "")
	{
		return string.Format(LocalizationManager.Localize(id.ToString()), detail ?? string.Empty);
	}

	/// <summary>
	/// Shows the text at the target. A text over a world object (inWorld) stands at its position
	/// on its own; over a UI element it is made a child of it. direction 1 rises, -1 sinks.
	/// </summary>
	public GameObject addText(GameObject target, TEXTS id, string detail = "", bool inWorld = true, int direction = 1)
	{
		if (target == null)
			return null;
		GameObject go = new GameObject("FloatingText_" + id);
		if (inWorld)
		{
			go.transform.position = target.transform.position;
		}
		else
		{
			go.transform.SetParent(target.transform, false);
		}
		Text text = go.AddComponent<Text>();
		text.text = getText(id, detail);
		text.font = Localise.getFont();
		text.fontSize = fontSize;
		text.color = color;
		StartCoroutine(Float(go, direction));
		return go;
	}

	private IEnumerator Float(GameObject go, int direction)
	{
		float time = 0;
		while (time < lifeTime && go != null)
		{
			go.transform.position += Vector3.up * (direction * speed * Time.deltaTime);
			time += Time.deltaTime;
			yield return null;
		}
		if (go != null)
			Destroy(go);
	}
}
