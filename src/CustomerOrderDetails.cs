/*
 * Holds one customer's quantity, orders and XP reward; sorting compares by qty, ascending.
 */
using System;
using System.Collections.Generic;

public class CustomerOrderDetails : IComparable<CustomerOrderDetails> {
    public int qty;
    public CUSTOMER_TYPE customerType;
    public List<Order> order;
	public int XP_RewardFor_Customer; 

    public int CompareTo(CustomerOrderDetails other)
    {
        return qty.CompareTo(other.qty);
    }
}
