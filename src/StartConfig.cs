/*
 * Every public member reaches Load first, directly or through GetStartData or AlipayIdArray, and
 * Load reads both files only once. Lookups try the player's values before the shipped ones. Writes
 * change only the player dictionary, and SaveFile rewrites the player file from it, with the
 * pending Alipay list folded in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The app's settings: the shipped Resources/StartConfig.txt ("key=value" lines) overridden by the
// player's values in <persistentDataPath>/StartConfig.txt. Read on first use.
public static class StartConfig
{
	private static Dictionary<string, string> shipped;
	private static Dictionary<string, string> player;
	private static List<string> alipayIds;

	private static string PlayerFile
	{
		get { return Path.Combine(Application.persistentDataPath, "StartConfig.txt"); }
	}

	private static void Load()
	{
		if (player != null)
		{
			return;
		}
		TextAsset asset = Resources.Load("StartConfig") as TextAsset;
		shipped = Parse(asset != null ? asset.text : string.Empty);
		player = Parse(File.Exists(PlayerFile) ? File.ReadAllText(PlayerFile) : string.Empty);
		// An unset key splits into one empty id, which the filter drops, giving an empty list.
		// From here on this list, not the dictionary, holds the pending ids.
		alipayIds = GetStartData("AlipayIdArray").Split(',').Where(id => id != string.Empty).ToList();
	}

	/// <summary>
	/// Each line is split at its first '=', so "a=b=c" gives key "a" and value "b=c". Lines without
	/// a key are skipped, Trim drops a trailing "\r", and a repeated key keeps its last value.
	/// </summary>
	private static Dictionary<string, string> Parse(string text)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string line in text.Split('\n'))
		{
			int i = line.IndexOf('=');
			if (i > 0)
			{
				values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
		}
		return values;
	}

	public static string GetStartData(string key)
	{
		Load();
		string value;
		if (player.TryGetValue(key, out value) || shipped.TryGetValue(key, out value))
		{
			return value;
		}
		// The one-time flags ("isFirstPlay", "isfirstYindao", ...) start unset.
		return key.StartsWith("isfirst", StringComparison.OrdinalIgnoreCase) ? "0" : string.Empty;
	}

	public static void SetStartData(string key, string value)
	{
		Load();
		player[key] = value;
		SaveFile();
	}

	public static string TheMainBackground
	{
		get { return GetStartData("TheMainBackground"); }
		// The new value reaches the file only on the next SetStartData or SaveFile.
		set { Load(); player["TheMainBackground"] = value; }
	}

	// Alipay trades paid but not yet confirmed by the server.
	public static List<string> AlipayIdArray
	{
		get { Load(); return alipayIds; }
	}

	// The pending trade the main screen asks the server about.
	public static string tempAlipayString
	{
		get { return AlipayIdArray.Count > 0 ? AlipayIdArray[0] : string.Empty; }
	}

	public static void AlipayArrayRemove(string id)
	{
		AlipayIdArray.Remove(id);
		SaveFile();
	}

	public static void SaveFile()
	{
		Load();
		player["AlipayIdArray"] = string.Join(",", alipayIds);
		// Only the player's values are written, so the shipped defaults never enter this file.
		File.WriteAllText(PlayerFile, string.Concat(player.Select(p => p.Key + "=" + p.Value + "\n")));
	}
}
