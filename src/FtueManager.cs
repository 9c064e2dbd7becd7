using UnityEngine;
using SimpleJSON;
using Analytics;

/// <summary>
/// The tutorial ("first time user experience"): the list of help steps, the index of the current
/// one, the hand that points at the step's object, and the one-time help flags of the map and the
/// store. Its progress is saved with the game (GameData, key "ftue": getJosn/setJosn).
/// </summary>
public class FtueManager : MonoBehaviour
{
    /// <summary>XP level at which the roadside shop (and its David help) and the advertisements button open.</summary>
    public const int ROADS_SIDE_SHOP_UNLOCK = 5;
    /// <summary>From this step on the player's name board is shown.</summary>
    public const int NAME_UI_STEP = 32;

    /// <summary>True while the map is loading after a start or a new game; the opening camera glide clears it.</summary>
    public static bool isLoadingForTheFirstTime = true;
    /// <summary>Set before callHelpActionDone when the caller shows (or hides) the next help itself.</summary>
    public static bool dontShowHHelpAfterAction;

    /// <summary>
    /// The steps in order. CameraController and MapEngine rely on: step 9 opens the build menu,
    /// step 10 places the first cowshed, step 11 ends with a glide after which the help hides.
    /// </summary>
    public Help[] helps = new Help[]
    {
        new Help(ACTION_TO_DO.NONE, SupermallConstants.TAG_Farm),
        new Help(ACTION_TO_DO.CLICK_ON_OBJECT, SupermallConstants.TAG_Farm),
        new Help(ACTION_TO_DO.COLLECT_FROM_SHOP, null),
        new Help(ACTION_TO_DO.CLICK_ON_OBJECT, SupermallConstants.TAG_Farm),
        new Help(ACTION_TO_DO.COLLECT_FROM_SHOP, null),
        new Help(ACTION_TO_DO.CLICK_ON_OBJECT, SupermallConstants.TAG_Tiles),
        new Help(ACTION_TO_DO.CLICK_ON_OBJECT, SupermallConstants.TAG_Farm),
        new Help(ACTION_TO_DO.COLLECT_FROM_SHOP, null),
        new Help(ACTION_TO_DO.NONE, SupermallConstants.TAG_Market),
        new Help(ACTION_TO_DO.NONE, null),
        new Help(ACTION_TO_DO.CREATE_FACTORY, null, FACTORY_TYPE.COWSHED),
        new Help(ACTION_TO_DO.CLICK_ON_OBJECT, SupermallConstants.TAG_cowShedHelper),
        new Help(ACTION_TO_DO.COLLECT_FROM_SHOP, null),
    };

    public int FTUE_INDEX;
    /// <summary>Points at the current step's object; the scene may give its own.</summary>
    public GameObject Hand;
    /// <summary>The player's name board on the map, shown from NAME_UI_STEP on.</summary>
    public GameObject nameUI;

    public bool AchivementHelpShown;
    public bool CreateItemHelpShown;
    public bool BuyDealInGameShown;
    public bool HasShiftedBuilding;
    public bool HelpShownForSpeedShoe;
    public bool IsDavidHelpShown;
    public bool Is_firstCustomerHelpShown;
    public bool Is_Show_BillingHelp;
    public bool Is_Show_StockAll;
    public bool Is_Show_StockAppleHelp;
    public bool Is_Show_StockCartFromInventory;
    public long ShoeBosterStartTime;
    public int SupermMallIndex;
    public int TrolyUpgradeIndex;

    private bool helpShowing;
    private bool handWasActive;
    private bool glassSupermall;
    private static readonly Help noHelp = new Help(ACTION_TO_DO.NONE, null);

    void Awake()
    {
        if (Hand == null)
        {
            Hand = new GameObject("FtueHand");
            Hand.transform.SetParent(transform);
            Hand.SetActive(false);
        }
    }

    public bool isHelpComplete()
    {
        return FTUE_INDEX >= helps.Length;
    }

    /// <summary>The step to carry out now; a step with no action or object once the tutorial is over.</summary>
    public Help getActualCurrentHelp()
    {
        if (FTUE_INDEX < 0 || isHelpComplete())
        {
            return noHelp;
        }
        return helps[FTUE_INDEX];
    }

    /// <summary>The step the map resumes with when it opens (the same step as getActualCurrentHelp).</summary>
    public Help getCurrentHelp()
    {
        return getActualCurrentHelp();
    }

    /// <summary>The current step is done: the tutorial moves to the next one and shows it, unless dontShowHHelpAfterAction was set.</summary>
    public static void callHelpActionDone()
    {
        FtueManager m = Singleton<FtueManager>.Instance;
        if (m == null || m.isHelpComplete())
        {
            dontShowHHelpAfterAction = false;
            return;
        }
        m.FTUE_INDEX++;
        if (!dontShowHHelpAfterAction && !m.isHelpComplete())
        {
            m.showCurrentHelp();
        }
        else if (m.isHelpComplete())
        {
            m.disableCurrentHelp();
        }
        dontShowHHelpAfterAction = false;
        m.EnableNameUI();
    }

