using UnityEngine;

/// <summary>
/// The store's power-up buttons: shown when the day starts and stopped when it ends. The gem
/// price of skipping a booster's cool-down is BoosterCost.
/// </summary>
public class PowerUpHandler : Singleton<PowerUpHandler>
{
    public static int BoosterCost = 5;
    public powerUP[] powerUps = new powerUP[0];
    public GameObject powerUpsPanel;
    public GameObject happyHourUI;
    /// <summary>Set when the VIP customer power-up has brought its customer this day.</summary>
    public bool VIPCUSTOMER_Generated;

    public void StartGameClicked()
    {
        VIPCUSTOMER_Generated = false;
        if (powerUpsPanel != null)
        {
            powerUpsPanel.SetActive(true);
        }
        foreach (powerUP p in powerUps)
        {
            p.gameObject.SetActive(true);
        }
    }

    public void DisablePowers()
    {
        foreach (powerUP p in powerUps)
        {
            if (p.Enabled)
            {
                p.stopPowerUP();
            }
        }
        if (happyHourUI != null)
        {
            happyHourUI.SetActive(false);
        }
        if (powerUpsPanel != null)
        {
            powerUpsPanel.SetActive(false);
        }
    }

    public bool IsEnabled(POWERUP_TYPE type)
    {
        foreach (powerUP p in powerUps)
        {
            if (p.type == type && p.Enabled)
            {
                return true;
            }
        }
        return false;
    }
}
