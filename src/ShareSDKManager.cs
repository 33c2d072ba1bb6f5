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

	// Shares the expression capture (type 1: expressionShotImage0..count-1.png) or the camera shots (type 2:
	// mianCameraShotImage0..count-1.png); a share done earns its reward.
	public void Share(int type, int count)
	{
		Hashtable content = new Hashtable();
		content["imagePath"] = GlobalSetting.GetSaveShotPath() + (type == 2 ? "/mianCameraShotImage0.png" : "/expressionShotImage0.png");
		content["imageCount"] = count;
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
