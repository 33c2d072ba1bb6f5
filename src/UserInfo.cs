using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

// The logged-in player's account data and the values carried between screens.
public class UserInfo
{
	public static UserInfo GetUserInfo = new UserInfo();

	public string WorkServerIP = string.Empty;
	public string Authorize_id = string.Empty;
	public TTYPE tp;
	public int Gold;
	public int Gold_token;
	public List<uint> favoredList = new List<uint>();

	public string LoginDays = string.Empty;
	public string sign_rewards = string.Empty;
	public bool Quest1Complated = true;
	public bool firstLogin = true;
	// Guests never receive the daily-task reply, so they keep this empty set.
	public DailyQuest DQ = new DailyQuest();

	public bool ifMustUpdate;
	public bool haveNewVersion;

	public UserRole DownLoadUserRole;
	public string buyitemForDownload = string.Empty;
	public string userroleidForDownload = string.Empty;

	public string MoneyId = string.Empty;
	public bool isForShare;
	// 0 = the camera scene was entered from Main, 1 = from the expression screen.
	public uint theSceneId;
	public uint ActionAnimationId;
	public uint ActionPackageId;
	public bool isPlayPackageAnimation;

	// The device id: made once and kept in the persistent data folder.
	public string Serial_number
	{
		get
		{
			string path = Path.Combine(Application.persistentDataPath, "serial_number.txt");
			if (!File.Exists(path))
			{
				File.WriteAllText(path, Guid.NewGuid().ToString("N"));
			}
			return File.ReadAllText(path).Trim();
		}
	}
}
