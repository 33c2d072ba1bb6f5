/*
 * Singleton MonoBehaviour, stored in sInstance in Awake, whose public methods pass platform events
 * on to other managers. They change application state through ApplicationStateManager, send server
 * requests through GetServerDataControler.GDC, hide windows through WindowManager, share through
 * ShareSDKManager, and send messages to the assigned window object. Start immediately switches the
 * application to AS_Login. The payment callbacks record each trade number in
 * StartConfig.AlipayIdArray and save it, so a repeated number produces only one server request.
 */
using UnityEngine;
using System.Runtime.InteropServices;
/**-----------------------------------------------------
 * 该脚本作用：管理IOS相关的东西
 * ----------------------------------------------------
 */
public class AndroidAndIOSManager : MonoBehaviour
{
	/// <summary>
	/// Receiver of the SendMessage calls in OnStartLoadingPicture, OnSelectedPicturePath and
	/// ThePhoneOwnApp; it must be assigned in the inspector, or those calls throw a
	/// NullReferenceException.
	/// </summary>
	public GameObject window;

	/// <summary>
	/// "__Internal" binds these entry points to native code linked into the app binary itself, as
	/// Unity does for statically linked iOS plugins.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _playVideo();

	[DllImport("__Internal")]
	private static extern void _snapshotpicture();

	[DllImport ("__Internal")]
	private static extern void _Peopleshare();
	
	[DllImport ("__Internal")]
	private static extern void _CameraShare();
	
	[DllImport ("__Internal")]
	private static extern void _SavePhoto(string fileName);
	
	[DllImport ("__Internal")]
	private static extern void _SetCameraAutoFocus();
	
	[DllImport ("__Internal")]
	private static extern void _SendBuyMoneyMessage(string BuyType);
	
	[DllImport ("__Internal")]
	private static extern void _MakeLongPicture(string title,string ImageCount,string RoleName,string RoleId);
	
	[DllImport ("__Internal")]
	private static extern void _IsInstalltheclient(string type);
	
	[DllImport ("__Internal")]
	private static extern void _openPhotoLibrary(string type);
	
	[DllImport("__Internal")]
	private static extern void _InstallAppName(string type);
	/// <summary>
	/// Awake overwrites this, so the last instance to awake is the one other scripts reach.
	/// </summary>
	public static AndroidAndIOSManager sInstance = null;
	private void Awake()
	{
		sInstance = this;
	}
	
	void Start () 
	{

		ActivatePlayVideo();
	}

