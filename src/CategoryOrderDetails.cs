using System;
using System.Collections.Generic;

/// <summary>
/// A customer planned for the store day: category, customer type, the orders and the XP the
/// customer gives. Sorted by the number of units ordered, fewest first.
/// </summary>
public class CategoryOrderDetails : IComparable<CategoryOrderDetails>
{
    public CUSTOMER_CATEGORY category;
    public CUSTOMER_TYPE customerType;
    public List<Order> order;
    public int XP_RewardFor_Customer;

    public int TotalQty
    {
        get
        {
            int total = 0;
            if (order != null)
            {
                foreach (Order o in order)
                {
                    total += o.Qty;
                }
            }
            return total;
        }
    }

    public int CompareTo(CategoryOrderDetails other)
    {
        return other == null ? 1 : TotalQty.CompareTo(other.TotalQty);
    }
}
