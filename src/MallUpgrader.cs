using UnityEngine;
using UnityEngine.UI;
using Analytics;

/// <summary>
/// The supermall upgrader on the map: each upgrade (FtueManager.SupermMallIndex) raises the profit
/// of products sold in the store by getProfitPercentage. The first time an upgrade is affordable the
/// camera is taken to it (isShowingHelp) once.
/// </summary>
public class MallUpgrader : MonoBehaviour
{
    public const string HELP_SHOWN_KEY = "mallUpgraderHelp";
    public static bool isShowingHelp;
    public static readonly int[] PROFIT_PERCENTAGE = { 0, 5, 10, 15, 20, 25 };
    public static readonly int[] UPGRADE_COST = { 1000, 3000, 8000, 20000, 50000 };

    public Text levelText;
    public Text costText;
    public GameObject upgradeAvailable;

    /// <summary>Extra profit in percent of upgrade level index.</summary>
    public static int getProfitPercentage(int index)
    {
        return PROFIT_PERCENTAGE[Mathf.Clamp(index, 0, PROFIT_PERCENTAGE.Length - 1)];
    }

    /// <summary>Coins of the next upgrade from level index; -1 at the last level.</summary>
    public static int getUpgradeCost(int index)
    {
        return index >= 0 && index < UPGRADE_COST.Length ? UPGRADE_COST[index] : -1;
    }

    public void UpdateUi()
    {
        int index = Singleton<FtueManager>.Instance.SupermMallIndex;
        int cost = getUpgradeCost(index);
        bool affordable = cost >= 0 && XP.Coins >= cost;
        if (levelText != null)
        {
            levelText.text = (index + 1).ToString();
        }
        if (costText != null)
        {
            costText.text = cost >= 0 ? cost.ToString() : string.Empty;
        }
        if (upgradeAvailable != null)
        {
            upgradeAvailable.SetActive(affordable);
        }
        if (affordable && !isShowingHelp && PlayerPrefs.GetInt(HELP_SHOWN_KEY, 0) == 0 && Singleton<FtueManager>.Instance.isHelpComplete())
        {
            PlayerPrefs.SetInt(HELP_SHOWN_KEY, 1);
            isShowingHelp = true;
            CameraController.moveCameraToDest(gameObject);
        }
    }

    /// <summary>A tap on the upgrader on the map buys the next upgrade.</summary>
    void OnMouseUpAsButton()
    {
        if (MapItemView.IsMapTapped())
        {
            Upgrade();
        }
    }

    /// <summary>Pays for the next upgrade; false when at the last level or short of coins.</summary>
    public bool Upgrade()
    {
        FtueManager ftue = Singleton<FtueManager>.Instance;
        int cost = getUpgradeCost(ftue.SupermMallIndex);
        if (cost < 0 || XP.Coins < cost)
        {
            return false;
        }
        XP.Coins -= cost;
        ftue.SupermMallIndex++;
        UpdateUi();
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
        return true;
    }
}
