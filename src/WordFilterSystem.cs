using System.Collections.Generic;
using System.Text;

/// <summary>
/// The banned words of the GDS_filter_char table. Matching ignores case. isSensitive with code 0
/// checks text as it is; any other code (a name being chosen) also checks it with spaces and
/// punctuation removed, so a banned word cannot be hidden by spacing it out.
/// </summary>
public class WordFilterSystem
{
	private static WordFilterSystem ins;

	private readonly List<string> words = new List<string>();

	public static WordFilterSystem Ins
	{
		get
		{
			if (ins == null)
			{
				ins = new WordFilterSystem();
			}
			return ins;
		}
	}

	public void AddWord(string word)
	{
		word = word == null ? string.Empty : word.Trim().ToLowerInvariant();
		if (word.Length > 0 && !words.Contains(word))
		{
			words.Add(word);
		}
	}

	public bool isSensitive(string text, int code = 0)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		string lower = text.ToLowerInvariant();
		string compact = code != 0 ? LettersOnly(lower) : null;
		foreach (string word in words)
		{
			string compactWord = compact != null ? LettersOnly(word) : string.Empty;
			if (lower.Contains(word) || (compactWord.Length > 0 && compact.Contains(compactWord)))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each banned word found in the text becomes as many '*' as it has characters.
	/// </summary>
	public string replaceSensitive(string text, int code = 0)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		StringBuilder result = new StringBuilder(text);
		string lower = text.ToLowerInvariant();
		foreach (string word in words)
		{
			for (int i = lower.IndexOf(word, System.StringComparison.Ordinal); i >= 0; i = lower.IndexOf(word, i + word.Length, System.StringComparison.Ordinal))
			{
				for (int j = i; j < i + word.Length; j++)
				{
					result[j] = '*';
				}
			}
		}
		return result.ToString();
	}

	private static string LettersOnly(string text)
	{
		StringBuilder result = new StringBuilder();
		foreach (char ch in text)
		{
			if (char.IsLetterOrDigit(ch))
			{
				result.Append(ch);
			}
		}
		return result.ToString();
	}
}
