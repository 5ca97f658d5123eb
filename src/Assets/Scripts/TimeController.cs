/*
 * Runs the in-game clock as a coroutine. It adds real seconds to timeInDay until a full day length
 * (H24InGameToRealWorld) is reached, then counts the day, saves and starts the next day. The other
 * methods turn timeInDay into hours, an HH:MM string, a daylight check and a time-window check.
 * StartTheDay must be called to load the day count and time from DataManager before the clock
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRADELIX;

public class TimeController : SingletonMonoBehaviour<TimeController> {
	//新世界1小时等于旧世界2分钟 24*60/2
	public float H24InGameToRealWorld = 720;
	public int H1InGameToRealWorldInt;
	public int survivalDayCount = 1;
	public float timeInDay;

	// Use this for initialization
	void Start () {
		// With 720 this gives 720 / 24 = 30 real seconds per game hour.
		H1InGameToRealWorldInt = Mathf.FloorToInt(H24InGameToRealWorld)/24;

	}
	//开始新的一天 锁定烽火地图 开启时间定时器
	public void StartTheDay()
	{
		survivalDayCount = DataManager.Instance.GetSurvivalDayCount();
		timeInDay = DataManager.Instance.GetTimeInDay();
		
		StartCoroutine(IE_startTheDay());
	}

	private IEnumerator IE_startTheDay()
	{
		//生成每日的天气
		WeatherController.Instance.ResetWeather();
		WeatherController.Instance.ResetDayTemperature();
		WeatherController.Instance.ResetTimeTemperature();

		// Adds 0.5 every 0.5 real seconds, so timeInDay counts real seconds. The weather is reset
		// once per day, just before this loop.
		while (timeInDay - H24InGameToRealWorld<0)
		{
			timeInDay += 0.5f;
			yield return new WaitForSeconds(0.5f);
		}
		survivalDayCount++;
		timeInDay = 0;
		Debug.Log("Save Data!");
		DataManager.Instance.SaveGameData();
		// A new coroutine is started for the next day and the current one then ends.
		StartCoroutine(IE_startTheDay());
	}
	//获取时间在一天中的位置
	public float GetTimeInTheDay()
	{
		return timeInDay/ H24InGameToRealWorld;
	}
	//一天的时间按HH计算 1H=H1InGameToRealWorldInt
	public int GetHTimeInDay()
	{
		return Mathf.FloorToInt(timeInDay) / H1InGameToRealWorldInt;
	}
	//获取打印Time
	public string GetTimePrint()
	{
		return ToFormatTime(timeInDay);
	}
	//转化为 00:00格式
	public string ToFormatTime(float time)
	{
		if (time>0)
		{
			// Each real second is 2 game minutes: at time 95, 95 / 30 = 3 hours and (95 % 30) * 2
			// = 10 minutes, giving "03:10". Zero or negative time gives an empty string.
			return (Mathf.FloorToInt(time) / H1InGameToRealWorldInt).ToString("D2") + ":" + Mathf.FloorToInt((time % H1InGameToRealWorldInt)*2).ToString("D2");
		}
		return string.Empty;
	}
	//是否是白天
	public bool IsDaylight()
	{
		// With 30 seconds per hour, daylight runs from 120 to 570 inclusive, which is hours 4 to
		// 19.
		if (timeInDay< H1InGameToRealWorldInt * 4||timeInDay>H1InGameToRealWorldInt * 19)
		{
			return false;
		}
		return true;
	}
	//每日固定时间
	public bool IsRightime(Map map)
	{
		// The window is inclusive at both ends, in whole game hours converted to seconds.
		if (timeInDay>= map.mapData.LimitStart*H1InGameToRealWorldInt && timeInDay <= map.mapData.LimitEnd*H1InGameToRealWorldInt)
		{
			Debug.Log("Time:" + timeInDay);
			return true;
		}
		
		return false;
	}
	//目前是第几天的几点
	public float GetCurrentTime()
	{
		// Counts total seconds since day 1, so day 2 at 60 gives 720 + 60 = 780.
		return (survivalDayCount - 1) * H24InGameToRealWorld + timeInDay;
	}
}
