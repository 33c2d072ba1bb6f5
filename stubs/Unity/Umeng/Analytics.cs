// Stand-in for Umeng's Analytics: logs events; the channel id comes from the ChannelId setting in Resources/StartConfig.
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		// "ChannelId=..." in the shipped settings (Resources/StartConfig, key=value lines); "0" when absent.
		public static string ChannelId
		{
			get
			{
				TextAsset asset = Resources.Load("StartConfig") as TextAsset;
				if (asset != null)
				{
					foreach (string line in asset.text.Split('\n'))
					{
						int eq = line.IndexOf('=');
						if (eq > 0 && line.Substring(0, eq).Trim() == "ChannelId") return line.Substring(eq + 1).Trim();
					}
				}
				return "0";
			}
		}

		public static void Event(string eventId)
		{
			Debug.Log("Umeng event " + eventId);
		}

		public static void Event(string eventId, string label)
		{
			Debug.Log("Umeng event " + eventId + " " + label);
		}
	}
}
