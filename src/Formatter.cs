using System.Collections.Generic;

/// <summary>
/// Durations in seconds as text. FormatTime gives a clock "hh:mm:ss" (with "Nd " in front from
/// one day on); with full it gives units instead ("1d 2h 3m 4s", zero parts left out).
/// FormatTime1 gives the units too, only the two largest without full ("6m", "1h 30m").
/// </summary>
public static class Formatter
{
	public static string FormatTime(long seconds, bool full = true)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		if (full)
		{
			return Units(seconds, 4);
		}
		long days = seconds / 86400;
		string clock = string.Format("{0:00}:{1:00}:{2:00}", seconds % 86400 / 3600, seconds % 3600 / 60, seconds % 60);
		return days > 0 ? days + "d " + clock : clock;
	}

	public static string FormatTime1(long seconds, bool full = true)
	{
		return Units(seconds < 0 ? 0 : seconds, full ? 4 : 2);
	}

	private static string Units(long seconds, int maxParts)
	{
		long[] sizes = { 86400, 3600, 60, 1 };
		string[] names = { "d", "h", "m", "s" };
		List<string> parts = new List<string>();
		for (int i = 0; i < sizes.Length && parts.Count < maxParts; i++)
		{
			long n = seconds / sizes[i];
			seconds %= sizes[i];
			if (n > 0)
			{
				parts.Add(n + names[i]);
			}
		}
		return parts.Count == 0 ? "0s" : string.Join(" ", parts.ToArray());
	}
}
