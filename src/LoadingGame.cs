/*
 * Drives the loading screen: it shows the boy or girl hero to match the saved avatar, sets the
 * loading or connecting text and the profile id, and sizes the progress bar from Percent. Awake
 * resets the static loadingComplete flag and registers the newest instance for static access.
 */
using UnityEngine;
using Assets.SimpleLocalization;
using UnityEngine.UI;

public class LoadingGame : MonoBehaviour {
    private static LoadingGame instance;
    public Image loadingsprite,parentBoundsSprite;
    float widthBound, heightBound;
    public Text profileId;
    public Animator henAnimator;
    public GameObject heroObject,girlObject;
    private Vector3 scaleAdder = new Vector3(0.001f, 0.001f, 0.001f);
    public static bool loadingComplete = false;
    public Text loadingText;
    public float percent;

    private void Awake()
    {
        LoadingGame.loadingComplete = false;
        instance = this;
    }

    public static LoadingGame Instance
    {
        get
        {
            return instance;
        }
    }


    /// <summary>
    /// Setting the value resizes the bar's width to that percent of the parent's width and leaves
    /// its height alone; a parent 400 wide at 25 gives 100.
    /// </summary>
    public float Percent
    {
        get
        {
            return percent;
        }
        set
        {
            percent = value;
            if (loadingsprite != null)
            {
                loadingsprite.rectTransform.sizeDelta = new Vector2(parentBoundsSprite.rectTransform.sizeDelta.x * percent /100f,
                    loadingsprite.rectTransform.sizeDelta.y);
            }
        }
    }

    void Start () {


        if (Game.GameData.AvtarID == AVTAR_ID.BOY)
        {
            heroObject.SetActive(true);
            girlObject.SetActive(false);
        }
        else {
            heroObject.SetActive(false);
            girlObject.SetActive(true);
        }





        loadingText.font = Localise.getFont();
        // The story board scene reads as connecting; every other scene reads as loading.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
        {
            loadingText.text = Util.AppendString(new string[] { SupermallConstants.Connecting, LocalizationManager.getKritidevString("...") });
        }
        else {
            loadingText.text = Util.AppendString(new string[] { SupermallConstants.Loading, LocalizationManager.getKritidevString("...") });
        }

        // The id label is optional; it is filled only when one is assigned.
        if (profileId != null)
        {
            profileId.text = Util.AppendString("Id-", PlayerProfile.getInstance().UserID);
        }
    }


    /// <summary>
    /// Plays the hen sound and triggers the hen animator's "Fly" state.
    /// </summary>
    public void HenClicked() {
        SoundManager.AnimalSoundOnClick(FACTORY_TYPE.HENCOOP);
        henAnimator.SetTrigger("Fly");
    }
}
