using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop page showing the gem packs (tab 0) and coin packs (tab 1) sold for real money. Pack
/// amounts come from the server's welcome answer as comma lists.
/// </summary>
public class ShopScreen : MonoBehaviour
{
    public const int TAB_GEMS = 0, TAB_COINS = 1;

    /// <summary>The scene's shop page, the one its UIManager shows; found even while hidden, so a tab can be set before it opens.</summary>
    public static ShopScreen Instance
    {
        get
        {
            GameObject page = UIManager.Instance.GetPage(UI_PAGES_ID.SHOP_SCREEN);
            return page != null ? page.GetComponent<ShopScreen>() : null;
        }
    }

    public static int[] GemsPacks = new int[] { 10, 50, 120, 300, 700 };
    public static int[] CoinsPacks = new int[] { 1000, 5500, 12000, 30000, 70000 };

    public GameObject gemsPanel;
    public GameObject coinsPanel;
    public Text[] gemsPackTexts = new Text[0];
    public Text[] coinsPackTexts = new Text[0];

    public int SelectedTab;

    /// <summary>
    /// Reads the welcome answer's "gems_purchase_reward" and "coins_purchase_reward" lists, e.g.
    /// "10,50,120"; an empty or unreadable list keeps the amounts already set.
    /// </summary>
    public static void resetGemsPacks(string gemsCsv, string coinsCsv)
    {
        GemsPacks = parse(gemsCsv, GemsPacks);
        CoinsPacks = parse(coinsCsv, CoinsPacks);
    }

    static int[] parse(string csv, int[] fallback)
    {
        if (string.IsNullOrEmpty(csv))
        {
            return fallback;
        }
        List<int> values = new List<int>();
        foreach (string part in csv.Split(','))
        {
            int value;
            if (!int.TryParse(part.Trim(), out value))
            {
                return fallback;
            }
            values.Add(value);
        }
        return values.Count > 0 ? values.ToArray() : fallback;
    }

    public void setData(int tab)
    {
        SelectedTab = tab == TAB_COINS ? TAB_COINS : TAB_GEMS;
        if (gemsPanel != null)
        {
            gemsPanel.SetActive(SelectedTab == TAB_GEMS);
        }
        if (coinsPanel != null)
        {
            coinsPanel.SetActive(SelectedTab == TAB_COINS);
        }
        fill(gemsPackTexts, GemsPacks);
        fill(coinsPackTexts, CoinsPacks);
    }

    static void fill(Text[] texts, int[] amounts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i] != null)
            {
                texts[i].text = i < amounts.Length ? amounts[i].ToString() : string.Empty;
            }
        }
    }
}
