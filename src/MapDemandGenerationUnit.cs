using UnityEngine;
using UnityEngine.UI;
using Analytics;
using Game;

/// <summary>
/// The visitor on the map who brings a demand (DemandGenerationDetails.singleDGen). The first time
/// one comes, the camera is taken to him and Mike's popup explains it (isMikeHelpActive); then the
/// hand points at the visitor until he is first tapped (isMapDemandHelpActive).
/// </summary>
public class MapDemandGenerationUnit : MonoBehaviour
{
    public static bool isMapDemandHelpActive;
    public static bool isMikeHelpActive;

    /// <summary>The visitor, shown while a demand waits.</summary>
    public GameObject visitor;
    public GameObject helpHand;
    /// <summary>What the visitor asks for (each product's name and quantity) and what he pays.</summary>
    public Text demandText, rewardText;

    private ActualDemand shownDemand;

    void Update()
    {
        DemandGenerationDetails details = DemandGenerationDetails.getInstance();
        bool waiting = details.singleDGen != null;
        if (visitor != null && visitor.activeSelf != waiting)
        {
            visitor.SetActive(waiting);
        }
        if (waiting && shownDemand != details.singleDGen)
        {
            ShowDemand(details.singleDGen);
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

    private void ShowDemand(ActualDemand demand)
    {
        shownDemand = demand;
        string[] lines = new string[demand.productIds.Count];
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = Inventory.getProductNameLocalised(demand.productIds[i]) + " x" + demand.quantities[i];
        }
        if (demandText != null)
        {
            demandText.text = string.Join("\n", lines);
        }
        if (rewardText != null)
        {
            rewardText.text = demand.coinsReward + " + " + demand.xpReward + SupermallConstants.XP;
        }
    }

    /// <summary>A tap on the visitor, as on a map item: it ends the hand's help and hands the demand over.</summary>
    void OnMouseUpAsButton()
    {
        if (MapItemView.IsMapTapped())
        {
            FulfillDemand();
        }
    }

    /// <summary>
    /// The visitor is tapped: the hand's help ends, and his demand is handed over when the goods are
    /// there, reported to analytics, and its coins fly to the HUD.
    /// </summary>
    public bool FulfillDemand()
    {
        isMapDemandHelpActive = false;
        DemandGenerationDetails details = DemandGenerationDetails.getInstance();
        ActualDemand demand = details.singleDGen;
        if (demand == null || !details.fulfillSingleDemand())
        {
            return false;
        }
        GameData.OuterDemandFullfilledCount++;
        details.saveData();
        Singleton<CustomAnalytics>.Instance.MapDemandSupplied(demand, demand.xpReward, demand.coinsReward);
        if (HudEffect.Insatnce != null)
        {
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.COINS, demand.coinsReward.ToString());
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.XP, demand.xpReward.ToString());
        }
        return true;
    }
}
