using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's end-of-day page (UI_PAGES_ID.GAME_FINISH). When shown it lists the day's results
/// and a row (ProductSold) per product sold, opens the perfection reward when the day ended with
/// full popularity and the daily rewards panel if a reward is due, and on the first days points a
/// hand at the one way on: after day 1 at the next day (NextDayHandObject), after day 2 at the map
/// (mapHandObject). Other buttons check these hands before acting.
/// </summary>
public class GameOverScreen : MonoBehaviour
{
	public static GameOverScreen Instance;

	public GameObject dailyRewards;
	public GameObject mapHandObject;
	public GameObject NextDayHandObject;
	public Text customersServedText;
	public Text coinsEarnedText;
	public PerfectionRewardPopup perfectionReward;
	/// <summary>The row copied for each product sold, into productsSoldList.</summary>
	public ProductSold productSoldRow;
	public Transform productsSoldList;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		if (customersServedText != null)
		{
			customersServedText.text = ObjectiveHandler.getInstance().CustomersServed.ToString();
		}
		if (coinsEarnedText != null)
		{
			coinsEarnedText.text = ObjectiveHandler.totalCoinsEarned.ToString();
		}
		foreach (Transform row in productsSoldList)
		{
			Destroy(row.gameObject);
		}
		foreach (KeyValuePair<PRODUCT_IDS, int> sold in ObjectiveHandler.getInstance().ItemsServedDetails)
		{
			ProductSold row = Instantiate(productSoldRow);
			row.transform.SetParent(productsSoldList, false);
			row.gameObject.SetActive(true);
			int earnings;
			Singleton<SupermallEngine>.Instance.EarningsByProduct.TryGetValue(sold.Key, out earnings);
			row.setData(earnings, sold.Value, LoadAllAssets.GetProductIcon(sold.Key));
		}
		perfectionReward.gameObject.SetActive(CustomerGenerationDetails.CurrentPopularityForLevel >= 100);
		if (dailyRewards != null)
		{
			dailyRewards.SetActive(DayRewardsUiHandler.PhyscialDay != -1 && !DayRewardsUiHandler.alreadyShownDailyRewards);
		}
		SetHands(XP.CurrentDAY == 2, XP.CurrentDAY == 3);
	}

	void OnDisable()
	{
		SetHands(false, false);
	}


	void SetHands(bool nextDay, bool map)
	{
		if (NextDayHandObject != null)
		{
			NextDayHandObject.SetActive(nextDay);
		}
		if (mapHandObject != null)
		{
			mapHandObject.SetActive(map);
		}
	}
}
