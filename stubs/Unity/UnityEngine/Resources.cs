// Stand-in for the Unity engine's Resources: text assets, blank textures and prefab files under Player.ResourcesRoot.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A GameObject is the prefab file <path>.prefab; a TextAsset <path>.xml or .txt; a texture is a
		// blank placeholder (its size from <path>.png where there is one). Null when nothing fits.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Player.ResourcesRoot, path), name = Path.GetFileName(path);
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
				return Cached("prefab:" + path, () => Prefab.Load(file + ".prefab", name));
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".xml", ".txt" })
					if (File.Exists(file + ext)) return Cached("text:" + path, () => new TextAsset(name, File.ReadAllText(file + ext)));
			if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
				return Cached("texture:" + path, () =>
				{
					var t = new Texture2D(256, 256) { name = name };
					if (File.Exists(file + ".png")) t.LoadImage(File.ReadAllBytes(file + ".png"));
					return t;
				});
			return null;
		}

		static Object Cached(string key, Func<Object> load)
		{
			if (!loaded.TryGetValue(key, out Object o) || !o) loaded[key] = o = load();
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void Clear() { loaded.Clear(); }
	}
}
