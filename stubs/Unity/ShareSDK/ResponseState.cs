// Stand-in for ShareSDK's ResponseState: how a sign-in or share request ended.
namespace cn.sharesdk.unity3d
{
	public enum ResponseState { Success, Fail, Cancel }
}
