using UnityEngine;

/// <summary>
/// The store's cashier, hired from an XP level the server sets (CashierUnlockLevel): once there,
/// the billing counter bills customers on its own, without the hero standing by.
/// </summary>
public class CashierHandler : Singleton<CashierHandler>
{
    public static int CashierUnlockLevel = 5;
    public GameObject cashier;
    bool active;

    public bool IsActive { get { return active; } }

    public static void resetCashierUnlockLevel(string level)
    {
        int value;
        if (int.TryParse(level, out value))
        {
            CashierUnlockLevel = value;
        }
    }

    /// <summary>Shows or hides the cashier for the day's XP level.</summary>
    public void setDetails()
    {
        active = XP.CurrentXP >= CashierUnlockLevel;
        if (cashier != null)
        {
            cashier.SetActive(active);
        }
    }
}
