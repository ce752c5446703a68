using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace SELSAVIO.Loader
{
	/// <summary>
	/// Reads a design table: the first CSV row names the columns, each a public field of the
	/// class given to defineColumns; every later row becomes one object. Headers that name no
	/// field are skipped; an empty cell gives a string field "" and leaves any other field as it is.
	/// </summary>
	public class CSVMap
	{
		private Dictionary<string, FieldInfo> columns = new Dictionary<string, FieldInfo>();

		public void defineColumns(Type type)
		{
			columns = new Dictionary<string, FieldInfo>();
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				columns[field.Name] = field;
			}
		}

		public List<T> loadCsvFromFile<T>(string resourcesPath)
		{
			TextAsset asset = Resources.Load<TextAsset>(resourcesPath);
			if (asset == null)
			{
				Debug.LogError("CSV not found: " + resourcesPath);
				return new List<T>();
			}
			return loadCsvFromString<T>(asset.text);
		}

		public List<T> loadCsvFromString<T>(string content)
		{
			List<T> result = new List<T>();
			List<List<string>> rows = Parse(content ?? string.Empty);
			if (rows.Count == 0)
			{
				return result;
			}
			FieldInfo[] fields = rows[0].ConvertAll(h => { FieldInfo f; columns.TryGetValue(h.Trim(), out f); return f; }).ToArray();
			for (int i = 1; i < rows.Count; i++)
			{
				List<string> row = rows[i];
				if (row.Count == 1 && row[0].Trim().Length == 0)
				{
					continue;
				}
				T item = Activator.CreateInstance<T>();
				for (int c = 0; c < fields.Length; c++)
				{
					string cell = c < row.Count ? row[c] : string.Empty;
					if (fields[c] != null && (cell.Length > 0 || fields[c].FieldType == typeof(string)))
					{
						fields[c].SetValue(item, Convert(cell, fields[c].FieldType));
					}
				}
				result.Add(item);
			}
			return result;
		}

		private static object Convert(string cell, Type type)
		{
			if (type == typeof(string))
			{
				return cell;
			}
			cell = cell.Trim();
			if (cell.Length == 0)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, cell, true);
			}
			if (type == typeof(bool))
			{
				return cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase);
			}
			if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte))
			{
				long whole;
				if (!long.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
				{
					whole = (long)double.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
				}
				return System.Convert.ChangeType(whole, type, CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Splits CSV text into rows of cells. A quoted cell may hold commas, line breaks and doubled
		/// quotes; a leading byte-order mark is dropped.
		/// </summary>
		private static List<List<string>> Parse(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
			for (int i = start; i < text.Length; i++)
			{
				char ch = text[i];
				if (quoted)
				{
					if (ch != '"')
					{
						cell.Append(ch);
					}
					else if (i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else if (ch == '"')
				{
					quoted = true;
				}
				else if (ch == ',')
				{
					row.Add(cell.ToString());
					cell.Length = 0;
				}
				else if (ch == '\r' || ch == '\n')
				{
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					row.Add(cell.ToString());
					cell.Length = 0;
					rows.Add(row);
					row = new List<string>();
				}
				else
				{
					cell.Append(ch);
				}
			}
			if (cell.Length > 0 || row.Count > 0)
			{
				row.Add(cell.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
