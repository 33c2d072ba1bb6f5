// Stand-in for ShareSDK's Unity API: a local sign-in and sharing service that answers at once (synchronously).
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public delegate void AuthResultEvent(ResponseState state, PlatformType type, Hashtable error);
	public delegate void GetUserInfoResultEvent(ResponseState state, PlatformType type, Hashtable user, Hashtable error);
	public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public class ShareSDK
	{
		// The local user id for a platform: "<platform in lower case>_user_<8 hex digits stable for this machine>".
		public static string UserId(PlatformType type)
		{
			uint h = 2166136261;
			foreach (char c in System.Environment.MachineName) h = (h ^ c) * 16777619;
			return type.ToString().ToLowerInvariant() + "_user_" + h.ToString("x8");
		}

		public static void open(string appKey)
		{
			Debug.Log("ShareSDK open " + appKey);
		}

		public static void close()
		{
			Debug.Log("ShareSDK close");
		}

		public static void authorize(PlatformType type, AuthResultEvent resultHandler)
		{
			Debug.Log("ShareSDK authorize " + type + ": " + UserId(type));
			if (resultHandler != null) resultHandler(ResponseState.Success, type, null);
		}

		// The signed-in user holds "uid" and "nickname".
		public static void getUserInfo(PlatformType type, GetUserInfoResultEvent resultHandler)
		{
			Hashtable user = new Hashtable();
			user["uid"] = UserId(type);
			user["nickname"] = type + " user";
			Debug.Log("ShareSDK getUserInfo " + type + ": " + user["uid"]);
			if (resultHandler != null) resultHandler(ResponseState.Success, type, user, null);
		}

		// content: "title", "content", "imageArray" (the pictures' paths), "url"... (any keys); the title and
		// pictures are logged; answered with success and the content.
		public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
		{
			Debug.Log("ShareSDK share to " + type + ": \"" + content["title"] + "\" " + string.Join(" ", content["imageArray"] as string[] ?? new string[0]));
			if (resultHandler != null) resultHandler(ResponseState.Success, type, content, null, true);
		}
	}
}
