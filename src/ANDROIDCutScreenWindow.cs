/*
 * Runs a photo screen that shows a live device camera feed, a chosen background sprite or a picked
 * image, with posed character roles and placed bubble or decoration tools on top, and hands off to
 * a screenshot capture. Start connects the menu callbacks, builds the expression grid, adds the
 * current role, starts the camera and builds the buy dialog, in that order. tempDeleteRole holds
 * the current selection, which Delete removes, SetDepth raises and random animation targets.
 * DisplayRoleList, toolsList and allPanelList must change together, so any role or tool added or
 * removed is added to or removed from its own list and from allPanelList. nowTheGoodsDisplayType
 * is set by the last menu button that opened the menu, and it decides how goods clicks, buy
 * dialogs, purchase requests and purchase results are handled. Adding a role runs OnClickChange,
 * then the tween callback AfterTweenFinishedFunction, then preview rebuilds, and ends with
 * OnClickSureRole or OnClickCancelRole.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidCutScreenWindow : IWindow {
	// 自定义枚举类
	public enum DisplayGoodsType
	{
		theNull,			// 物品展示种类为 空
		theTitleMenu,		// 物品展示种类为 聊天泡订阅
		theExpMenu,			// 物品展示种类为 表情挂件订阅
		theBGMenu,			// 物品展示种类为 背景订阅
	}
	
	/// <summary>
	/// Set only when a menu button opens the menu; theNull until then, in which case goods clicks
	/// and purchases do nothing.
	/// </summary>
	private DisplayGoodsType nowTheGoodsDisplayType;	// 当前点击的菜单类型
	
	public GameObject thePanel;
	public UITexture	videoTexture;
	public UIStretch videoTextureStretch;
	public UISprite BackgroundTexture;
	public UISprite BackgroundTexture2;
	public UITexture	FreeBackgroundTexture;	// 铺满的背景(截图)
	public GameObject cloneRole;				// 克隆出的角色
	public GameObject RoleParent;				// 角色排列的父物体
	public GameObject ButtonParent;				// 按钮的父物体
	public GameObject OtherButtonParent;				// 按钮的父物体
	public BoxCollider BackButtonBoxCollider;
	public BoxCollider ChangeCameraBoxCollider;
	public BoxCollider TitleBoxCollider;
	public BoxCollider DeleteRoleBoxCollider;
	public BoxCollider CameraBoxCollider;
	public BoxCollider AddRoleBoxCollider;
	public UIAnchor peopleRAnchor;
	public GameObject AddRoleButton;
	public GameObject DeleteRoleButton;

	public UIGrid theExpressionGrid;
	public GameObject tempExpItemObject;
	
	public GameObject AddRolePanel;
	public Transform tempRoleParentPanel; 
	public GameObject tempWholeRole;
	
	public GameObject bottomMovePanel;
	public GameObject showRoleAndButtomParentPanel;
	public GameObject backButton;
	public GameObject changeCameraButton;
	public GameObject changeCameraButton2;
	public GameObject BLPointAnchor;
	public GameObject TRPointAnchor;
	public GameObject downBackground;
	public GameObject upBackground;
	
	public	UILabel		titleLabel;					//本地图片的标题
	public GameObject inputTitleLabel;
	
	public CameraMenuController MenuParent;
	public GameObject toolsBubblePrefab;			// 工具聊天泡预设件
	public GameObject toolsExpPrefab;				// 工具饰品预设件
	
	public Transform toolsParent;					// 工具的父物体
	
	/// <summary>
	/// AddOrDeleteButtonDisplay hides the add button once this many roles are shown.
	/// DisplayRoleParentList needs at least this many slots, because AddHuman gives each shown
	/// role a slot of its own.
	/// </summary>
	public int MaxPeopleDisplayNumber = 3;			// 最大人物数量
	/// <summary>
	/// Slot objects that hold shown roles, one role per slot; AddHuman copies a slot's UIPanel
	/// depth onto the role placed in it.
	/// </summary>
	public List<GameObject>	DisplayRoleParentList = new List<GameObject>();
	/// <summary>
	/// Role instances currently shown, in the order they were added; the last entry is the one
	/// selected after a delete or a cancelled add.
	/// </summary>
	private List<GameObject>	DisplayRoleList 	= new List<GameObject>();	// 需要显示的角色
	
	/// <summary>
	/// Single expression actions keyed by animation id; the grid names each cell after that id so
	/// the click handler can parse it back.
	/// </summary>
	private Dictionary<uint, IActionAnimation>	actionList = new Dictionary<uint, IActionAnimation>();  //表情集合
	/// <summary>
	/// Expression packages keyed by package id, which is also the grid cell name that
	/// OnClickExpressionPackage uses as the lookup key.
	/// </summary>
	private Dictionary<string,AnimationPackage> actionPackageList = new Dictionary<string,AnimationPackage>();	//表情组集合
	private List<GameObject>			expriesionButtonList	  = new List<GameObject>();						//表情集合
	
	private UserRole tempUserRole = new UserRole ();
	/// <summary>
	/// Roles the user can pick in the add panel; tempUserRoleNumber indexes into it and wraps at
	/// both ends.
	/// </summary>
	private List<UserRole> roleList;
	/// <summary>
	/// Index of tempUserRole in roleList; it stays 0 if the selected role is not found in Start.
	/// </summary>
	private int tempUserRoleNumber;  //当前显示角色的数量
	
	public GameObject ShowRolePrefab;							//显示角色的父级
	public Transform parentTransform;
	private GameObject ShowParentObj;
	private Transform ShowRoleParent;							//显示角色的父级
	
	/// <summary>
	/// Placed bubble and decoration tools; each entry has a "Bubble" child and an "OtherPanel"
	/// outline group.
	/// </summary>
	private List<GameObject> toolsList = new List<GameObject>();		// 装载工具菜单的容器
	
	private string tempBuyToolsPackageId = String.Empty;				// 当前想购买的工具包的ID
	
	/// <summary>
	/// Panels of every placed role and tool; SetDepth sorts it and hands out depths from 51 upward.
	/// </summary>
	private List<UIPanel> allPanelList = new List<UIPanel>();		// 装载整个UIPanel的容器
	
	/// <summary>
	/// A true flag means the next press of that menu button opens the menu; false means the menu is
	/// open and the press closes it.
	/// </summary>
	private bool isOpenBubbleMenuCell	= true;					// 当前的聊天泡是不是收起来的
	private bool isOpenExpMenuCell		= true;					// 当前的饰品挂件是不是收起来的
	private bool isOpenBackgroundMenuCell	= true;				// 当前的背景是不是收起来的
	
	private	SetPoint	tempSetPoint;							// 装载点预设件的脚本

	private WebCamTexture webCameraTexture;
	/// <summary>
	/// Starts false, so the first BeginCamera picks a back-facing camera; OnClickChangeCamera flips
	/// it.
	/// </summary>
	private bool isFront;
	private bool isFanTransform;
	private bool isPress;

	/// <summary>
	/// Expression picked in the add panel; the preview loops it and AddHuman poses the new role
	/// with it. Null means no pick, and AddHuman then uses the scene default.
	/// </summary>
	private IActionAnimation tempChoosePlayIActionAnimation;
	/// <summary>
	/// Package whose expressions the grid currently shows; OnClickPackageExpression searches it by
	/// animation id.
	/// </summary>
	private AnimationPackage tempChoosePlayAnimationPackage;

	/// <summary>
	/// Preview role in the add panel; it is destroyed and rebuilt on each role or expression change
	/// and destroyed when the panel closes.
	/// </summary>
	private GameObject tempRoleR;								// 添加角色的角色预设件

	/// <summary>
	/// Current selection: a role instance, or a tool root. It is set by AddHuman and by the outline
	/// methods.
	/// </summary>
	private GameObject	tempDeleteRole;							// 可删除的角色
	
	/// <summary>
	/// Wires the menu controller's delegates to this window, points the shared back button at
	/// OnClickBack, and loads the expression and role data that the later steps read.
	/// </summary>
	void Start ()
	{
		MenuParent.OnClickGoods = OnClickGoods;
		MenuParent.OnClickBuyMenu = OnClickBuyMenu;
		MenuParent.CloseBackground = CloseBackground;
		MenuParent.ChooseImageToBackground = ChooseImageToBackground;
		MenuParent.SetAllButton = SetAllButton;
		MenuParent.SetTheClose = SetTheClose;

		WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;

		actionList	= ActionAnimationConfig.GetExpActionDic();
		actionPackageList = AnimationPackage.MyDicAnimationPackage;
		roleList = RoleManager.sInstance.GetRoleList();

		// A title saved by an earlier capture is restored unless it is empty or still the
		// placeholder text.
		if(ScreenshotManager.sInstance.CameraSceneImageTitle != String.Empty && ScreenshotManager.sInstance.CameraSceneImageTitle != "请输入标题")
		{
			titleLabel.text = ScreenshotManager.sInstance.CameraSceneImageTitle;
		}

			//添加表情
		AddAllGetExpression();
		
		// With no roles, no role is added, but the camera and the buy dialog are still set up.
		if(roleList.Count > 0)
		{
			// Scenes 0 and 1 both look up the selected role's index so the add panel starts from
			// it; for any other scene id tempUserRole stays a new empty UserRole and the index
			// stays 0.
			if(UserInfo.GetUserInfo.theSceneId == 1)
			{
				// 表情场景
				tempUserRole = RoleManager.sInstance.CurrentSelectRole;
				for(int i = 0; i < roleList.Count; i++)
				{
					if(roleList[i].Id == tempUserRole.Id)
					{
						tempUserRoleNumber = i;
						break;
					}
				}
			}
			else if(UserInfo.GetUserInfo.theSceneId == 0)
			{
				// 个人场景
				tempUserRole = RoleManager.sInstance.CurrentSelectRole;
				for(int i = 0; i < roleList.Count; i++)
				{
					if(roleList[i].Id == tempUserRole.Id)
					{
						tempUserRoleNumber = i;
						break;
					}
				}
			}
			// Called before InitDisplayRole, so the first role exists before the buy dialog
			// objects are built.
			AddHuman();
		}
		starCam ();
		
		InitDisplayRole ();
	}

	// 人物层级持久化
	void InitDisplayRole ()
	{
		ShowParentObj = Instantiate(ShowRolePrefab) as GameObject;
		ShowParentObj.transform.parent = parentTransform;
		ShowParentObj.transform.localScale = new Vector3(1,1,1);
		ShowParentObj.transform.localEulerAngles = Vector3.zero;
		ShowParentObj.transform.localPosition = new Vector3(0, 140, 0);
		
		ShowParentObj.gameObject.SetActive(false);
		
		tempSetPoint = ShowParentObj.transform.FindChild("PointPanel").GetComponent<SetPoint>();
		tempSetPoint.targetFunctionObj = this.gameObject;
		
		tempSetPoint.gameObject.SetActive(false);
		
		ShowRoleParent = ShowParentObj.transform.FindChild("Panel/GameObject");
		
		ShowParentObj.transform.FindChild("Panel/GameObject/SpritePanel9").gameObject.SetActive(true);
		
		// tempSetButton is first assigned here; OnClickBuyMenu reads it, so this must run before
		// any buy menu opens.
		tempSetButton = ShowParentObj.GetComponent<DisplayWidgetSetButton>();
		tempSetButton.OnClickSureBuyMoney1 = SureBuy;
		tempSetButton.OnClickCancel = CancelBuy;
	}
	
	/// <summary>
	/// Compares the short screen side with the long side so the result does not depend on
	/// orientation. For example 1280x800 gives 0.625, so the title input anchors to upBackground;
	/// 1920x1080 gives 0.5625 and keeps the anchor it had.
	/// </summary>
	void OnEnable ()
	{
		
		float wPix; 
		float hPix;
		if (Screen.height>Screen.width) 
		{ 
			wPix = Screen.height; 
			hPix = Screen.width; 
		} 
		else 
		{ 
			wPix = Screen.width; 
			hPix = Screen.height; 
		} 
		if(hPix/wPix >= 0.6f)
		{
			inputTitleLabel.GetComponent<UIAnchor>().container = upBackground;	
		}
	}
	
#region 拍照界面处理
	void starCam( )
	{
		StartCoroutine( BeginCamera() );
	}
	
	void Update()
	{

	}
	
	/// <summary>
	/// Waits two frames, asks for camera permission, then creates a WebCamTexture for the wanted
	/// facing. Because the loop runs over every device, the last matching device in the list is the
	/// one kept; if none matches, the field keeps its previous value.
	/// </summary>
	IEnumerator BeginCamera()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return Application.RequestUserAuthorization( UserAuthorization.WebCam );
		if(WebCamTexture.devices.Length > 0)
		{
			int cameraIndex = 0;
			while( cameraIndex < WebCamTexture.devices.Length )
			{ 
				if( isFront )
				{
					if( WebCamTexture.devices[cameraIndex].isFrontFacing )
					{
						webCameraTexture = new WebCamTexture(WebCamTexture.devices[cameraIndex].name);
					}
				}
				else
				{
					if( !WebCamTexture.devices[cameraIndex].isFrontFacing )
					{
						webCameraTexture = new WebCamTexture(WebCamTexture.devices[cameraIndex].name);
					}
				}
				
				cameraIndex ++;
			}
			// The video texture is assigned even when webCameraTexture is null, but Play runs only
			// on a non-null texture.
			AndroidAndIOSManager.sInstance.SetCameraFocus();
		
			videoTexture.mainTexture = webCameraTexture;
			if(webCameraTexture != null)
			{
				webCameraTexture.Play();
			}
		}
	}
	
	// 增加人物
	private void AddHuman()
	{
		GameObject RoleRObj = Instantiate(cloneRole) as GameObject;
		tempDeleteRole = RoleRObj;
		
		// The first slot that holds no shown role. The count must stay below DisplayRoleParentList.Count.
		RoleRObj.transform.parent = DisplayRoleParentList.Find(slot => !DisplayRoleList.Exists(r => r.transform.parent == slot.transform)).transform;
		RoleRObj.transform.localScale = Vector3.one;
		RoleRObj.transform.localEulerAngles = Vector3.zero;
		RoleRObj.transform.localPosition = Vector3.zero;
		
		RoleRObj.GetComponent<UIPanel>().depth = RoleRObj.transform.parent.gameObject.GetComponent<UIPanel>().depth;
		
		RoleRObj.gameObject.SetActive(true);
		
		IRole role = RoleRObj.transform.FindChild("TempInstantiateRole").gameObject.GetComponent<IRole>();
		if(role != null)
		{
			role.ThisUserRole = tempUserRole;
			role.ChangeSelected();
			
			// In scene 1, a role added from the add panel gets the picked expression, and the
			// first role in Start gets the action stored in UserInfo.
			if(UserInfo.GetUserInfo.theSceneId == 1)
			{
				// 表情场景
				role.Play(ActionDefault.ANIMATION_MOREN);
				if(tempChoosePlayIActionAnimation != null)
				{
					StartCoroutine(PlayThisAction(role, false));
				}
				else
				{
					StartCoroutine(PlayThisAction(role, UserInfo.GetUserInfo.ActionAnimationId, UserInfo.GetUserInfo.isPlayPackageAnimation, false));
				}
			}
			else if(UserInfo.GetUserInfo.theSceneId == 0)
			{
				// 个人场景
				role.Play(ActionDefault.ANIMATION_MOREN);
				if(tempChoosePlayIActionAnimation != null)
				{
					StartCoroutine(PlayThisAction(role, false));
				}
				else
				{
					role.Play(ActionDefault.ANIMATION_MOREN);
					role.Stop();
				}
			}

			// Only roles that are shown have their collider enabled, so they can be tapped; the
			// add panel preview disables its own.
			BoxCollider box = role.GetComponent<BoxCollider>();
			if (box != null) 
			{
				box.enabled = true;
			}
		}

		// The role is added to both lists so that Delete and SetDepth can find it.
		DisplayRoleList.Add(RoleRObj);
		allPanelList.Add(RoleRObj.GetComponent<UIPanel>());
	}
	
	/// <summary>
	/// Reads the IRole from the cloneRole template rather than from any instance, and poses it at
	/// the UserInfo action's pause frames.
	/// </summary>
	IEnumerator PlayThisAction()
	{
		yield return new WaitForEndOfFrame();
		IRole role = cloneRole.GetComponentInChildren<IRole>();
		IActionAnimation ai = ActionAnimationConfig.GetActionAnimation(UserInfo.GetUserInfo.ActionAnimationId);
		role.Play(UserInfo.GetUserInfo.ActionAnimationId, ai.PauseFrames);
		role.Stop();
	}
	
	/// <summary>
	/// After five end-of-frame waits, isRepeat true plays actionId without stopping. Otherwise the
	/// action is found in the token package dictionary first and then in the owned one when it
	/// belongs to a package, or in the global config when it does not. The role is then posed at
	/// the action's PauseFrames and stopped; no match leaves the role unchanged.
	/// </summary>
	IEnumerator PlayThisAction(IRole tempIRole, uint actionId, bool isPlayPackageAnimation, bool isRepeat)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(isRepeat)
		{
			tempIRole.Play(actionId);
		}
		else
		{
			IActionAnimation	ai = null;
			if(isPlayPackageAnimation)
			{
				if(AnimationPackage.DicTokenAnimationPackage.ContainsKey(UserInfo.GetUserInfo.ActionPackageId.ToString()))
				{
					foreach (IActionAnimation item in AnimationPackage.DicTokenAnimationPackage[UserInfo.GetUserInfo.ActionPackageId.ToString()].AnimationList)
					{
						if(item.AnimationId == actionId)
						{
							ai = item;
							break;
						}
					}
				}
				else if(AnimationPackage.MyDicAnimationPackage.ContainsKey(UserInfo.GetUserInfo.ActionPackageId.ToString()))
				{
					foreach (IActionAnimation item in AnimationPackage.MyDicAnimationPackage[UserInfo.GetUserInfo.ActionPackageId.ToString()].AnimationList)
					{
						if(item.AnimationId == actionId)
						{
							ai = item;
							break;
						}
					}
				}
				if(ai != null)
				{
					tempIRole.Play(ai, ai.PauseFrames);
					tempIRole.Stop();
				}
			}
			else
			{
				ai = ActionAnimationConfig.GetActionAnimation(actionId);
				if(ai != null)
				{
					tempIRole.Play(actionId, ai.PauseFrames);
					tempIRole.Stop();
				}
			}
		}
	}
	
	/// <summary>
	/// Same pose-or-loop choice as the overload above, but it uses tempChoosePlayIActionAnimation;
	/// the add panel preview passes true so the picked expression loops.
	/// </summary>
	IEnumerator PlayThisAction(IRole tempIRole, bool isRepeat)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(isRepeat)
		{
			tempIRole.Play(tempChoosePlayIActionAnimation);
		}
		else
		{
			tempIRole.Play(tempChoosePlayIActionAnimation, tempChoosePlayIActionAnimation.PauseFrames);
			tempIRole.Stop();
		}
	}
	
	/// <summary>
	/// Tapping a role plays a random main action only in scene 0.
	/// </summary>
	void OnClickRole()
	{
		if(UserInfo.GetUserInfo.theSceneId == 0)
		{
			Debug.Log("点击了角色");
			PlayRandomAnimation();
		}
	}
	
	/// <summary>
	/// Plays on the current selection; when a tool is selected and has no IRole child, nothing
	/// plays.
	/// </summary>
	public void PlayRandomAnimation()
	{
		IActionAnimation ia = ActionAnimationConfig.RandomMainAction();
		IRole role = tempDeleteRole.GetComponentInChildren<IRole>();
		if(role != null)
		{
			role.Play(ia.AnimationId);
		}
	}
	
	/// <summary>
	/// The return coroutine runs on CoroutineProvider, so it keeps going even if this window's
	/// object is disabled or destroyed in the meantime.
	/// </summary>
	public void OnClickBack()
	{
		if(WebCamTexture.devices.Length > 0 && webCameraTexture != null)
		{
			webCameraTexture.Stop();
		}
		CoroutineProvider.sInstance.StartCoroutine(TheBackThread());
	}
	
	/// <summary>
	/// After three frames, switches to the state that matches the scene this screen was opened
	/// from; other scene ids leave the state as it is.
	/// </summary>
	IEnumerator TheBackThread()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(UserInfo.GetUserInfo.theSceneId == 0)
		{
			ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
		}
		else if(UserInfo.GetUserInfo.theSceneId == 1)
		{
			ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Expression);
		}
	}
	
	/// <summary>
	/// The old feed is stopped first; SetCameraDirection then flips isFront and reopens the camera.
	/// </summary>
	public void OnClickChangeCamera()
	{
		if(WebCamTexture.devices.Length > 0 && webCameraTexture != null)
		{
			webCameraTexture.Stop();
		}
		StartCoroutine (SetCameraDirection());
	}
	
	/// <summary>
	/// true shows BackgroundTexture2 over the live feed and restarts the camera; false shows
	/// BackgroundTexture full screen, hides the video and stops the camera. In both cases the
	/// picked image is hidden. OnClickGoods passes the package's isBound flag.
	/// </summary>
	public void OpenImageCloseCamera(bool needCamera)
	{
		if(needCamera)
		{
			if(BackgroundTexture.gameObject.activeSelf)
			{
				BackgroundTexture.gameObject.SetActive(false);	
			}
			if(!BackgroundTexture2.gameObject.activeSelf)
			{
				BackgroundTexture2.gameObject.SetActive(true);
			}
		
		}
		else
		{
			if(!BackgroundTexture.gameObject.activeSelf)
			{
				BackgroundTexture.gameObject.SetActive(true);	
			}
			if(BackgroundTexture2.gameObject.activeSelf)
			{
				BackgroundTexture2.gameObject.SetActive(false);
			}
		}
		
		if(!needCamera)
		{
			videoTexture.gameObject.SetActive(false);
			if(WebCamTexture.devices.Length > 0 && webCameraTexture != null)
			{
				webCameraTexture.Stop();
			}
		}
		else
		{
			videoTexture.gameObject.SetActive(true);
			if(WebCamTexture.devices.Length > 0 && webCameraTexture != null)
			{
				webCameraTexture.Stop();
			}
			StartCoroutine( BeginCamera() );
		}
		if(FreeBackgroundTexture.gameObject.activeSelf)
		{
			FreeBackgroundTexture.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Bound as the menu's CloseBackground callback: closes the menu and returns to the plain
	/// camera view.
	/// </summary>
	public void CloseBackground(GameObject obj)
	{
		MenuParent.TheClose();
		CloseImageOpenCamera();
	}
	
	/// <summary>
	/// Hides every background; the camera is restarted only if the video was hidden, so an already
	/// running feed is not interrupted.
	/// </summary>
	public void CloseImageOpenCamera()
	{
		if(BackgroundTexture.gameObject.activeSelf)
		{
			BackgroundTexture.gameObject.SetActive(false);
		}
		if(BackgroundTexture2.gameObject.activeSelf)
		{
			BackgroundTexture2.gameObject.SetActive(false);
		}
		if(FreeBackgroundTexture.gameObject.activeSelf)
		{
			FreeBackgroundTexture.gameObject.SetActive(false);	
		}
		if(!videoTexture.gameObject.activeSelf)
		{
			videoTexture.gameObject.SetActive(true);
			if(WebCamTexture.devices.Length > 0 && webCameraTexture != null)
			{
				webCameraTexture.Stop();
			}
			StartCoroutine( BeginCamera() );
		}
	}
	
	/// <summary>
	/// Hands this window's object to the platform manager before opening the picture picker.
	/// </summary>
	public void ChooseImageToBackground(GameObject obj)
	{
		MenuParent.TheClose();
		AndroidAndIOSManager.sInstance.window = this.gameObject;
		AndroidAndIOSManager.sInstance.OpenThePictureFiles();
	}
	
	public void ShowLoadingWindow()
	{
		WindowManager.sInstance.Show("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = false;
	}
	
	/// <summary>
	/// Switches from the camera to the full-screen image view and then loads the picture; the
	/// result argument is only logged, and the image is always read from the fixed file
	/// selectionpicture.png under the screenshot save path.
	/// </summary>
	public void SetFreeBackground(object result)
	{
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = true;
		
		if(BackgroundTexture.gameObject.activeSelf)
		{
			BackgroundTexture.gameObject.SetActive(false);	
		}
		if(BackgroundTexture2.gameObject.activeSelf)
		{
			BackgroundTexture2.gameObject.SetActive(false);	
		}
		if(WebCamTexture.devices.Length > 0 && webCameraTexture != null)
		{
			webCameraTexture.Stop();
		}
		if(videoTexture.gameObject.activeSelf)
		{
			videoTexture.gameObject.SetActive(false);
		}
		if(!FreeBackgroundTexture.gameObject.activeSelf)
		{
			FreeBackgroundTexture.gameObject.SetActive(true);
		}
		StartCoroutine(GetFreeBackgroundTexture(result.ToString()));
	}
	
	/// <summary>
	/// On a load error or a null texture, a prompt is shown and the current image stays as it was.
	/// </summary>
	IEnumerator GetFreeBackgroundTexture(string result)
	{
		Debug.Log(result);
		string filePath = "file://" + GlobalSetting.GetSaveShotPath() + "/selectionpicture.png";
		
		WWW www = new WWW (filePath);
		yield return www;
		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D texture = www.error == null ? www.texture : null;
		if (www.error != null || texture==null)
		{
			WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, string.Empty, "info_0098", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
		}
		else
		{
			// The previous picked image is released before it is replaced.
			Destroy(FreeBackgroundTexture.mainTexture);
			FreeBackgroundTexture.mainTexture = texture;
			// Sets the aspect ratio from the pixel size before MakePixelPerfect; for example
			// 1080x1920 gives 0.5625.
			FreeBackgroundTexture.aspectRatio = (float) texture.width / (float) texture.height;
			FreeBackgroundTexture.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Waits one frame after the feed was stopped, flips the facing and starts a new camera search.
	/// </summary>
	IEnumerator SetCameraDirection()
	{
		yield return new WaitForEndOfFrame();
		isFront = !isFront;
		StartCoroutine( BeginCamera() );
	}

	// 点击删除角色或物品
	public void OnClickDelete()
	{
		// The selection is looked up in the role list and then in the tool list, and is removed
		// from whichever holds it. Its panel is always removed from allPanelList and the object
		// destroyed.
		if(DisplayRoleList.Contains(tempDeleteRole))
		{
			DisplayRoleList.Remove(tempDeleteRole);
		}
		else if(toolsList.Contains(tempDeleteRole))
		{
			toolsList.Remove(tempDeleteRole);
		}
		allPanelList.Remove(tempDeleteRole.GetComponent<UIPanel>());
		NGUITools.Destroy(tempDeleteRole);
		AddOrDeleteButtonDisplay();

		// After a delete, the most recently added remaining role is selected, or tool if no role
		// remains.
		TheRemoveOrCancelAddRole();
	}

	// 点击截图按钮
	public void OnClickCutImage()
	{
		// The buttons are hidden only on devices flagged isiPhone4.
		if(AllTempData.GetTempData.isiPhone4)
		{
			ButtonParent.SetActive(false);
		}
		CleanAllRoleLine();
		
		// Share data records the selected role id and source "2", with no animation id.
		ScreenshotManager.sInstance.share_role_id = RoleManager.sInstance.CurrentSelectRole.Id;
		ScreenshotManager.sInstance.share_source = "2";
		ScreenshotManager.sInstance.share_animation_id = String.Empty;

		float bottomY = Camera.main.WorldToScreenPoint(BLPointAnchor.transform.position).y;
		float topY = Camera.main.WorldToScreenPoint(TRPointAnchor.transform.position).y;
		CoroutineProvider.sInstance.StartCoroutine(ScreenshotManager.sInstance.CutMainImage(this.gameObject, bottomY, topY));
	}
	
	/// <summary>
	/// Stops the feed, keeps a title the user typed (empty or placeholder text is not saved) and
	/// switches to the share state.
	/// </summary>
	void GoShow()
	{
		if(WebCamTexture.devices.Length > 0 && webCameraTexture != null)
		{
			webCameraTexture.Stop();
		}
		if(titleLabel.text != String.Empty && titleLabel.text != "请输入标题")
		{
			ScreenshotManager.sInstance.CameraSceneImageTitle = titleLabel.text;
		}
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_AndroidSharePicture);
	}
	
#endregion	
#region 添加角色相关函数
	
	// 增加人物 当我们安卓年版本手机需要增加人物的时候
	public void OnClickChange()
	{
		WindowManager.sInstance.tempButtonOnClickFunction = OnClickCancelRole;

		CleanAllRoleLine();
		
		IsDisplayUpButton(false);
		
		ResetMoveUpPanel();
		
		AddRolePanel.SetActive(true);
		
		StartCoroutine(PlayTheMoveUpTween());
	}
	
	// 移出菜单物体后回调的方法
	public void AfterTweenFinishedFunction()
	{
		showRoleAndButtomParentPanel.SetActive(true);
		
		tempChoosePlayIActionAnimation = null;
		
		SetTheAddRole();
	}
	
	// 点击表情后
	public void OnClickExpression(GameObject obj)
	{
		CleanExpressionLine();
		obj.transform.FindChild("BGSprite").gameObject.GetComponent<UISprite>().spriteName = "pz_k_108X108pink";
		tempChoosePlayIActionAnimation = ActionAnimationConfig.GetActionAnimation (uint.Parse (obj.name));
		
		SetTheAddRole();
	}
	
	/// <summary>
	/// Looks up the cell's animation id inside the open package; if none matches, the earlier pick
	/// is kept and the preview is rebuilt with it.
	/// </summary>
	public void OnClickPackageExpression(GameObject obj)
	{
		CleanExpressionLine();
		obj.transform.FindChild("BGSprite").gameObject.GetComponent<UISprite>().spriteName = "pz_k_108X108pink";
		
		foreach (IActionAnimation item in tempChoosePlayAnimationPackage.AnimationList)
		{
			if(item.AnimationId == uint.Parse(obj.name))
			{
				tempChoosePlayIActionAnimation = item;
				break;
			}
		}
		
		SetTheAddRole();
	}
	
	// 向左小角色
	public void OnClickChangeLeftRole()
	{
		if(roleList.Count > 0)
		{
			tempUserRoleNumber --;
			ChangeUserRoleAndSetIRole();
		}
	}
	
	// 向右小角色
	public void OnClickChangeRightRole()
	{
		if(roleList.Count > 0)
		{
			tempUserRoleNumber ++;
			ChangeUserRoleAndSetIRole();
		}
	}

	// 点击确定添加角色
	public void OnClickSureRole()
	{
		WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;

		if(tempRoleR != null)
		{
			Destroy(tempRoleR);
		}
		AddRolePanel.SetActive(false);
		bottomMovePanel.transform.localPosition = new Vector3(0, -500, 0);
		
		AddHuman();

		AddOrDeleteButtonDisplay();
		
		IsDisplayUpButton(true);
		ResetMoveUpPanel();
		AddAllGetExpression();
	}

	// 点击取消添加角色
	public void OnClickCancelRole()
	{
		WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;

		if(tempRoleR != null)
		{
			Destroy(tempRoleR);
		}
		AddRolePanel.SetActive(false);
		bottomMovePanel.transform.localPosition = new Vector3(0, -500, 0);
		
		IsDisplayUpButton(true);
		ResetMoveUpPanel();
		TheRemoveOrCancelAddRole();
		AddAllGetExpression();
	}
	
#endregion	
#region 聊天泡表情饰品背景相关
	// 当点击关闭菜单时
	public void SetTheClose()
	{
		isOpenBubbleMenuCell	= true;
		isOpenExpMenuCell		= true;
		isOpenBackgroundMenuCell= true;
	}
	
	
	// 当点击聊天泡按钮
	public void OnClickTitleMenu()
	{
		if(isOpenBubbleMenuCell)
		{
			nowTheGoodsDisplayType	= DisplayGoodsType.theTitleMenu;
			if(!MenuParent.gameObject.activeSelf)
			{
				MenuParent.gameObject.SetActive(true);
			}
			MenuParent.SetGoodsInfoList(CameraItems.MyDicBubbolPackage, CameraItems.DicBubbolPackage);
			MenuParent.InitMenu();
			isOpenBubbleMenuCell = false;
		}
		else
		{
			MenuParent.TheClose();
		}
		
		isOpenExpMenuCell		= true;
		isOpenBackgroundMenuCell= true;
		MenuParent.transform.FindChild("DisplayScrollView").gameObject.GetComponent<UIScrollView>().ResetPosition();
	}
	
	// 当点击饰品挂件按钮
	public void OnClickExpMenu()
	{
		if(isOpenExpMenuCell)
		{
			nowTheGoodsDisplayType	= DisplayGoodsType.theExpMenu;
			if(!MenuParent.gameObject.activeSelf)
			{
				MenuParent.gameObject.SetActive(true);
			}
			MenuParent.SetGoodsInfoList(CameraItems.MyDicDecorationPackage, CameraItems.DicDecorationPackage);
			MenuParent.InitMenu();
			isOpenExpMenuCell = false;
		}
		else
		{
			MenuParent.TheClose();
		}
		isOpenBubbleMenuCell	= true;
		isOpenBackgroundMenuCell= true;
		MenuParent.transform.FindChild("DisplayScrollView").gameObject.GetComponent<UIScrollView>().ResetPosition();
	}
	
	// 当点击背景按钮
	public void OnClickBGMenu()
	{
		if(isOpenBackgroundMenuCell)
		{
			nowTheGoodsDisplayType	= DisplayGoodsType.theBGMenu;
			if(!MenuParent.gameObject.activeSelf)
			{
				MenuParent.gameObject.SetActive(true);
			}
			MenuParent.SetGoodsInfoList(CameraItems.MyDicBackGroundPackage, CameraItems.DicBackGroundPackage);
			MenuParent.InitMenu();
			isOpenBackgroundMenuCell = false;
		}
		else
		{
			MenuParent.TheClose();
		}
		isOpenBubbleMenuCell	= true;
		isOpenExpMenuCell		= true;
		MenuParent.transform.FindChild("DisplayScrollView").gameObject.GetComponent<UIScrollView>().ResetPosition();
	}
	
	// 当点击物品预设件时的函数
	public void OnClickGoods(string parentId, string selfId)
	{
		MenuParent.TheClose();
		
		isOpenBubbleMenuCell	= true;
		isOpenExpMenuCell		= true;
		isOpenBackgroundMenuCell= true;
		
		switch (nowTheGoodsDisplayType) 
		{
			case DisplayGoodsType.theNull :
			
				break;
			case DisplayGoodsType.theTitleMenu :
			
				for(int i = 0; i < CameraItems.MyDicBubbolPackage[parentId].list.Count; i ++)
				{
					if(CameraItems.MyDicBubbolPackage[parentId].list[i].id == selfId)
					{
						GameObject oneTools = Instantiate(toolsBubblePrefab) as GameObject;
						
						oneTools.transform.parent = toolsParent;
						oneTools.name = selfId;
						oneTools.transform.localScale = Vector3.one;
						oneTools.transform.localEulerAngles = Vector3.zero;
						oneTools.transform.localPosition = Vector3.zero;
						
						oneTools.SetActive(true);
						
						// onPress fires on press and on release; CleanOtherToolsLine acts only on
						// press.
						oneTools.transform.FindChild("Bubble").gameObject.GetComponent<UIEventListener>().onPress = CleanOtherToolsLine;
						
						CameraItems.Bubble tempBubble = CameraItems.MyDicBubbolPackage[parentId].list[i];
						LoadToolsSprite(oneTools.transform.FindChild("Bubble").gameObject.GetComponent<UISprite>(), tempBubble.atlas, tempBubble.imagepath);
						LoadToolsSprite(oneTools.transform.FindChild("Bubble/background").gameObject.GetComponent<UISprite>(), tempBubble.atlas, tempBubble.LableBG);
						
						toolsList.Add(oneTools);
						
						allPanelList.Add(oneTools.GetComponent<UIPanel>());
						
						CleanOtherToolsLine(oneTools.transform.FindChild("Bubble").gameObject, true);
						break;
					}
				}
			
				break;
			case DisplayGoodsType.theExpMenu :
			
				for(int i = 0; i < CameraItems.MyDicDecorationPackage[parentId].list.Count; i ++)
				{
					if(CameraItems.MyDicDecorationPackage[parentId].list[i].id == selfId)
					{
						GameObject oneTools = Instantiate(toolsExpPrefab) as GameObject;
						
						oneTools.transform.parent = toolsParent;
						oneTools.name = selfId;
						oneTools.transform.localScale = Vector3.one;
						oneTools.transform.localEulerAngles = Vector3.zero;
						oneTools.transform.localPosition = Vector3.zero;
						
						oneTools.SetActive(true);
						
						oneTools.transform.FindChild("Bubble").gameObject.GetComponent<UIEventListener>().onPress = CleanOtherToolsLine;
						
						CameraItems.Decoration tempExpre = CameraItems.MyDicDecorationPackage[parentId].list[i];
						LoadToolsSprite(oneTools.transform.FindChild("Bubble").gameObject.GetComponent<UISprite>(), tempExpre.atlas, tempExpre.imagepath);
						// Decorations are given a fixed 300x300 size after the pixel-perfect
						// sizing done by LoadToolsSprite.
						oneTools.transform.FindChild("Bubble").gameObject.GetComponent<UISprite>().SetDimensions(300, 300);
						
						toolsList.Add(oneTools);
						
						allPanelList.Add(oneTools.GetComponent<UIPanel>());
						
						CleanOtherToolsLine(oneTools.transform.FindChild("Bubble").gameObject, true);
						break;
					}
				}
				
				
					
				break;
			case DisplayGoodsType.theBGMenu :

				for(int i = 0; i < CameraItems.MyDicBackGroundPackage[parentId].list.Count; i ++)
				{
					if(CameraItems.MyDicBackGroundPackage[parentId].list[i].id == selfId)
					{
						CameraItems.BackGround tempBack = CameraItems.MyDicBackGroundPackage[parentId].list[i];
						
						UISprite	tempUISprite = null;
						// Bound packages use BackgroundTexture2 over the live feed; others use
						// BackgroundTexture, which replaces the feed.
						if(CameraItems.MyDicBackGroundPackage[parentId].isBound)
						{
							tempUISprite = BackgroundTexture2;
						}
						else
						{
							tempUISprite = BackgroundTexture;
						}
						
						// Color backgrounds tint a small plain sprite with the item's color. Image
						// backgrounds reset the tint to white, so an earlier color does not carry
						// over. Both set the vertical anchors one unit past the container.
						if(tempBack.isColor)
						{
							LoadToolsSprite(tempUISprite,"ToolsBackground1Atlas", "4x4");
							tempUISprite.leftAnchor.absolute = 0;
					        tempUISprite.rightAnchor.absolute = 0;
					        tempUISprite.bottomAnchor.absolute = -1;
					        tempUISprite.topAnchor.absolute = 1;
							tempUISprite.color = tempBack.color;
						}
						else
						{
							LoadToolsSprite(tempUISprite, tempBack.atlas, tempBack.imagepath);
							tempUISprite.leftAnchor.absolute = 0;
					        tempUISprite.rightAnchor.absolute = 0;
					        tempUISprite.bottomAnchor.absolute = -1;
					        tempUISprite.topAnchor.absolute = 1;
							tempUISprite.color = Color.white;
						}
						
						OpenImageCloseCamera(CameraItems.MyDicBackGroundPackage[parentId].isBound);
						break;
					}
				}
				
				break;
			default :
				break;
		}
		
		// Runs for every menu type, so the delete button appears once the first tool exists.
		AddOrDeleteButtonDisplay();
	}
	
	// 当点击菜单上购买物品的按钮  行为彻底完成。
	public void OnClickBuyMenu(GameObject obj)
	{
		ShowParentObj.SetActive(true);
		
		tempSetPoint.gameObject.SetActive(true);
		
		int itemCount = MenuParent.parentsUsedMenuInfo.goodsInfo.Count;
		
		tempSetPoint.InitPoint(1 + (itemCount - 1) / 9);
		
		List<string>		keysList = new List<string>();
		List<Color>			colorList = new List<Color>();
		
		if(itemCount > 9)
		{
			itemCount = 9;
		}
		
		for(int i = 0; i < itemCount; i ++)
		{
			// The first item's isColor decides whether every shown item adds a color or an icon
			// name.
			if(MenuParent.parentsUsedMenuInfo.goodsInfo[0].isColor)
			{
				colorList.Add(MenuParent.parentsUsedMenuInfo.goodsInfo[i].color);
			}
			else
			{
				keysList.Add(MenuParent.parentsUsedMenuInfo.goodsInfo[i].iconName);
			}
		}
		
		if(keysList.Count > 0)
		{
			tempSetPoint.SetLittleImage(MenuParent.parentsUsedMenuInfo.goodsInfo[0].atlasName, keysList);
		}
		
		if(colorList.Count > 0)
		{
			tempSetPoint.SetLittleImage(colorList);
		}
		
		// Stored so that OnClickConfirmBuy and OnBuySuccess use the package that was shown, even
		// if the menu changes in between.
		tempBuyToolsPackageId = MenuParent.parentsUsedMenuInfo.id;
		
		switch (nowTheGoodsDisplayType) 
		{
			case DisplayGoodsType.theNull :
				break;
			case DisplayGoodsType.theTitleMenu :
				tempSetButton.SetMoney(MenuParent.parentsUsedMenuInfo.MenuGold.ToString(), false);
				break;
			case DisplayGoodsType.theExpMenu :
				tempSetButton.SetMoney(MenuParent.parentsUsedMenuInfo.MenuGold.ToString(), false);
				break;
			case DisplayGoodsType.theBGMenu :
				tempSetButton.SetMoney(MenuParent.parentsUsedMenuInfo.MenuGold.ToString(), false);
				break;
			default :
				break;
		}
	}
	
	/// <summary>
	/// Fills the preview with page number, counting from 0: the items from number * 9 up to, but
	/// not including, min(count, 9 * (number + 1)). With 20 items, page 2 shows items 18 and 19.
	/// </summary>
	private void SetPackageDisplay(int number)
	{
		List<string>		keysList = new List<string>();
		List<Color>			colorList = new List<Color>();
		int itemCount = MenuParent.parentsUsedMenuInfo.goodsInfo.Count;
		
		if(itemCount > 9 * (number + 1))
		{
			itemCount = 9 * (number + 1);
		}
		
		for(int i = number * 9; i < itemCount; i ++)
		{
			if(MenuParent.parentsUsedMenuInfo.goodsInfo[0].isColor)
			{
				colorList.Add(MenuParent.parentsUsedMenuInfo.goodsInfo[i].color);
			}
			else
			{
				keysList.Add(MenuParent.parentsUsedMenuInfo.goodsInfo[i].iconName);
			}
		}
		
		if(keysList.Count > 0)
		{
			tempSetPoint.SetLittleImage(MenuParent.parentsUsedMenuInfo.goodsInfo[0].atlasName, keysList);
		}
		
		if(colorList.Count > 0)
		{
			tempSetPoint.SetLittleImage(colorList);
		}
	}
	
	/// <summary>
	/// Set in InitDisplayRole; used to show the price and to hold the confirm and cancel callbacks.
	/// </summary>
	private DisplayWidgetSetButton tempSetButton;

	/// <summary>
	/// Closes the dialog and restores the info window flag before sending the purchase.
	/// </summary>
	public void SureBuy(GameObject obj)
	{
		tempSetPoint.OverSelf();
		ShowParentObj.SetActive(false);
		WindowManager.sInstance.haveInfoWindow = true;
		
		OnClickConfirmBuy();
	}
	
	public void CancelBuy(GameObject obj)
	{
		tempSetPoint.OverSelf();
		ShowParentObj.SetActive(false);
		WindowManager.sInstance.haveInfoWindow = true;
	}
	
	// 点击确定购买时  行为除了界面关闭外，确认购买是否需要删除该物品添加入已购买（已使用）的方法之后在这里引用
	public void OnClickConfirmBuy()
	{
		Debug.Log("点了一次购买物品");
		
		WindowManager.sInstance.Show("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = false;
		
		switch (nowTheGoodsDisplayType) 
		{
			case DisplayGoodsType.theNull :
				break;
			case DisplayGoodsType.theTitleMenu :
				GetServerDataControler.GDC.BuyCameraToolsPackAgeByID(this.gameObject, "18", tempBuyToolsPackageId);
				break;
			case DisplayGoodsType.theExpMenu :
				GetServerDataControler.GDC.BuyCameraToolsPackAgeByID(this.gameObject, "19", tempBuyToolsPackageId);
				break;
			case DisplayGoodsType.theBGMenu :
				GetServerDataControler.GDC.BuyCameraToolsPackAgeByID(this.gameObject, "20", tempBuyToolsPackageId);
				break;
			default :
				break;
		}
	}
	
	/// <summary>
	/// Hides the loading window, reports success and moves the bought package into the owned
	/// dictionary. The menu was opened by its button, so its flag is false here; flipping it to
	/// true makes the following menu call rebuild the open menu with the new package instead of
	/// closing it.
	/// </summary>
	public void OnBuySuccess()
	{
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = true;
		
		WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
		
		switch (nowTheGoodsDisplayType) 
		{
			case DisplayGoodsType.theNull :
				break;
			case DisplayGoodsType.theTitleMenu :
				// 购买成功的物品包，将它移动到已使用字典去。
				CameraItems.BubbolMoveToUserDic(tempBuyToolsPackageId);
				isOpenBubbleMenuCell = ! isOpenBubbleMenuCell;
				OnClickTitleMenu();
				break;
			case DisplayGoodsType.theExpMenu :
				CameraItems.DecorationMoveToUserDic(tempBuyToolsPackageId);
				isOpenExpMenuCell = ! isOpenExpMenuCell;
				OnClickExpMenu();
				break;
			case DisplayGoodsType.theBGMenu :
				CameraItems.BackgroundMoveToUserDic(tempBuyToolsPackageId);
				isOpenBackgroundMenuCell = ! isOpenBackgroundMenuCell;
				OnClickBGMenu();
				break;
			default :
				break;
		}
	}
	
	/// <summary>
	/// Hides the loading window and shows the failure prompt; owned packages and the menu stay as
	/// they were.
	/// </summary>
	public void OnBueFail()
	{
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = true;
		
		WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, string.Empty, "info_0031", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
	}
#endregion
#region 描边效果
	/// <summary>
	/// Every role must have the TempInstantiateRole and OtherPanel0 children, and every tool the
	/// Bubble and OtherPanel children, or FindChild returns null.
	/// </summary>
	public void CleanAllRoleLine()
	{
		foreach (GameObject role in DisplayRoleList) 
		{
			role.transform.FindChild("TempInstantiateRole/SpriteBack").gameObject.GetComponent<UISprite>().alpha = 0;
			role.transform.FindChild("OtherPanel0/LineSprite").gameObject.GetComponent<UISprite>().alpha = 0;
			role.transform.FindChild("OtherPanel0/TRSprite").gameObject.GetComponent<UISprite>().alpha = 0;
			role.transform.FindChild("OtherPanel0/BLSprite").gameObject.GetComponent<UISprite>().alpha = 0;
		}
		
		foreach (GameObject tool in toolsList) 
		{
			tool.transform.FindChild("Bubble/SpriteBack").gameObject.GetComponent<UISprite>().alpha = 0;
			tool.transform.FindChild("OtherPanel/LineSprite").gameObject.GetComponent<UISprite>().alpha = 0;
			tool.transform.FindChild("OtherPanel/TRSprite").gameObject.GetComponent<UISprite>().alpha = 0;
			tool.transform.FindChild("OtherPanel/BLSprite").gameObject.GetComponent<UISprite>().alpha = 0;
		}
	}
	
	/// <summary>
	/// Selects a role: shows its backing and corner sprites, and shows the line sprite only for
	/// scale x from 0.05 up to but not including 0.5. For example 0.3 shows the line and 0.6 does
	/// not. SetDepth then draws the role above the others.
	/// </summary>
	public void CleanOtherRoleLine(GameObject obj)
	{	
		CleanAllRoleLine();
		
		tempDeleteRole = obj;
		
		obj.transform.FindChild("TempInstantiateRole/SpriteBack").gameObject.GetComponent<UISprite>().alpha = 1;
		obj.transform.FindChild("OtherPanel0/TRSprite").gameObject.GetComponent<UISprite>().alpha = 1;
		obj.transform.FindChild("OtherPanel0/BLSprite").gameObject.GetComponent<UISprite>().alpha = 1;
		
		if(obj.transform.FindChild("TempInstantiateRole").localScale.x >= 0.05f)
		{
			if(obj.transform.FindChild("TempInstantiateRole").localScale.x < 0.5f)
			{
				obj.transform.FindChild("OtherPanel0/LineSprite").gameObject.GetComponent<UISprite>().alpha = 1;
			}
		}
		
		// 使人物层级刷新显示
		SetDepth();
	}
	
	/// <summary>
	/// obj is a tool's Bubble child, so its parent is the tool root that becomes the selection. It
	/// uses the same line-sprite scale range and depth raise as CleanOtherRoleLine.
	/// </summary>
	public void CleanOtherToolsLine(GameObject obj, bool isPress)
	{	
		if(isPress)
		{
			CleanAllRoleLine();
			
			tempDeleteRole = obj.transform.parent.gameObject;
		
			tempDeleteRole.transform.FindChild("Bubble/SpriteBack").gameObject.GetComponent<UISprite>().alpha = 1;
			tempDeleteRole.transform.FindChild("OtherPanel/TRSprite").gameObject.GetComponent<UISprite>().alpha = 1;
			tempDeleteRole.transform.FindChild("OtherPanel/BLSprite").gameObject.GetComponent<UISprite>().alpha = 1;
			
			if(tempDeleteRole.transform.FindChild("Bubble").localScale.x >= 0.05f)
			{
				if(tempDeleteRole.transform.FindChild("Bubble").localScale.x < 0.5f)
				{
					tempDeleteRole.transform.FindChild("OtherPanel/LineSprite").gameObject.GetComponent<UISprite>().alpha = 1;
				}
			}
			
			// 使人物层级刷新显示
			SetDepth();
		}
	}
	
#endregion
	// 点击+切换为_界面显示为n是_几显示为y
	public void IsDisplayUpButton(bool isDisplay)
	{
		if(isDisplay)
		{
			if(!backButton.activeSelf)
			{
				backButton.SetActive(true);
			}
			if(!changeCameraButton.activeSelf)
			{
				changeCameraButton.SetActive(true);
			}
		}
		else
		{
			if(backButton.activeSelf)
			{
				backButton.SetActive(false);
			}
			if(changeCameraButton.activeSelf)
			{
				changeCameraButton.SetActive(false);
			}
		}
	}
	#region 表情
	// 获取所有能够使用的表情
	private void AddAllGetExpression()
	{
		foreach(GameObject gob in expriesionButtonList)
		{
			Destroy(gob);
		}
		expriesionButtonList.Clear();
		foreach (KeyValuePair<string,AnimationPackage> item in actionPackageList)
		{
			AnimationPackage ap = item.Value;
			GameObject expressionItem = Instantiate (tempExpItemObject)as GameObject;
			expressionItem.name = ap.id;
			expressionItem.transform.parent = theExpressionGrid.gameObject.transform;
			expressionItem.transform.localScale = Vector3.one;
			expressionItem.transform.localEulerAngles = Vector3.zero;
			expressionItem.transform.localPosition = Vector3.zero;
			expressionItem.SetActive (true);

			UIEventListener.Get(expressionItem).onClick = OnClickExpressionPackage;

			ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem ();
			expItem.root = expressionItem;
			expItem.bgSprite = expressionItem.transform.FindChild ("BGSprite").GetComponent<UISprite> ();
			expItem.fgSprite = expressionItem.transform.FindChild ("FGSprite").GetComponent<UISprite> ();
			if (ap != null) {
				LoadSprite (expItem.fgSprite, ap.PackAgeIconAtlas, ap.PackAgeIcon);
			}
			expItem.fgSprite.SetDimensions(180, 180);
			expriesionButtonList.Add(expressionItem);
			theExpressionGrid.repositionNow = true;
		}
		
		foreach(KeyValuePair<uint, IActionAnimation> item in actionList)
		{
			IActionAnimation ia = item.Value;
			GameObject expressionItem = Instantiate (tempExpItemObject)as GameObject;
			expressionItem.name = ia.AnimationId.ToString();
			expressionItem.transform.parent = theExpressionGrid.gameObject.transform;
			expressionItem.transform.localScale = Vector3.one;
			expressionItem.transform.localEulerAngles = Vector3.zero;
			expressionItem.transform.localPosition = Vector3.zero;
			expressionItem.SetActive (true);

			UIEventListener.Get(expressionItem).onClick = OnClickExpression;

			ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem ();
			expItem.root = expressionItem;
			expItem.bgSprite = expressionItem.transform.FindChild ("BGSprite").GetComponent<UISprite> ();
			expItem.fgSprite = expressionItem.transform.FindChild ("FGSprite").GetComponent<UISprite> ();
			if (ia != null) {
				// The icon comes from the expression linked to the action; if none is found, the
				// cell keeps its template sprite.
				IExpressionAnimation	iea = ExpressionAnimationConfig.GetExpressionAnimation(ia.ExpressionId);
				if(iea != null)
				{
					LoadSprite (expItem.fgSprite, iea.IconAtlas, iea.IconSpriteName);
				}
				expItem.fgSprite.SetDimensions(180, 180);
			}
			expriesionButtonList.Add(expressionItem);
			theExpressionGrid.repositionNow = true;
		}
	}
	
	// 当表情物品被点击的时候
	private void OnClickExpressionPackage(GameObject obj)
	{
		// 添加返回公共返回方法
		WindowManager.sInstance.tempButtonOnClickFunction = BackToFirstExpressionLayer;

		foreach(GameObject gob in expriesionButtonList)
		{
			Destroy(gob);
		}
		expriesionButtonList.Clear();
		
		GameObject backcell = Instantiate (tempExpItemObject)as GameObject;
		backcell.name = "Cancel";
		backcell.transform.parent = theExpressionGrid.gameObject.transform;
		backcell.transform.localScale = Vector3.one;
		backcell.transform.localEulerAngles = Vector3.zero;
		backcell.transform.localPosition = Vector3.zero;
		backcell.SetActive(true);
			UIEventListener.Get(backcell).onClick = BackToFirstExpressionLayer;
		LoadSprite(backcell.transform.FindChild("FGSprite").GetComponent<UISprite>(), "IconExpressionAtlas", "icon_null");
		backcell.transform.FindChild("FGSprite").GetComponent<UISprite>().SetDimensions(180, 180);
		expriesionButtonList.Add(backcell);
		AnimationPackage temp = actionPackageList[obj.name];
		tempChoosePlayAnimationPackage = temp;
		
		foreach (IActionAnimation item in temp.AnimationList)
		{
			GameObject expressionItem = Instantiate (tempExpItemObject)as GameObject;
			expressionItem.name = item.AnimationId.ToString();
			expressionItem.transform.parent = theExpressionGrid.gameObject.transform;
			expressionItem.transform.localScale = Vector3.one;
			expressionItem.transform.localEulerAngles = Vector3.zero;
			expressionItem.transform.localPosition = Vector3.zero;
			expressionItem.SetActive (true);

			UIEventListener.Get(expressionItem).onClick = OnClickPackageExpression;

			ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem ();
			expItem.root = expressionItem;
			expItem.bgSprite = expressionItem.transform.FindChild ("BGSprite").GetComponent<UISprite> ();
			expItem.fgSprite = expressionItem.transform.FindChild ("FGSprite").GetComponent<UISprite> ();
			if (item != null) {
				IExpressionAnimation	iea = ExpressionAnimationConfig.GetExpressionAnimation(item.ExpressionId);
				if(iea != null)
				{
					LoadSprite (expItem.fgSprite, iea.IconAtlas, iea.IconSpriteName);
				}
				expItem.fgSprite.SetDimensions(180, 180);
			}
			expriesionButtonList.Add(expressionItem);
			theExpressionGrid.repositionNow = true;
		}
	}
	
	// 当回退到 第一层表情sprite时
	private void BackToFirstExpressionLayer(GameObject obj)
	{
		WindowManager.sInstance.tempButtonOnClickFunction = OnClickCancelRole;

		AddAllGetExpression();
	}
	
	/// <summary>
	/// Parameterless form, so that it can be assigned to the shared back button function.
	/// </summary>
	private void BackToFirstExpressionLayer()
	{
		BackToFirstExpressionLayer(null);
	}
#endregion
#region SetRole
	/// <summary>
	/// Builds a new preview of tempUserRole in the add panel, with its collider turned off so it
	/// cannot be tapped, and loops the picked expression.
	/// </summary>
	private void SetTheAddRole()
	{
		if (tempRoleR!=null)
		{
			Destroy(tempRoleR);
		}
		
		tempRoleR = Instantiate(tempWholeRole) as GameObject;
		
		tempRoleR.transform.parent = tempRoleParentPanel;
		tempRoleR.transform.localScale = new Vector3(1, 1, 1);
		tempRoleR.transform.localEulerAngles = Vector3.zero;
		tempRoleR.transform.localPosition = Vector3.zero;
		
		tempRoleR.gameObject.SetActive(true);
		
		if(tempRoleR.GetComponent<BoxCollider>() != null)
		{
			tempRoleR.GetComponent<BoxCollider>().enabled = false;
		}
		
		IRole role = tempRoleR.GetComponent<IRole>();
		role.ThisUserRole = tempUserRole;
		role.ChangeSelected();
		if(role != null)
		{
			StartCoroutine(PlayThisAction(role, true));
		}
	}
	
	/// <summary>
	/// Wraps the index after a single step: with 3 roles, -1 becomes 2 and 3 becomes 0. Only steps
	/// of one are handled, which the arrow handlers keep.
	/// </summary>
	private void ChangeUserRoleAndSetIRole()
	{
		if(tempUserRoleNumber < 0)
		{
			tempUserRoleNumber += roleList.Count;
		}
		else if(tempUserRoleNumber == roleList.Count)
		{
			tempUserRoleNumber -= roleList.Count;
		}
		tempUserRole = roleList[tempUserRoleNumber];
		
		SetTheAddRole();
	}
#endregion
#region 加载相关
	/// <summary>
	/// If the sprite already uses the atlas, only the sprite name changes, and an empty name is
	/// logged as an error. Otherwise the atlas is loaded from the icon resources as
	/// atlasName/atlasName. An empty atlasName, a missing resource or a missing UIAtlas leaves the
	/// sprite unchanged.
	/// </summary>
	private void LoadSprite (UISprite changeObject, string atlasName, string spriteName)
	{
		if (changeObject != null)
		{
			if(changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName))
			{
				if(string.IsNullOrEmpty(spriteName))
				{
					Debug.LogError("Change spriteName is null !" + changeObject.name);
				}
				else
				{
					changeObject.spriteName = spriteName;
					changeObject.MakePixelPerfect ();
				}
			}
			else if(atlasName != string.Empty)
			{
				if(changeObject.atlas == null || !changeObject.atlas.name.Equals(atlasName))
				{
					GameObject atlasObj = Resources.Load (GlobalSetting.IconAtlasResources + atlasName + "/" + atlasName, typeof(GameObject)) as GameObject;
					if (atlasObj != null)
					{
						UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
						if(atlas != null)
						{
							changeObject.atlas = atlas;
							changeObject.spriteName = spriteName;
							changeObject.MakePixelPerfect ();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same as LoadSprite except that the atlas is loaded from the tools resource path with
	/// atlasName alone.
	/// </summary>
	private void LoadToolsSprite (UISprite changeObject, string atlasName, string spriteName)
	{
		if (changeObject != null)
		{
			if(changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName))
			{
				if(string.IsNullOrEmpty(spriteName))
				{
					Debug.LogError("Change spriteName is null !" + changeObject.name);
				}
				else
				{
					changeObject.spriteName = spriteName;
					changeObject.MakePixelPerfect ();
				}
			}
			else if(atlasName != string.Empty)
			{
				if(changeObject.atlas == null || !changeObject.atlas.name.Equals(atlasName))
				{
					GameObject atlasObj = Resources.Load (GlobalSetting.ToolsAtlasResources + atlasName, typeof(GameObject)) as GameObject;
					if (atlasObj != null)
					{
						UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
						if(atlas != null)
						{
							changeObject.atlas = atlas;
							changeObject.spriteName = spriteName;
							changeObject.MakePixelPerfect ();
						}
					}
				}
			}
		}
	}
#endregion
	// 清理所有表情描边的方法
	private void CleanExpressionLine()
	{
		// Puts the default frame back on every cell, clearing the pink highlight from the one
		// picked before.
		foreach (GameObject gob in expriesionButtonList)
		{
			gob.transform.FindChild("BGSprite").gameObject.GetComponent<UISprite>().spriteName = "bq_share_k200X200";
		}
	}
	// 重置移动动画
	private void ResetMoveUpPanel()
	{
		// Hides the role selector and moves the bottom panel back to y -500, the start of the move
		// up tween.
		showRoleAndButtomParentPanel.SetActive(false);
		bottomMovePanel.transform.localPosition = new Vector3(0, -500, 0);
	}
	// 移动动画开始
	IEnumerator PlayTheMoveUpTween()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		bottomMovePanel.GetComponent<TweenPosition>().enabled = true;
		bottomMovePanel.GetComponent<TweenPosition>().Play(true);
	}
	
	// 添加完人物之后添加人物和删除人物的按钮显示 情况
	private void AddOrDeleteButtonDisplay()
	{
		// With the default maximum of 3, the add button hides once 3 roles are shown and comes
		// back after a delete.
		if(DisplayRoleList.Count >= MaxPeopleDisplayNumber)
		{
			AddRoleButton.SetActive(false);
		}
		else
		{
			AddRoleButton.SetActive(true);
		}
		
		// Delete is hidden only when there is no role and no tool to remove.
		if(DisplayRoleList.Count == 0 && toolsList.Count == 0)
		{
			DeleteRoleButton.SetActive(false);
		}
		else
		{
			DeleteRoleButton.SetActive(true);
		}
	}
	
	// 当点击删除角色按钮或者取消添加角色按钮时人物默认处于可编辑状态
	private void TheRemoveOrCancelAddRole()
	{
		// With no roles left, the most recently added tool is selected, so Delete never keeps a
		// destroyed role.
		int roleCount = DisplayRoleList.Count;
		
		if(roleCount > 0)
		{
			CleanOtherRoleLine(DisplayRoleList[roleCount-1]);
		}
		else if(toolsList.Count > 0)
		{
			CleanOtherToolsLine(toolsList[toolsList.Count-1].transform.FindChild("Bubble").gameObject, true);
		}
	}
	#region 人物层级刷新显示
	
	/// <summary>
	/// Sorts the panels by their current depth, renumbers them 51, 52 and so on, gives the
	/// selection 51 + count so it is drawn on top, then sorts again so the list order matches the
	/// depths. With 3 panels the depths become 51 to 53 and the selection gets 54.
	/// </summary>
	private void SetDepth()
	{
		PanelDepthSort();
		for (int i = 0; i < allPanelList.Count; i ++)
		{
			allPanelList[i].depth = 51 + i;
			Debug.Log(allPanelList[i].gameObject.name);
		}
		
		tempDeleteRole.GetComponent<UIPanel>().depth = 51 + allPanelList.Count;
		
		PanelDepthSort();
	}
	
	/// <summary>
	/// Bubble sort on depth, lowest first; a pass with no swap ends it early.
	/// </summary>
	private void PanelDepthSort()
	{
		bool sorted = true;
		UIPanel tempPanel;
		for (int j = 0; j < allPanelList.Count; j ++)
		{
			sorted = true;
			for (int i = 0; i < allPanelList.Count - 1; i ++)
			{
				if(allPanelList[i].depth > allPanelList[i + 1].depth)
				{
					tempPanel = allPanelList[i];
					allPanelList[i] = allPanelList[i + 1];
					allPanelList[i + 1] = tempPanel;
					
					sorted = false;
				}
			}
			
			if(sorted)
			{
				break;
			}
		}
	}
	#endregion
	// 设置全部按钮可点击状态
	public void SetAllButton(bool canUse)
	{
		if(canUse)
		{
			BackButtonBoxCollider.enabled = true;
			ChangeCameraBoxCollider.enabled = true;
			TitleBoxCollider.enabled = true;
			DeleteRoleBoxCollider.enabled = true;
			CameraBoxCollider.enabled = true;
			AddRoleBoxCollider.enabled = true;
			
			if(!BackButtonBoxCollider.gameObject.activeSelf)
			{
				BackButtonBoxCollider.gameObject.SetActive(true);
			}
			if(!ChangeCameraBoxCollider.gameObject.activeSelf)
			{
				ChangeCameraBoxCollider.gameObject.SetActive(true);
			}
			
			WindowManager.sInstance.haveInfoWindow = true;
		}
		else
		{
			BackButtonBoxCollider.enabled = false;
			ChangeCameraBoxCollider.enabled = false;
			TitleBoxCollider.enabled = false;
			DeleteRoleBoxCollider.enabled = false;
			CameraBoxCollider.enabled = false;
			AddRoleBoxCollider.enabled = false;
			
			if(BackButtonBoxCollider.gameObject.activeSelf)
			{
				BackButtonBoxCollider.gameObject.SetActive(false);
			}
			if(ChangeCameraBoxCollider.gameObject.activeSelf)
			{
				ChangeCameraBoxCollider.gameObject.SetActive(false);
			}
			
			WindowManager.sInstance.haveInfoWindow = false;
		}
	}
}
