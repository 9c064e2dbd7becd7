using UnityEngine;

/// <summary>Sam's shipment packages page; holds whether the server allows skipping a restock ("enableSkipSam").</summary>
public class SellerShipmentPackagesUI : MonoBehaviour
{
    public static bool EnableSkip = true;
}
