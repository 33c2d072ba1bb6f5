// Stand-in for ShareSDK's PlatformType: the sign-in and sharing platforms.
namespace cn.sharesdk.unity3d
{
	public enum PlatformType
	{
		SinaWeibo = 1,
		QZone = 6,
		WeChat = 22,
		WeChatMoments = 23,
		QQ = 24
	}
}
