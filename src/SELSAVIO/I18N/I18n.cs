using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SELSAVIO.I18N
{
	/// <summary>
	/// Localized strings of the current language, keyed by S_KEY of the localization table. A
	/// missing key gives the key itself; "{name}" in a string takes args["name"].
	/// </summary>
	public static class I18n
	{
		public static string lang = "en";

		private static Dictionary<string, string> strings = new Dictionary<string, string>();

		private static readonly Regex placeholder = new Regex(@"\{([A-Za-z_][A-Za-z0-9_.]*)\}");

		public static void Init(Dictionary<string, string> dictionary)
		{
			strings = dictionary ?? new Dictionary<string, string>();
		}

		public static bool Contain(string key)
		{
			return key != null && strings.ContainsKey(key);
		}

		public static string T(string key)
		{
			return T(key, null);
		}

		public static string T(string key, IDictionary<string, object> args)
		{
			if (key == null)
			{
				return string.Empty;
			}
			string text;
			if (!strings.TryGetValue(key, out text) || text == null)
			{
				return key;
			}
			text = text.Replace("\\n", "\n");
			if (args == null || args.Count == 0)
			{
				return text;
			}
			return placeholder.Replace(text, m =>
			{
				object value;
				return args.TryGetValue(m.Groups[1].Value, out value) ? System.Convert.ToString(value) : m.Value;
			});
		}
	}
}
