/*
 * Handles a lost connection during play. setData enables the error canvas. If the device already
 * reports a network, it hides the popup and retries at once through OkClicked; otherwise the popup
 * is shown, and the avatar figure and localised texts are filled in on every call. OkClicked
 * retries by queueing a current-time request with the HTTP handler and hiding the popup, or keeps
 * the popup shown while offline. disable hides both canvas and popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using DG.Tweening;

public class InGameConnectionErrorPopup : MonoBehaviour {

	static InGameConnectionErrorPopup instance;

	public Canvas connectionerrorCanvas;
	public Text pleaseWaitText;
	public GameObject popup;
	public GameObject HeroObject;
	public GameObject GirlObject;
	public Animator henAnimator;
	public Text title, messege,okText,exitText;

	void Awake () 
	{
		instance = this;
	}

	public static InGameConnectionErrorPopup Instance{
		get{ return instance; }
	}
	public void setData()
	{
		// The canvas stays enabled even after an immediate retry; only disable turns it off.
		connectionerrorCanvas.enabled = true;
	if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			popup.SetActive (false);
			// The retry path also plays the click sound, though no button was tapped.
			OkClicked ();
		}
		else
		{
			popup.SetActive (true);
		}


		// Figure and texts are set after the retry check, so they are filled in whether or not the
		// popup is shown.
		if(GameData.AvtarID == AVTAR_ID.BOY)
		{
			HeroObject.SetActive(true);
			GirlObject.SetActive (false);
		}
		else
		{
			HeroObject.SetActive (false);
			GirlObject.SetActive (true);
		}


			title.text 		= 	SupermallConstants.Connection_Error;
			messege.text 	= 	SupermallConstants.Connection_Error_msg_1 + "\n" + SupermallConstants.Connection_Error_msg_2;
			pleaseWaitText.text		=	SupermallConstants.PLEASE_WAIT;
			pleaseWaitText.font		= 	Assets.SimpleLocalization.Localise.getFont();
			title.font				= 	Assets.SimpleLocalization.Localise.getFont();
			messege.font			=	Assets.SimpleLocalization.Localise.getFont();

			okText.text				= 	SupermallConstants.Ok;
			exitText.text			= 	SupermallConstants.Exit_Localised;
			okText.font				=	Assets.SimpleLocalization.Localise.getFont();
			exitText.font			=	Assets.SimpleLocalization.Localise.getFont();
	}

	public void disable()
	{
		connectionerrorCanvas.enabled = false;
		popup.SetActive (false);
	}

	public void OkClicked()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SoundManager.Play (SOUND.BTN_CLICK);
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_FENVOTRO_CURRENT_TIME, null, null, null);
			popup.SetActive (false);
		}
		else
		{
			// Still offline, so the popup stays up for another try.
			popup.SetActive (true);
		}
	}
	
	public void Exit()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		popup.SetActive (false);
		Application.Quit ();
	}

	public void HenClicked()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		// Tapping the hen plays its animal sound and fires the "Fly" animation trigger.
		SoundManager.AnimalSoundOnClick(FACTORY_TYPE.HENCOOP);
		henAnimator.SetTrigger("Fly");
	}
}
