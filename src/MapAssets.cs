/*
 * Gives map code static access to the crop seed prefabs, extra icons and the product-complete
 * image through the first instance that wakes. OnDisable clears Instance, so every lookup needs an
 * enabled instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MapAssets : MonoBehaviour {
    public static MapAssets Instance;
    public Crops[] Crops;

    public Image iconForProductComlete;
    [SerializeField]
    private List<Sprite> OtherIcons;
    

    public static Image IconForProductComlete
    {
        get
        {
            return Instance.iconForProductComlete;
        }
    }
   
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    /// <summary>
    /// Exact, case-sensitive name match; returns the first match in OtherIcons, or null.
    /// </summary>
    public static Sprite GetIcon(string name)
    {      

        for (int i = 0; i < Instance.OtherIcons.Count; i++)
        {
            Sprite s = Instance.OtherIcons[i];
            if (name == s.name)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the seed of the first crop with this id; if there is none, it logs the id and
    /// returns null.
    /// </summary>
    public static GameObject GetSeed(PRODUCT_IDS id) {
        for (int i = 0; i < Instance.Crops.Length; i++) {
            if (Instance.Crops[i].Id == id)
            {
                return Instance.Crops[i].Seed;
            }
        }
        Debug.Log("Error : " + id.ToString() + " not found");
        return null;
    }

    private void OnDisable()
    {
        Instance = null;
    }
}
