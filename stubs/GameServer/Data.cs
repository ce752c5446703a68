// Stand-in game server: the repository's Resources folder (design tables as CSV, Json/version).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Data
	{
		/// <summary>The Resources folder: env GAME_RESOURCES, else the nearest one above the working, program or source folder.</summary>
		public static readonly string Resources = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Find(Here());
		static readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

		static string Here([System.Runtime.CompilerServices.CallerFilePath] string file = "") { return Path.GetDirectoryName(file); }

		static string Find(string source)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, source })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources", "GDS"))) return Path.Combine(d.FullName, "Resources");
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}

		public static string GdsFile(string table) { return Path.Combine(Resources, "GDS", table + ".csv"); }

		/// <summary>The rows of a design table (e.g. "GDS_buildings"), each a column → text map; empty if absent.</summary>
		public static List<Dictionary<string, string>> Table(string table)
		{
			lock (tables)
			{
				List<Dictionary<string, string>> rows;
				if (tables.TryGetValue(table, out rows)) return rows;
				rows = new List<Dictionary<string, string>>();
				if (File.Exists(GdsFile(table)))
				{
					List<string[]> lines = ParseCsv(File.ReadAllText(GdsFile(table)));
					for (int i = 1; i < lines.Count; i++)
						rows.Add(lines[0].Select((c, j) => (c, j)).ToDictionary(c => c.c, c => c.j < lines[i].Length ? lines[i][c.j] : ""));
				}
				return tables[table] = rows;
			}
		}

		/// <summary>The first row whose column equals all the given values, or null.</summary>
		public static Dictionary<string, string> Row(string table, params (string col, object value)[] match)
		{
			return Table(table).FirstOrDefault(r => match.All(m => r.ContainsKey(m.col) && r[m.col] == m.value.ToString()));
		}

		public static int Int(Dictionary<string, string> row, string col, int def = 0)
		{
			double v;
			return row != null && row.ContainsKey(col) && double.TryParse(row[col], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? (int)v : def;
		}

		/// <summary>Table name → version: Resources/Json/version when present, else every CSV in Resources/GDS at version 1.</summary>
		public static Dictionary<string, int> Versions()
		{
			foreach (string ext in new[] { "", ".json", ".txt" })
			{
				string f = Path.Combine(Resources, "Json", "version" + ext);
				if (File.Exists(f)) return JObject.Parse(File.ReadAllText(f))["gds"].ToObject<Dictionary<string, int>>();
			}
			string dir = Path.Combine(Resources, "GDS");
			return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.csv").ToDictionary(Path.GetFileNameWithoutExtension, f => 1) : new Dictionary<string, int>();
		}

		/// <summary>CSV with quoted fields ("" inside quotes is a quote).</summary>
		public static List<string[]> ParseCsv(string text)
		{
			var rows = new List<string[]>();
			var row = new List<string>();
			var cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"') cell.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
					else quoted = false;
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					row.Add(cell.ToString()); cell.Clear();
					if (row.Count > 1 || row[0] != "") rows.Add(row.ToArray());
					row.Clear();
				}
				else cell.Append(c);
			}
			row.Add(cell.ToString());
			if (row.Count > 1 || row[0] != "") rows.Add(row.ToArray());
			return rows;
		}
	}
}
