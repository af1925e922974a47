using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized strings, read from the `key:<tab>value` lines of the string files in Resources.
/// </summary>
public class Local
{
	static readonly string[] files = { "Strings", "Strings_Awards" };

	private static Local instance;

	/// <summary>
	/// The string table; loaded on first use.
	/// </summary>
	public static Local STR
	{
		get
		{
			if (instance == null) {
				instance = new Local();
				foreach (string file in files) {
					instance.Read(file);
				}
			}
			return instance;
		}
	}

	private Dictionary<string, string> strings = new Dictionary<string, string>();

	/// <summary>
	/// The text of key, or the key itself when the files lack it.
	/// </summary>
	public string this[string key]
	{
		get
		{
			string text;
			return strings.TryGetValue(key, out text) ? text : key;
		}
	}

	public bool ContainsKey(string key)
	{
		return strings.ContainsKey(key);
	}

	void Read(string file)
	{
		TextAsset asset = Resources.Load(file, typeof(TextAsset)) as TextAsset;
		foreach (string line in asset.text.Split('\n')) {
			int split = line.IndexOf(":\t");
			if (split > 0) {
				strings[line.Substring(0, split).Trim()] = line.Substring(split + 2).TrimEnd('\r');
			}
		}
	}
}
