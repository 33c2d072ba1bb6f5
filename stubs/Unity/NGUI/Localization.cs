// Stand-in for NGUI's Localization: strings by key from the text asset Resources/Localization, lines "key = value".
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> mDictionary;
	static TextAsset mAsset;

	// Lines "key = value" (split at the first '='; blank lines and lines starting with '#' are skipped; "\n" in a value is a line break).
	// Read again when the resources have been reloaded.
	public static Dictionary<string, string> dictionary
	{
		get
		{
			TextAsset asset = Resources.Load("Localization") as TextAsset;
			if (mDictionary == null || asset != mAsset)
			{
				mAsset = asset;
				mDictionary = new Dictionary<string, string>();
				if (asset != null)
				{
					foreach (string raw in asset.text.Split('\n'))
					{
						string line = raw.Trim();
						int eq = line.IndexOf('=');
						if (line.Length == 0 || line.StartsWith("#") || eq <= 0) continue;
						mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
					}
				}
			}
			return mDictionary;
		}
	}

	// The string for the key, or the key itself where none is known.
	public static string Get(string key)
	{
		string val;
		if (key != null && dictionary.TryGetValue(key, out val)) return val;
		return key;
	}
}
