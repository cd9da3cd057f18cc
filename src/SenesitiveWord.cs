using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Blocked-word check on the plain word list SensitiveWords.txt (one word a line) shipped beside
/// the program; the list is read at first use.
/// </summary>
public static class SenesitiveWord
{
	private static List<string> blockWords;

	public static bool HasBlockWords(string text)
	{
		if (blockWords == null)
		{
			blockWords = new List<string>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "SensitiveWords.txt")))
			{
				string word = line.Trim().ToLowerInvariant();
				if (word.Length > 0)
				{
					blockWords.Add(word);
				}
			}
		}
		string lowerText = text.ToLowerInvariant();
		for (int i = 0; i < blockWords.Count; i++)
		{
			if (lowerText.Contains(blockWords[i]))
			{
				return true;
			}
		}
		return false;
	}

	public static string RemoveChar(string text, string[] chars)
	{
		for (int i = 0; i < chars.Length; i++)
		{
			text = text.Replace(chars[i], string.Empty);
		}
		return text;
	}
}
