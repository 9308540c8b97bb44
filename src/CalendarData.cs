/*
 * Serializable calendar records, where each month is identified by year, month and id and lists a
 * reward for each day number.
 */
using UnityEngine;

[System.Serializable]
public class CalendarData
{
	public int Year;
	public int Month;
	public string Id;
	public CalendarRewardData[] CalendarReward;
}

[System.Serializable]
public class CalendarRewardData
{
    public int Day;
	public RewardData Reward;
}
