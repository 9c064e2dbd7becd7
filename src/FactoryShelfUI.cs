/*
 * A tappable collection shelf. Id holds the product waiting on it and is set by
 * FactoryProductionViewScreen; a tap on a filled shelf blanks its icon and hands the product to
 * the screen's CollectItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryShelfUI : MonoBehaviour
{
	public Image icon;
	private PRODUCT_IDS id = PRODUCT_IDS.NONE;

	public PRODUCT_IDS Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	/// <summary>
	/// Call Collect function on Click
	/// </summary>
	public void OnClick()
	{
		if (id != PRODUCT_IDS.NONE)
        {
            SoundManager.Play(SOUND.BTN_CLICK);
			// The Transparent sprite makes SetProductOnTop treat this shelf as free again.
			icon.sprite = FactoryProductionViewScreen.Instance.Transparent;
			FactoryProductionViewScreen.Instance.CollectItem(id);
			// Reset after collecting, so a second tap does nothing.
			id = PRODUCT_IDS.NONE;
		}
	}
}