    /// <summary>Puts the hand on the current step's object and shows the help character.</summary>
    public void showCurrentHelp()
    {
        Help help = getActualCurrentHelp();
        if (isHelpComplete())
        {
            disableCurrentHelp();
            return;
        }
        helpShowing = true;
        GameObject target = help.actionObjectTag != null ? GameObject.FindGameObjectWithTag(help.actionObjectTag) : null;
        if (target != null)
        {
            Hand.transform.position = target.transform.position;
            Hand.SetActive(true);
        }
        else
        {
            Hand.SetActive(false);
        }
        CharactorHelpUIHandler character = Singleton<CharactorHelpUIHandler>.Instance;
        character.gameObject.SetActive(true);
        character.enabled = true;
        character.setPostion();
    }

    public void disableCurrentHelp()
    {
        helpShowing = false;
        Hand.SetActive(false);
        CharactorHelpUIHandler character = Singleton<CharactorHelpUIHandler>.Instance;
        if (character != null)
        {
            character.enabled = false;
        }
    }

    public void callDisableHelpAfterTime(float time)
    {
        Invoke("disableCurrentHelp", time);
    }

    public bool isHelpShowing()
    {
        return helpShowing;
    }

    /// <summary>Pausing the store hides the help; resuming shows it again as it was.</summary>
    public void disableAllHelp(bool pause)
    {
        if (pause)
        {
            handWasActive = Hand.activeSelf;
            Hand.SetActive(false);
            foreach (HelpArrow arrow in FindObjectsOfType<HelpArrow>())
            {
                if (arrow.hint != null)
                {
                    arrow.hint.SetActive(false);
                }
            }
        }
        else
        {
            Hand.SetActive(handWasActive);
            foreach (HelpArrow arrow in FindObjectsOfType<HelpArrow>())
            {
                if (arrow.hint != null)
                {
                    arrow.hint.SetActive(true);
                }
            }
        }
    }

    public void hideHand()
    {
        Hand.SetActive(false);
    }

    /// <summary>Takes every tutorial arrow, hand and hint out of the store when a new day starts.</summary>
    public void removeAllArrowObjects()
    {
        foreach (HelpArrow arrow in FindObjectsOfType<HelpArrow>())
        {
            GameObject[] parts = { arrow.hint, arrow.uiHand, arrow.uiArrow, arrow.actualArrow };
            foreach (GameObject part in parts)
            {
                if (part != null)
                {
                    part.SetActive(false);
                }
            }
        }
        helpShowing = false;
        Hand.SetActive(false);
    }

    /// <summary>Shows the glass supermall building on the map instead of the plain one, or back.</summary>
    public void changeSupermarketrBg(bool glass)
    {
        glassSupermall = glass;
        CameraController cam = CameraController.Instance;
        if (cam != null && cam.glassSupermall != null)
        {
            cam.glassSupermall.SetActive(glass);
        }
    }

    public void EnableNameUI()
    {
        if (nameUI != null)
        {
            nameUI.SetActive(FTUE_INDEX >= NAME_UI_STEP || isHelpComplete());
        }
    }

    public JSONObject getJosn()
    {
        JSONObject n = new JSONObject();
        n.Add("idx", new JSONNumber(FTUE_INDEX));
        n.Add("aH", new JSONBool(AchivementHelpShown));
        n.Add("cIH", new JSONBool(CreateItemHelpShown));
        n.Add("bD", new JSONBool(BuyDealInGameShown));
        n.Add("sB", new JSONBool(HasShiftedBuilding));
        n.Add("sS", new JSONBool(HelpShownForSpeedShoe));
        n.Add("dH", new JSONBool(IsDavidHelpShown));
        n.Add("fC", new JSONBool(Is_firstCustomerHelpShown));
        n.Add("bH", new JSONBool(Is_Show_BillingHelp));
        n.Add("sA", new JSONBool(Is_Show_StockAll));
        n.Add("sAp", new JSONBool(Is_Show_StockAppleHelp));
        n.Add("sC", new JSONBool(Is_Show_StockCartFromInventory));
        n.Add("sbT", new JSONNumber(ShoeBosterStartTime));
        n.Add("sMI", new JSONNumber(SupermMallIndex));
        n.Add("tUI", new JSONNumber(TrolyUpgradeIndex));
        n.Add("gls", new JSONBool(glassSupermall));
        return n;
    }

    public void setJosn(JSONObject n)
    {
        if (n == null || n["idx"] == null)
        {
            return;
        }
        FTUE_INDEX = n["idx"].AsInt;
        AchivementHelpShown = n["aH"].AsBool;
        CreateItemHelpShown = n["cIH"].AsBool;
        BuyDealInGameShown = n["bD"].AsBool;
        HasShiftedBuilding = n["sB"].AsBool;
        HelpShownForSpeedShoe = n["sS"].AsBool;
        IsDavidHelpShown = n["dH"].AsBool;
        Is_firstCustomerHelpShown = n["fC"].AsBool;
        Is_Show_BillingHelp = n["bH"].AsBool;
        Is_Show_StockAll = n["sA"].AsBool;
        Is_Show_StockAppleHelp = n["sAp"].AsBool;
        Is_Show_StockCartFromInventory = n["sC"].AsBool;
        ShoeBosterStartTime = n["sbT"].AsLong;
        SupermMallIndex = n["sMI"].AsInt;
        TrolyUpgradeIndex = n["tUI"].AsInt;
        glassSupermall = n["gls"].AsBool;
    }
}
