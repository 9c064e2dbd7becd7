using UnityEngine;
using Analytics;
using Game;

/// <summary>
/// The visitor on the map who brings a demand (DemandGenerationDetails.singleDGen). The first time
/// one comes, the camera is taken to him and Mike's popup explains it (isMikeHelpActive); then the
/// hand points at the visitor until the demand is handed over (isMapDemandHelpActive).
/// </summary>
public class MapDemandGenerationUnit : MonoBehaviour
{
    public static bool isMapDemandHelpActive;
    public static bool isMikeHelpActive;

    /// <summary>The visitor, shown while a demand waits.</summary>
    public GameObject visitor;
    public GameObject helpHand;

    void Update()
    {
        DemandGenerationDetails details = DemandGenerationDetails.getInstance();
        bool waiting = details.singleDGen != null;
        if (visitor != null && visitor.activeSelf != waiting)
        {
            visitor.SetActive(waiting);
        }
        if (helpHand != null && helpHand.activeSelf != isMapDemandHelpActive)
        {
            helpHand.SetActive(isMapDemandHelpActive);
        }
        if (!isMikeHelpActive && !isMapDemandHelpActive && details.isGoingTostartGanaHelp()
            && Singleton<FtueManager>.Instance.isHelpComplete() && !UIManager.isUIActive)
        {
            isMikeHelpActive = true;
            CameraController.moveCameraToDest(gameObject);
        }
    }

    /// <summary>Mike's popup is closed: the hand now points at the visitor.</summary>
    public void CloseMikeHelp()
    {
        isMikeHelpActive = false;
        isMapDemandHelpActive = true;
        DemandGenerationDetails details = DemandGenerationDetails.getInstance();
        details.demandHelpShown = true;
        details.saveData();
        UIManager.HidePage(UI_PAGES_ID.MIKE_POPUP);
    }

    /// <summary>The visitor is tapped: his demand is handed over when the goods are there, and its coins fly to the HUD.</summary>
    public bool FulfillDemand()
    {
        DemandGenerationDetails details = DemandGenerationDetails.getInstance();
        ActualDemand demand = details.singleDGen;
        if (demand == null || !details.fulfillSingleDemand())
        {
            return false;
        }
        isMapDemandHelpActive = false;
        GameData.OuterDemandFullfilledCount++;
        details.saveData();
        if (HudEffect.Insatnce != null)
        {
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.COINS, demand.coinsReward.ToString());
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.XP, demand.xpReward.ToString());
        }
        return true;
    }
}
