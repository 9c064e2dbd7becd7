using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The billing counter: customers done shopping queue here and are billed one at a time, each
/// taking SupermallDesigner.TIME_FOR_BILLING seconds, while the cashier works, the auto-collect
/// power-up runs or the hero stands idle. A billed customer's coins and XP go to the player and
/// the customer leaves.
/// </summary>
public class BillingCounter : Singleton<BillingCounter>
{
    public Animator animator;
    readonly List<Customer> waiting = new List<Customer>();
    float timer;

    public void setAnimatorState(BILLING_STATE state)
    {
        if (animator != null)
        {
            animator.SetInteger(SupermallConstants.State, (int)state);
        }
    }

    public void AddCustomer(Customer customer)
    {
        if (!waiting.Contains(customer))
        {
            waiting.Add(customer);
        }
    }

    public void Clear()
    {
        waiting.Clear();
        timer = 0;
    }

    void Update()
    {
        waiting.RemoveAll(c => c == null);
        if (waiting.Count == 0 || SupermallEngine.Pause || SupermallEngine.State != SupermallEngine.STATE.STATE_PLAY)
        {
            return;
        }
        bool canBill = Singleton<CashierHandler>.Instance.IsActive || PowerUpHandler.Instance.IsEnabled(POWERUP_TYPE.TYPE_AUTOCOLLECT)
            || Singleton<HeroController>.Instance.State == HeroController.STATE.IDLE;
        if (!canBill)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= SupermallDesigner.TIME_FOR_BILLING)
        {
            timer = 0;
            Customer customer = waiting[0];
            waiting.RemoveAt(0);
            Bill(customer);
        }
    }

    void Bill(Customer customer)
    {
        int coins = (int)customer.BillAmount;
        XP.Coins += coins;
        ObjectiveHandler.totalCoinsEarned += coins;
        XP.CurrentSubXP += customer.XPReward;
        SupermallEngine.NumberOfCustomerServed++;
        ObjectiveHandler.getInstance().CustomersServed++;
        if (HudEffect.Insatnce != null)
        {
            HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.COINS, coins.ToString(), LoadAllAssets.Coins);
        }
        else
        {
            UpdateCoins.SetCoins();
        }
        Singleton<SupermallEngine>.Instance.RemoveCustomer(customer);
    }
}
