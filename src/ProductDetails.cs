/*
 * Copies a product's id, name and stock once, at construction, and tracks a new selling quantity
 * against the one listed before. For example, with stock 10, 3 listed before and 5 now,
 * getRmeainingCount gives 8 and getItemsToUpdate gives -2, which is the change applied to stock.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class ProductDetails
{
	int id;
	string name;
	int originalQty;
	int sellingQty;
	int prevSellingQty;
	ProductInfo info;

	public ProductDetails(ProductInfo _info, int _sellingQty, int prevSelling)
	{ 
		id = _info.Id;
		name = _info.Name;
		originalQty = _info.OrganicCount;
		sellingQty = _sellingQty;
		prevSellingQty = prevSelling;
		info = _info;
	}

	public int PrevSellingQty { get { return prevSellingQty;} set { prevSellingQty = value; } }

	public ProductInfo pInfo { get { return info; } }

	public int SellingQty { get { return sellingQty;} set { sellingQty = value; } }

	public int OriginalQty { get {return originalQty; } }

	public int Id { get { return id; } }

	public string Name { get {return name; } }

	public int getRmeainingCount ()
	{
		return OriginalQty + prevSellingQty - sellingQty; 
	}

	public int getItemsToUpdate ()
	{
		return prevSellingQty - sellingQty;
	}
}
