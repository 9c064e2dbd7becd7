/*
 * A popup asking the player to update. Each time it is enabled, it shows the hero or girl figure
 * matching the player's avatar and fills the title, message and button labels with localised text
 * and font. OK opens the store page, and Exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class ForceUpdatePopUp : MonoBehaviour {

	public GameObject popup;
	public GameObject HeroObject;
	public GameObject GirlObject;
	public Animator henAnimator;
	public Text title, messege,okText,exitText;

	private void OnEnable()
	{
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


		title.text 		= 	SupermallConstants.Update;
		messege.text 	= 	SupermallConstants.Update_messege;
		title.font				= 	Assets.SimpleLocalization.Localise.getFont();
		messege.font			=	Assets.SimpleLocalization.Localise.getFont();

		okText.text				= 	SupermallConstants.Ok;
		exitText.text			= 	SupermallConstants.Exit_Localised;
		okText.font				=	Assets.SimpleLocalization.Localise.getFont();
		exitText.font			=	Assets.SimpleLocalization.Localise.getFont();
	}

	public void OkClicked()
	{
		// With no network the tap does nothing, and the popup stays as it is.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SoundManager.Play (SOUND.BTN_CLICK);
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvotro.supermarket");
		}

	}
	
	public void Exit()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		 Application.Quit ();
	}
}
