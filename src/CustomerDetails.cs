using System.Collections.Generic;
using System.Text.Json;

/// <summary>How much each customer type buys per order (GameItems.json "customers").</summary>
public class CustomerDetails
{
    public class CustomerAttributes
    {
        public CUSTOMER_TYPE type;
        /// <summary>Units per order line of the customer being planned.</summary>
        public int qty;
        /// <summary>Units per order line a new customer of this type starts with.</summary>
        public int newQty;
    }

    private Dictionary<CUSTOMER_TYPE, CustomerAttributes> attributes = new Dictionary<CUSTOMER_TYPE, CustomerAttributes>();

    public CustomerDetails()
    {
        foreach (JsonElement e in ItemTables.List("customers"))
        {
            CUSTOMER_TYPE type;
            if (ItemTables.TryEnum(e, "type", out type))
            {
                CustomerAttributes a = new CustomerAttributes();
                a.type = type;
                a.qty = ItemTables.Int(e, "qty", 1);
                a.newQty = ItemTables.Int(e, "newQty", a.qty);
                attributes[type] = a;
            }
        }
    }

    /// <summary>The type's attributes; a type missing from the tables buys one unit per line.</summary>
    public CustomerAttributes GetCustomerDetails(CUSTOMER_TYPE type)
    {
        CustomerAttributes a;
        if (!attributes.TryGetValue(type, out a))
        {
            a = new CustomerAttributes();
            a.type = type;
            a.qty = 1;
            a.newQty = 1;
            attributes[type] = a;
        }
        return a;
    }
}
