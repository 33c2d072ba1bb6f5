using System;
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;

// Social sign-in and sharing through ShareSDK.
public class ShareSDKManager
{
	public static ShareSDKManager sInstance = new ShareSDKManager();

	// Logs in to the game server as the platform's user.
	public void ThirdPartyLogins(PlatformType type)
	{
		ShareSDK.getUserInfo(type, OnUserInfo);
	}

	private void OnUserInfo(ResponseState state, PlatformType type, Hashtable user, Hashtable error)
	{
		if (state != ResponseState.Success)
		{
			WindowManager.sInstance.Hide("LoadingWindow");
			return;
		}
		TTYPE platform = (TTYPE)Enum.Parse(typeof(TTYPE), type.ToString());
		GetServerDataControler.GDC.Login(UserInfo.GetUserInfo.Serial_number, user["uid"].ToString(), platform, GameObject.Find("CreateAccountWindow"));
	}

	// Shares the role picture (type 0: changeRoleShotImage.png), the expression capture (type 1:
	// expressionShotImage0..count-1.png) or the camera shots (type 2: mianCameraShotImage0..count-1.png)
	// under the title; a share done earns its reward.
	public void Share(int type, int count, string title = "")
	{
		Hashtable content = new Hashtable();
		string[] images = new string[count];
		for (int i = 0; i < count; i++)
		{
			images[i] = GlobalSetting.GetSaveShotPath() + "/" + (type == 0 ? "changeRoleShotImage" : (type == 2 ? "mianCameraShotImage" : "expressionShotImage") + i) + ".png";
		}
		content["title"] = title;
		content["imageArray"] = images;
		ShareSDK.shareContent(PlatformType.WeChatMoments, content, OnShare);
	}

	private void OnShare(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
	{
		if (state == ResponseState.Success)
		{
			AndroidAndIOSManager.sInstance.OnClickShareGetMoney(((int)type).ToString());
		}
	}
}
