// The app's analytics events, sent through Umeng.
public class UmengSDKManager
{
	public static UmengSDKManager sInstance = new UmengSDKManager();

	public void SendStart(string name)
	{
		Umeng.Analytics.Event(name);
	}
}
