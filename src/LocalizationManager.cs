using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Looks words up in the word table Words.txt (key=word a line) that ships with the game.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	private static LocalizationManager current;
	public static LocalizationManager instance
	{
		get
		{
			if (current == null)
			{
				current = FindObjectOfType(typeof(LocalizationManager)) as LocalizationManager;
			}
			if (current == null)
			{
				GameObject obj = new GameObject("LocalizationManager");
				current = obj.AddComponent(typeof(LocalizationManager)) as LocalizationManager;
			}
			return current;
		}
		private set { }
	}

	private Dictionary<string, string> words;

	/// <summary>
	/// The word for key, or the key itself where the table has none.
	/// </summary>
	public string GetWord(string key)
	{
		if (words == null)
		{
			words = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Words.txt")))
			{
				int split = line.IndexOf('=');
				if (split > 0)
				{
					words[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
		}
		string word;
		return words.TryGetValue(key, out word) ? word : key;
	}
}
