using UnityEngine;

/// <summary>A crop of the map assets: the product it is and the seed object planted for it.</summary>
[System.Serializable]
public class Crops
{
    public PRODUCT_IDS Id;
    public GameObject Seed;
}
