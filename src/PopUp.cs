using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

/// <summary>
/// The general message page (UI_PAGES_ID.POP_UP): a title, a message and either one OK button
/// (INFORMATION) or confirm and cancel buttons (CONFIRMATION). Confirm does what the pop-up's kind
/// asks for; both buttons close the page.
/// </summary>
public class PopUp : MonoBehaviour
{
	public enum PopUpType
	{
		ITEMS_SHORTAGE,
		/// <summary>The account is already linked to another player: confirm removes that profile (MiveRiaConstants.deleteUserID) on the server, after which the profile update is sent again.</summary>
		FB_LOGIN_RESTORE
	}

	public enum Type
	{
		INFORMATION,
		CONFIRMATION
	}

	public Text title;
	public Text message;
	public Button confirmButton;
	public Button cancelButton;

	PopUpType popUpType;

	void Awake()
	{
		if (confirmButton != null)
		{
			confirmButton.onClick.AddListener(Confirm);
		}
		if (cancelButton != null)
		{
			cancelButton.onClick.AddListener(Close);
		}
	}

	public void SetData<T>(T caller, string titleText, string messageText, PopUpType popUpType, Type type)
	{
		this.popUpType = popUpType;
		if (title != null)
		{
			title.text = titleText;
			title.font = Localise.getFont();
		}
		if (message != null)
		{
			message.text = messageText;
			message.font = Localise.getFont();
		}
		if (cancelButton != null)
		{
			cancelButton.gameObject.SetActive(type == Type.CONFIRMATION);
		}
	}

	public void Confirm()
	{
		if (popUpType == PopUpType.FB_LOGIN_RESTORE)
		{
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DELETE_PROFILE);
		}
		Close();
	}

	public void Close()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		UIManager.HidePage(UI_PAGES_ID.POP_UP);
	}
}
