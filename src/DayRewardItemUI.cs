/*
 * Renders one day slot of the daily-reward panel and pays out its reward. DayRewardsUiHandler
 * calls setData with a parsed DayRewards entry and the player's physical day. setData decides
 * whether this slot is claimable, picks icon art by reward size, and colors the slot to match.
 * Claim credits coins or gems, plays a HUD effect, logs the source to analytics and hides the
 * panel; the handler also calls it when the panel closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DayRewardItemUI : MonoBehaviour
{
	public Color normalColorForDayBgGem;

	public Color normalColorForDayBgCoin;

	public Color CurrentColorForDayBg;

	public Color CurrentColorForRewardBg;

	public Color normalColorForRewardBgGem;

	public Color normalColorForRewardBgCoin;

	public Color CurrentColorForbackground;

	public Color NormalColorForbackground;

	public Image background;

	public Image rewardBg;

	public Image rewardIcon;

	public Image dayBg;

	public Image rewardIconBig;

	public Text dayText;

	public Text rewardText;

	public GameObject rayRotatorObj;

	public GameObject claimObject;

	public Sprite coinsbg;

	public Sprite gemsbg;

	public Sprite coinsbg_1;

	public Sprite gemsbg_1;

	public Sprite coinsbg_2;

	public Sprite gemsbg_2;

	public Sprite coinsbg_3;

	/// <summary>
	/// The entry last passed to setData. Claim reads its type, amount and day from here.
	/// </summary>
	public DayRewards reward;

	/// <summary>
	/// Set by setData when this slot matches the player's day. Unless it is true, Claim only plays
	/// the click sound.
	/// </summary>
	private bool enableClaim;

	public void setData(DayRewards _reward, int physcialDay)
	{
		reward = _reward;
		// Day 9 is the last slot and stays claimable on every physical day from 9 onward. For
		// example, physical day 12 enables the Day 9 slot, while physical day 4 enables only the
		// slot whose Day is 4.
		if (physcialDay >= 9 && reward.Day == 9)
		{
			enableClaim = true;
		}
		else if (physcialDay == reward.Day)
		{
			enableClaim = true;
		}
		if (reward.RewardType == PRICE_TYPE.COINS)
		{
			// Bigger rewards get bigger art. 150 coins is above 100 but within 200, so it gets
			// coinsbg_1, and 300 coins gets coinsbg_3. Gems use 20 and 30 as breakpoints instead.
			if (reward.Reward <= 100)
			{
				rewardIconBig.sprite = coinsbg;
			}
			else if (reward.Reward <= 200)
			{
				rewardIconBig.sprite = coinsbg_1;
			}
			else if (reward.Reward <= 250)
			{
				rewardIconBig.sprite = coinsbg_2;
			}
			else
			{
				rewardIconBig.sprite = coinsbg_3;
			}
			rewardIcon.sprite = LoadAllAssets.Coins;
		}
		else
		{
			if (reward.Reward <= 20)
			{
				rewardIconBig.sprite = gemsbg;
			}
			else if (reward.Reward <= 30)
			{
				rewardIconBig.sprite = gemsbg_1;
			}
			else
			{
				rewardIconBig.sprite = gemsbg_2;
			}
			rewardIcon.sprite = LoadAllAssets.Gems;
		}
		if (enableClaim)
		{
			// The handler has a single spark effect, so each claimable slot moves it onto itself.
			Singleton<DayRewardsUiHandler>.Instance.sparkEffect.position = transform.position;
			Singleton<DayRewardsUiHandler>.Instance.sparkEffect.gameObject.SetActive(value: true);
			rayRotatorObj.gameObject.SetActive(value: true);
			claimObject.gameObject.SetActive(value: true);
			background.color = CurrentColorForbackground;
			dayBg.color = CurrentColorForDayBg;
			rewardBg.color = CurrentColorForRewardBg;
		}
		else
		{
			background.color = NormalColorForbackground;
			rayRotatorObj.gameObject.SetActive(value: false);
			claimObject.gameObject.SetActive(value: false);
			background.color = NormalColorForbackground;
			if (reward.RewardType == PRICE_TYPE.COINS)
			{
				dayBg.color = normalColorForDayBgCoin;
				rewardBg.color = normalColorForRewardBgCoin;
			}
			else
			{
				dayBg.color = normalColorForDayBgGem;
				rewardBg.color = normalColorForRewardBgGem;
			}
		}
		// Day is shown one higher than stored, so a Day of 0 reads as day 1 and Day 9 reads as 10.
		dayText.text = Util.AppendString(SupermallConstants.DAY, " ", (reward.Day + 1).ToString());
		dayText.font = Assets.SimpleLocalization.Localise.getFont();
		rewardText.text = Util.AppendString("+", reward.Reward.ToString());
	}

	public void Claim()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		if (enableClaim)
		{
			if (reward.RewardType == PRICE_TYPE.COINS)
			{
				XP.Coins += reward.Reward;
				// On the map scene rewardText's position is passed as is; in other scenes it is
				// first converted with Camera.main.ScreenToWorldPoint.
				if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
				{
					HudEffect.Insatnce.Effect(rewardText.transform.position, EFFECT_TYPE.COINS, reward.Reward.ToString(), null);
				}
				else
				{
					HudEffect.Insatnce.Effect(Camera.main.ScreenToWorldPoint(rewardText.transform.position), EFFECT_TYPE.COINS, reward.Reward.ToString(), null);
				}
				// Coins and gems are logged under different keys and with differently worded
				// labels, both carrying the one-based day.
				Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, reward.Reward, "Daily Reward : " + (reward.Day + 1));
			}
			else
			{
				XP.Gems += reward.Reward;
				if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
				{
					HudEffect.Insatnce.Effect(rewardText.transform.position, EFFECT_TYPE.GEMS, reward.Reward.ToString(), null);
				}
				else
				{
					HudEffect.Insatnce.Effect(Camera.main.ScreenToWorldPoint(rewardText.transform.position), EFFECT_TYPE.GEMS, reward.Reward.ToString(), null);
				}
				Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, reward.Reward, "DailyReward day " + (reward.Day + 1));
			}
			// The panel is hidden through UIManager on the map scene and through GameOverScreen's
			// dailyRewards object elsewhere, the same split that DayRewardsUiHandler.close uses.
			if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
			{
				UIManager.HidePage(UI_PAGES_ID.DailyRewards);
			}
			else
			{
				GameOverScreen.Instance.dailyRewards.SetActive(value: false);
			}
			SoundManager.Play(SOUND.ITEM_READY);
		}
	}
}
