/// <summary>
/// One line of a customer's order: a product and how many. Two orders of the same product are
/// equal, so a customer's list holds each product once.
/// </summary>
public class Order
{
    public int ProductID;
    public int Qty;
    public bool Served;
    public int Index;

    public Order(int productId, int qty, bool served, int index = 0)
    {
        ProductID = productId;
        Qty = qty;
        Served = served;
        Index = index;
    }

    public override bool Equals(object obj)
    {
        Order other = obj as Order;
        return other != null && other.ProductID == ProductID;
    }

    public override int GetHashCode()
    {
        return ProductID;
    }
}
