/*
 * Holds one parsed daily-reward entry: its day index, whether it pays coins or gems, and the
 * amount.
 */
using SimpleJSON;
using UnityEngine;

public class DayRewards
{
	private int day;

	private PRICE_TYPE rewardType;

	private int reward;

	public int Day => day;

	public PRICE_TYPE RewardType => rewardType;

	public int Reward => reward;

	public void setJson(JSONNode jn)
	{
		day = jn["day"].AsInt;
		rewardType = (PRICE_TYPE)jn["rewardType"].AsInt;
		reward = jn["reward"].AsInt;
	}
}
