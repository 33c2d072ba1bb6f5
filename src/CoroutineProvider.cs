/*
 * Singleton, set in Awake, that holds shared flags and UI references. Other code calls its helpers
 * for timeout handling, unloading assets one frame later, and navigation buttons that send a Umeng
 * event before changing state.
 */
using UnityEngine;
using System.Collections;
/**-----------------------------------------------------
 * 该脚本作用：处理协程基类
 * ----------------------------------------------------
 */
public class CoroutineProvider : MonoBehaviour
{
	public GameObject threeButtonPanel;


	public GameObject threeButtonPanelPrefab;

	public Transform threeButtonPanelParent;

	public bool isNewPlayer=false;

	public bool isGoToMoneyShop=false;

	public PartVersion nowThePart=PartVersion.theA4comic;

	public string buildVersion=string.Empty;
	
	public static CoroutineProvider sInstance=null;
	void Awake()
	{
		sInstance=this;
	}
		
	void Start () 
	{

	}

	public void SetOverTimeBreak()
	{
		// The flag is set before ErrorWork runs, so HttpServerHelper already reads as timed out.
		HttpServerHelper.HSH.isOverTime=true;
		GetServerDataControler.GDC.ErrorWork("Over Time","get");
	}




	
	public void MyCleanTheMemory()
	{
		// Started by name, so StopCoroutine("CleanTheMemory") can cancel it.
		StartCoroutine("CleanTheMemory");
	}
	
	private IEnumerator CleanTheMemory()
	{		
		// Waits one frame so objects destroyed this frame are gone before UnloadUnusedAssets runs.
		yield return null;	
		/*---释放资源---*/
		Resources.UnloadUnusedAssets();
	}
	
	
	public void ShowOrHideThreeButton(ApplicationState state)
	{
	}




	public void GoToHome(GameObject go)
	{
		UmengSDKManager.sInstance.SendStart("Home");
		Debug.Log("点击了返回主界面");
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
	}
	
	public void GoToGame(GameObject go)
	{
		// Sends the event and logs, but changes no state.
		UmengSDKManager.sInstance.SendStart("GameMain");
		Debug.Log("点击了进入游戏界面");
	}
		
	public void GoToSet(GameObject go)
	{
		UmengSDKManager.sInstance.SendStart("RoleManager");
		Debug.Log("点击了人物角色管理");
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_RoleManager);
	}

	
}
