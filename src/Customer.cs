using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A shopper in the store: walks to a shelf for each line of its order, waits its turn there and
/// picks the units (SupermallEngine.SellFromShelf), then queues at the billing counter to pay its
/// bill. An order line whose shelf stays empty past the customer's patience is given up, and the
/// store's popularity drops.
/// </summary>
public class Customer : MonoBehaviour
{
    public CUSTOMER_TYPE CustomerType;
    public List<Order> Orders = new List<Order>();
    public int XPReward;
    /// <summary>Coins for the units picked, paid at the counter.</summary>
    public float BillAmount;
    /// <summary>Seconds taken to pick from the shelf each time.</summary>
    public float pickTime = 1f;
    public float patience = 10f;
    public int popularityLossPerMissedOrder = 5;
    int orderIndex;
    int taken;
    float pickTimer;
    float waited;
    ShelfView target;
    bool toCounter;
    bool atCounter;
    StoreWalker walker;

    public void SetOrder(CUSTOMER_TYPE type, List<Order> orders, int xp)
    {
        CustomerType = type;
        Orders = orders ?? new List<Order>();
        XPReward = xp;
        orderIndex = 0;
        taken = 0;
    }

    StoreWalker Walker
    {
        get
        {
            if (walker == null)
            {
                walker = StoreWalker.On(gameObject);
            }
            return walker;
        }
    }

    void Update()
    {
        if (SupermallEngine.Pause || SupermallEngine.State != SupermallEngine.STATE.STATE_PLAY || atCounter || Walker.Walking)
        {
            return;
        }
        SupermallEngine engine = Singleton<SupermallEngine>.Instance;
        if (orderIndex >= Orders.Count)
        {
            if (BillAmount <= 0)
            {
                engine.RemoveCustomer(this);
            }
            else if (!toCounter)
            {
                toCounter = true;
                Walker.WalkTo(BillingCounter.Instance.transform.position);
            }
            else
            {
                atCounter = true;
                BillingCounter.Instance.AddCustomer(this);
            }
            return;
        }
        if (target == null)
        {
            target = engine.FindShelfFor(Orders[orderIndex].ProductID);
            if (target == null)
            {
                MissOrder();
            }
            else
            {
                Walker.WalkTo(target.StandPosition);
            }
            return;
        }
        if (!target.Que.Contains(this))
        {
            target.Que.Add(this);
        }
        waited += Time.deltaTime;
        if (target.Que[0] == this)
        {
            target.Shelf.ShelfBusy = true;
            pickTimer += Time.deltaTime;
            if (pickTimer >= pickTime)
            {
                pickTimer = 0;
                Order order = Orders[orderIndex];
                int got = engine.SellFromShelf(target, order.Qty - taken, this);
                taken += got;
                if (got > 0)
                {
                    waited = 0;
                }
                if (taken >= order.Qty)
                {
                    order.Served = true;
                    Singleton<TickManager>.Instance.AddTick(transform);
                    NextOrder();
                    return;
                }
            }
        }
        if (waited >= patience)
        {
            MissOrder();
        }
    }

    void MissOrder()
    {
        CustomerGenerationDetails.CurrentPopularityForLevel = Mathf.Max(0, CustomerGenerationDetails.CurrentPopularityForLevel - popularityLossPerMissedOrder);
        NextOrder();
    }

    void NextOrder()
    {
        if (target != null)
        {
            target.Que.Remove(this);
            target.Shelf.ShelfBusy = false;
        }
        target = null;
        orderIndex++;
        taken = 0;
        waited = 0;
        pickTimer = 0;
    }
}
