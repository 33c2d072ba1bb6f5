using System.IO;
using UnityEngine;

// Resource folders of the atlases and the folder of saved pictures.
public static class GlobalSetting
{
	public static string ToolsAtlasResources = "Atlas/Tools/";
	public static string IconAtlasResources = "Atlas/Icon/";
	public static string RoleAtlasResources = "Atlas/Role/";
	public static string EffectAtlasResources = "Atlas/Effect/";

	public static string GetSaveShotPath()
	{
		string path = Path.Combine(Application.persistentDataPath, "ScreenShot");
		Directory.CreateDirectory(path);
		return path;
	}
}