	public void ActivatePlayVideo()//激活播放视频
	{
		// Because Start calls this, the application enters AS_Login on the object's first frame.
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Login);
	}


	
	public void NoticeGenerationHead()
	{

	}

	public void BuyAppStoreSuccess(string result)
	{

		// ShopWindow is looked up by name at call time; GameObject.Find only returns active
		// objects, so the shop window must be open or .gameObject throws.
		GetServerDataControler.GDC.AppStroeResult(result,GameObject.Find("ShopWindow").gameObject,UserInfo.GetUserInfo.MoneyId.ToString());



	}

	public void SaveImageToPictureFiles(string fileName)
	{


	}
	public void ChangeRoleShare()
	{	
		ShareSDKManager.sInstance.Share(0, 1);
	}
	
	public void OnMainCameraShare(string title,string ImageCount,string RoleName,string RoleId)
	{
		// int.Parse throws FormatException on non-numeric text (for example "3" gives 3, "x"
		// throws); RoleName and RoleId are not passed on.
		ShareSDKManager.sInstance.Share(2, int.Parse(ImageCount), title);
	}
	
	public void SetCameraFocus()
	{
		
	}
	
	public void OpenThePictureFiles()
	{
	}
	
	/// <summary>
	/// IOS购买豆子的途径
	/// </summary>
	public void SendBuyMoneyMessage(string type)
	{

		Debug.Log(type);
	}

	public void AskThePhoneInstallThirdLoadAppName()
	{

	}
		
	public void IsQQandWX(string type)
	{	

	}
	
	public void IsNoQQandWX()
	{

		WindowManager.sInstance.Hide("LoadingWindow");
	}
	
	
	/// <summary>
	/// 微博登陆请注意！请注意！！微博登陆请注意！微博登陆请注意到
	/// </summary>
	public void LoginThroughWeibo()
	{	
			
	}
	
	private void AndroidLoginThroughWeibo()
	{
	
	}
	
	private void AppleLoginThroughWeibo()
	{
	}
	
	/// <summary>
	/// QQ登陆
	/// </summary>
	public void LoginThroughQq()
	{	
		
	}
	
	private void AndroidLoginThroughQq()
	{
		
	}
	
	private void AppleLoginThroughQq()
	{
	}

	public void CleanTheMemory()
	{
		CoroutineProvider.sInstance.MyCleanTheMemory();
	}




	/*错误的*/
	public void BuyAppStoreFailed()
	{
		WindowManager.sInstance.Hide("BuyLoadingWindow");
	}
	
	
	public void OnStartLoadingPicture()
	{
		window.SendMessage("ShowLoadingWindow");
	}
	
	public void OnSelectedPicturePath(string result)
	{
		window.SendMessage("SetFreeBackground",result);

	}

	public void PaymentSuccess(string tradeNo)
	{
		// An already recorded trade number is ignored, so two callbacks with "T1" send one
		// request. SaveFile runs after the add, so the saved list includes the new number.
		if(!StartConfig.AlipayIdArray.Contains(tradeNo))
		{

			StartConfig.AlipayIdArray.Add(tradeNo);

			GetServerDataControler.GDC.AlipayResultRequest(GameObject.Find("ShopWindow").gameObject,tradeNo);
			
			StartConfig.SaveFile();
		}
	}
	
	public void PaymentUnsure(string tradeNo)
	{
		// Handled the same way as a success, so an uncertain result is also sent to the server
		// once per trade number.
		if(!StartConfig.AlipayIdArray.Contains(tradeNo))
		{
			StartConfig.AlipayIdArray.Add(tradeNo);

			GetServerDataControler.GDC.AlipayResultRequest(GameObject.Find("ShopWindow").gameObject,tradeNo);
		
			StartConfig.SaveFile();
		}
	}
	
	public void PaymentFail(string tradeNo)
	{
		WindowManager.sInstance.Hide("BuyLoadingWindow");
	}
	
	public void OnClickShareGetMoney(string platformType)
	{

		GetServerDataControler.GDC.ShareGetMoney(platformType);
		
		// ShareGetMoney runs for every state. A mission-complete request follows only in these
		// three states, with ids "2", "3" and "4"; any other state gets nothing more.
		switch (ApplicationStateManager.sInstance.CurrentState)
		{
		case ApplicationState.AS_ChangeRole:
		{
			GetServerDataControler.GDC.MessionComplete(GameObject.Find("ChangeRoleWindow").gameObject,"2");

			break;
		}

		case ApplicationState.AS_Expression:
		{
		
			GetServerDataControler.GDC.MessionComplete(GameObject.Find("ExpressionNewWindow").gameObject,"3");

			break;
		}

		case ApplicationState.AS_AndroidSharePicture:
		{

			GetServerDataControler.GDC.MessionComplete(GameObject.Find("AndroidSharePictureWindow").gameObject,"4");
			
			break;
		}
		}
	}
	
	
	
	
	public void SkipTheVideo(string temp)
	{	
	

	}
	public void ChangeRoleCancelShare(string temp)
	{
	}

	public void OnMainCameraShareFunction(string isOK)
	{

		// The isOK argument is ignored; a fixed file name is always used.
		SaveImageToPictureFiles("mianCameraShotImage.png");


	}

	public void CloseTheLoading(string isOK)
	{
		// Find returns null when the window is inactive or missing, and obj.SendMessage would then
		// throw.
		GameObject obj=GameObject.Find("ExpressionNewWindow");
		
		obj.SendMessage("SetAllButtonEnable");
		
	}

	public void ThePhoneOwnApp(string name)
	{
		
		window.SendMessage("ShowTheButton",name);
	}


	
	private void AppleSkipTheVideo()
	{


		// The UI camera is re-enabled before returning to the login state.
		UICamera.mainCamera.enabled=true;
		Debug.Log("苹果跳过视频");
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Login);
	}
	
	private void AndroidSkipTheVideo()
	{

		UICamera.mainCamera.enabled=true;
		Debug.Log("安卓跳过视频");
		
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Login);
	}
	
	private void AppleChangeRoleCancelShare()
	{

		// Cancelling the share returns to the main state rather than staying in the role screen.
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
	}
	
	private void AndroidChangeRoleCancelShare()
	{

		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
	}

}
