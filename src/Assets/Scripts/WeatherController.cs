/*
 * Chooses the day's weather entry and temperatures from the day of the year, which is
 * startDayInYearIndex plus TimeController's survival day count, wrapped by DayInYear. ResetWeather
 * picks the entry, ResetDayTemperature draws a base from the curve plus a random offset, and
 * ResetTimeTemperature adds a time-of-day term. TimeController calls all three at the start of
 * each day, and Start repeats the last one every 20 seconds.
 */
using UnityEngine;
using DRADELIX;

public class WeatherController : SingletonMonoBehaviour<WeatherController> {
	[System.Serializable]
	public class Weather
	{
		public string Name;
		public string NameCN;
		public float Temperature;//显示基温
		public float FloatingDegree;//天气浮动
		public float FloatingDegreeInDay;//天气浮动
		public int MinDay;
		public int MaxDay;
	}
	public enum WeatherType
	{
		Spring=1,
		Summer,
		Autumn,
		Winter
	}
	public Weather[] weatherData;

	public int startDayInYearIndex;
    [Space(10)]
    public int DayInYear=365;
    [Space(10)]
	private int weatherIndex;
	//今日的温度
	private float dayTemperature;
	public float timeTemperature;

	public AnimationCurve curve;
    // Use this for initialization
    void Start () {
		InvokeRepeating("ResetTimeTemperature", 1, 20);
	}
	//获取打印的天气数据
	public string GetWeatherPrint()
	{
		if (LocalizationManager.instance.IsChinese())
		{
			// The temperature is rounded to whole degrees.
			return weatherData[weatherIndex].NameCN + " " + Mathf.Round(timeTemperature) + "℃";
		}
		return weatherData[weatherIndex].Name + " " + Mathf.Round(timeTemperature) + "℃";
	}
	//按照startWeatherIndex，计算当前实际的天气
	public void ResetWeather()
	{
		//第几天
		int dayOfYear=(startDayInYearIndex + TimeController.Instance.survivalDayCount) % DayInYear;
		for (int i = 0; i < weatherData.Length; i++)
		{
			// MinDay is inclusive and MaxDay exclusive. The first match wins, and if nothing
			// matches, weatherIndex keeps its previous value.
			if (dayOfYear >= weatherData[i].MinDay && dayOfYear < weatherData[i].MaxDay)
			{
				weatherIndex = i;
				break;
			}
		}
	}
	//根据当前天气  产生浮动温度
	public void ResetDayTemperature()
	{
		//第几天
		int dayOfYear = (startDayInYearIndex + TimeController.Instance.survivalDayCount) % DayInYear;
		//随机取值
		dayTemperature = (curve.Evaluate(dayOfYear) + Random.Range(-weatherData[weatherIndex].FloatingDegree, weatherData[weatherIndex].FloatingDegree));
		Debug.Log("Day "+ TimeController.Instance.survivalDayCount+" Temperature:" + dayTemperature);
	}
	//根据已经产生的温度，计算 时间点的温度
	public void ResetTimeTemperature()
	{
		int gameTime = TimeController.Instance.GetHTimeInDay();
		// The added term equals 0.025 * h * (24 - h): it is 0 at hours 0 and 24 and peaks at 3.6
		// at hour 12, and hour 6 gives 2.7.
		timeTemperature = dayTemperature + (-0.025f * gameTime * gameTime + 24 * gameTime * 0.025f);
}
}
