using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Extension helpers: number formatting, unix time (seconds, UTC) and transform reset.
/// </summary>
public static class ExtraMethods
{
	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// 1234567 gives "1,234,567".
	/// </summary>
	public static string FormatWithComma(this long value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}

	public static string FormatWithComma(this int value)
	{
		return ((long)value).FormatWithComma();
	}

	public static string FormatWithComma(this float value)
	{
		return value.ToString("#,0.##", CultureInfo.InvariantCulture);
	}

	public static string FormatWithComma(this double value)
	{
		return value.ToString("#,0.##", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Short form, cut (not rounded) to one decimal: 999 gives "999", 12345 "12.3K", 1250000 "1.2M".
	/// </summary>
	public static string FormatWithSimlify(this long value)
	{
		long abs = Math.Abs(value);
		if (abs < 1000)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		long unit = abs < 1000000 ? 1000 : abs < 1000000000 ? 1000000 : 1000000000;
		string suffix = unit == 1000 ? "K" : unit == 1000000 ? "M" : "B";
		double shown = Math.Truncate((double)value * 10 / unit) / 10;
		return shown.ToString("0.#", CultureInfo.InvariantCulture) + suffix;
	}

	public static string FormatWithSimlify(this int value)
	{
		return ((long)value).FormatWithSimlify();
	}

	/// <summary>
	/// Local times are converted to UTC first; unspecified ones count as UTC.
	/// </summary>
	public static int ToUnixTime(this DateTime time)
	{
		if (time.Kind == DateTimeKind.Local)
		{
			time = time.ToUniversalTime();
		}
		return (int)((time.Ticks - epoch.Ticks) / TimeSpan.TicksPerSecond);
	}

	public static DateTime ToDateTime(this int timestamp)
	{
		return epoch.AddSeconds(timestamp);
	}

	public static string formatterTimestampToLocal(this int timestamp)
	{
		return timestamp.ToDateTime().ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// True when the two times fall on different (UTC) days.
	/// </summary>
	public static bool IsNewDay(this int timestamp, int lastTimestamp)
	{
		return timestamp.ToDateTime().Date != lastTimestamp.ToDateTime().Date;
	}

	/// <summary>
	/// A duration in seconds as Formatter.FormatTime gives it.
	/// </summary>
	public static string FormatTime(this int seconds, bool full = true)
	{
		return Formatter.FormatTime(seconds, full);
	}

	public static void Reset(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
}
