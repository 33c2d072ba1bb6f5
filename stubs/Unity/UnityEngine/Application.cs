// Stand-in for the Unity engine's Application: an Android player; Quit tells the host (Player) to stop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool runInBackground { get; set; }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit()
		{
			if (Player.QuitRequested) return;
			foreach (MonoBehaviour b in Player.Behaviours(false)) b.Call("OnApplicationQuit");
			Player.QuitRequested = true;
		}

		/// <summary>
		/// Nothing is asked and HasUserAuthorization is always true; in Unity the answer depends on
		/// the user's choice.
		/// </summary>
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
		public static bool HasUserAuthorization(UserAuthorization mode) { return true; }
	}
}
