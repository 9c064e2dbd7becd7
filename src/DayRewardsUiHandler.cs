/*
 * Drives the daily-reward panel. The reward list and physical day live in static fields, set by
 * setRewardsJson or setDay before the panel is shown. Each time the panel is enabled, OnEnable
 * localizes the texts, marks the rewards as shown and hands each slot its entry. Closing pays out
 * any claimable slot before hiding the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DayRewardsUiHandler : Singleton<DayRewardsUiHandler>
{
	public Transform sparkEffect;

	private static int physcialDay;

	public Text title;

	public Text messege;

	public List<DayRewardItemUI> dayRewards;

	private static List<DayRewards> rewards = new List<DayRewards>();

	public static bool alreadyShownDailyRewards;

	public static int PhyscialDay => physcialDay;

	public static void setDay(int _physicalDay)
	{
		physcialDay = _physicalDay;
	}

	/// <summary>
	/// Replaces the static list shared by all handlers. OnEnable reads one entry per item slot,
	/// in order.
	/// </summary>
	public static void setRewardsJson(SimpleJSON.JSONArray ja, int _physicalDay)
	{
		physcialDay = _physicalDay;
		rewards.Clear();
		for (int i = 0; i < ja.Count; i++)
		{
			DayRewards dayRewards = new DayRewards();
			dayRewards.setJson(ja[i]);
			rewards.Add(dayRewards);
		}
	}

	private void OnEnable()
	{
		title.text = SupermallConstants.Daily_Rewards;
		messege.text = SupermallConstants.Daily_Rewards_msg;
		title.font = Assets.SimpleLocalization.Localise.getFont();
		messege.font = Assets.SimpleLocalization.Localise.getFont();
		alreadyShownDailyRewards = true;
		for (int i = 0; i < dayRewards.Count; i++)
		{
			// rewards must hold at least as many entries as there are slots in dayRewards; a
			// shorter list throws ArgumentOutOfRangeException here.
			dayRewards[i].setData(rewards[i], physcialDay);
		}
		SoundManager.Play(SOUND.CHEERS);
	}

	public void close()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
		{
			claimOnClose();
			UIManager.HidePage(UI_PAGES_ID.DailyRewards);
		}
		else
		{
			claimOnClose();
			GameOverScreen.Instance.dailyRewards.SetActive(value: false);
		}
	}

	private void claimOnClose()
	{
		for (int i = 0; i < dayRewards.Count; i++)
		{
			// setData turns claimObject on for claimable slots and off for the others, so closing
			// the panel still grants that day's reward.
			if (dayRewards[i].claimObject.activeSelf)
			{
				dayRewards[i].Claim();
			}
		}
	}
}
