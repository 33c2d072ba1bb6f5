/*
 * Main screen of a Unity/NGUI app that shows the user's roles, gold and token counts, a background
 * picker and a timed guided tour. Start builds a hidden background-picker panel, then either asks
 * the server for role info (when RoleManager has no roles) or calls CreateRole at once. CreateRole
 * clones one scroll-view item per role and names it with the role id, and UICenterOnChild's
 * centered item name is then used to look up the selected role. The background picker merges free
 * and paid background ids into sorted tempBackgroundKeys. nowTheBackgroundNumber indexes that list
 * and is shared by SetPackageDisplay, OnClickBuyItem, OnClickConfirmBuy and OnBuySuccess. The tour
 * is a chain of Invoke timers in which each step schedules the next, and the click handlers jump
 * one step ahead by cancelling the pending timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainWindow:IWindow
{
    public UILabel goldLabel;
    public UILabel tokenLabel;
    public UILabel idLabel;
    public UILabel nameLabel;
    public GameObject nameObj;
    public GameObject idObj;

    public Transform parentTransform;
    public GameObject displayPrefab;
    public UITexture MainBackgroundTexture;

    public UIScrollView roleScrollView;
    public GameObject tempViewItem;

	public GameObject roleRootObject;

    /// <summary>
    /// Horizontal spacing in local units between role items: item i sits at x = i * roleDis, so the
    /// third role (i = 2) is at 1280.
    /// </summary>
    public uint roleDis = 640;

    private UICenterOnChild centerChild;
    /// <summary>
    /// Set by CalculationRoleRootCenterPos to 0.3 of the screen width in pixels, then used as the
    /// role root's local x.
    /// </summary>
    private float roleRootCenterPos;
    private GameObject displayRolePanel;
    /// <summary>
    /// These three references point into the display panel created in InitDisplayRole and stay
    /// valid for the window's lifetime.
    /// </summary>
    private SetPoint tempSetPoint;
    private DisplayWidgetSetButton tempSetButton;
    private UITexture displayTexture;
    /// <summary>
    /// Update checks this each frame; when it is true it starts one screenshot coroutine and resets
    /// it, so each set yields exactly one screenshot.
    /// </summary>
    private bool GotoCamera;
    private GameObject temp;

    public UITexture backgroundTexture;
    
    /// <summary>
    /// Spawned role items in the same order as RoleManager's role list, so index 0 is the first
    /// role; the greeting animation code relies on that.
    /// </summary>
    private List<GameObject> roleListObject = new List<GameObject>();
    /// <summary>
    /// An index into tempBackgroundKeys, not a background id; InitDisplayRole resets it to 0 and
    /// the picker methods move it.
    /// </summary>
    private int nowTheBackgroundNumber = 1;
    /// <summary>
    /// Union of free and paid background ids, sorted ascending; it is rebuilt each time the picker
    /// opens, and an id present in both dictionaries appears twice.
    /// </summary>
    private List<uint> tempBackgroundKeys = new List<uint>();
    private List<uint> tempSDBackgroundKeys = new List<uint>();

    //新手引导------------------------------------------------
  
    public UISprite YinDao;                     //新手引导大底图
    public GameObject TextSprite;               //具体点击按钮的提示小底图
    public UIButton HeadButton;
    public UIButton NewButton;                  //新建按钮
    public UIButton CameraButton;               //相机按钮
    public UIButton ShopButton;                 //商城按钮
    public UIButton ExpressionButton;           //表情按钮
    public UILabel YinDaoLabel;                 //新手引导大底图上的文字
    public GameObject YinDaoTwo;                //新手引导提示玩过
    public GameObject Cat;                      //点击确认音按钮
    /// <summary>
    /// Tip texts written into YinDaoLabel, one per highlighted tour button, in the order the tour
    /// steps use them.
    /// </summary>
    private string newButtonTip = "喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵喵";
    private string headButtonTip = "嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶嘶";
    private string expressionButtonTip = "咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩咩";
    private string cameraButtonTip = "汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪汪";
    private string shopButtonTip = "咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪咪";
    private string goToNewTip = "跳转到新建页面";
    //------------------------------------------------------
    #region unity的方法
    void Start()
    {
		// Must run first: it creates displayRolePanel, displayTexture, tempSetPoint and
		// tempSetButton, which the picker methods use, and it applies the saved background.
		InitDisplayRole();
        // The template stays hidden; only its clones are shown, and CreateRole activates each
        // clone itself.
        tempViewItem.SetActive(false);
        // Empties roleListObject and the name and ID labels before any items are created.
        Clear();

        // With no roles loaded, a loading window is shown, info windows are held back, and role
        // info is requested with this GameObject passed along; CreateRole later hides the loading
        // window and restores haveInfoWindow.
        if (RoleManager.sInstance.GetRoleList().Count == 0)
        {
			WindowManager.sInstance.Show("LoadingWindow");
			WindowManager.sInstance.haveInfoWindow=false;
            GetServerDataControler.GDC.GetRoleInfo(gameObject);
        }
        else
        {
            CreateRole();

            CalculationRoleRootCenterPos();
            centerChild = roleScrollView.GetComponent<UICenterOnChild>();
            if (centerChild != null)
            {
                centerChild.Recenter();
            }
        }
		
		// The name and ID rows are shown only when at least one role exists, the same rule
		// CreateRole applies.
		List<UserRole> roleList=RoleManager.sInstance.GetRoleList();
		int count=roleList.Count;
		if(count==0)
		{
			if(nameObj.activeSelf)
			{
				nameObj.SetActive(false);
			}
			if(idObj.activeSelf)
			{
				idObj.SetActive(false);
			}
		}
		else
		{
			if(!nameObj.activeSelf)
			{
				nameObj.SetActive(true);
			}
			if(!idObj.activeSelf)
			{
				idObj.SetActive(true);
			}
		}

        // The second guide appears only when there is exactly one role and the stored flag is "0".
        // Writing "1" afterwards keeps it from showing again, and info windows stay held back
        // until OnClickHideyindao.
        if (count == 1 && StartConfig.GetStartData("isfirstYindao") == "0")
        {
            YinDaoTwo.gameObject.SetActive(true);
			WindowManager.sInstance.haveInfoWindow=false;
            StartConfig.SetStartData("isfirstYindao", "1");
        }

        // The new-version prompt is shown once per raised flag because the flag is cleared right
        // after.
        if (UserInfo.GetUserInfo.haveNewVersion)
        {
			WindowManager.sInstance.Show("PromptBoxWindow",gameObject,string.Empty, "info_0092", "info_0068",string.Empty,string.Empty,string.Empty,string.Empty);
            UserInfo.GetUserInfo.haveNewVersion = false;
        }
        // Hands WindowManager a callback that leads to the role-manager state through
        // OnClickRoleManager.
        WindowManager.sInstance.tempButtonOnClickFunction = TheRunInBackground;

    }
    #endregion
    /// <summary>
    /// Instantiates the picker panel under parentTransform at local (0, 140, 0) and keeps it
    /// hidden. It shows the static Texture child instead of the NGUIRole child and wires the
    /// panel's confirm and cancel buttons to OnClickBuyItem and OnCancelBuyItem.
    /// </summary>
    private void InitDisplayRole()
    {
        displayRolePanel = Instantiate(displayPrefab) as GameObject;
        displayRolePanel.transform.parent = parentTransform;
        displayRolePanel.transform.localScale = new Vector3(1f, 1f, 1f);
        displayRolePanel.transform.localEulerAngles = Vector3.zero;
        displayRolePanel.transform.localPosition = new Vector3(0f, 140f, 0f);
		displayRolePanel.gameObject.SetActive(false);
        tempSetPoint = displayRolePanel.transform.FindChild("PointPanel").GetComponent<SetPoint>();
        // Points the page indicator at this window's GameObject.
        tempSetPoint.targetFunctionObj = gameObject;
        tempSetPoint.gameObject.SetActive(false);
        displayRolePanel.gameObject.transform.FindChild("Panel/GameObject/NGUIRole").gameObject.SetActive(false);
        displayRolePanel.gameObject.transform.FindChild("Panel/GameObject/Texture").gameObject.SetActive(true);
        displayTexture = displayRolePanel.gameObject.transform.FindChild("Panel/GameObject/Texture").gameObject.GetComponent<UITexture>();
        nowTheBackgroundNumber = 0;
        tempSetButton = displayRolePanel.GetComponent<DisplayWidgetSetButton>();
        tempSetButton.OnClickSureBuyMoney1 = OnClickBuyItem;
        tempSetButton.OnClickCancel = OnCancelBuyItem;

        // The saved background is applied only if its id is a free background. The texture path is
        // Texture/BackgroundTexture/ plus the item's ItemIcon, and uint.Parse throws if the saved
        // value is not numeric.
        if (ItemConfig.BackGroudItemDic.ContainsKey(uint.Parse(StartConfig.TheMainBackground)))
        {
            ChangeTheBackground(StartConfig.TheMainBackground, Resources.Load("Texture/BackgroundTexture/" + ItemConfig.BackGroudItemDic[uint.Parse(StartConfig.TheMainBackground)].ItemIcon, typeof(Texture2D)) as Texture2D);
        }
    }

    void TheRunInBackground()
    {
        OnClickRoleManager();
    }

    #region 新手引导流程
    
    /// <summary>
    /// Starts the tour: shows the large panel, plays TextSprite's tweens (which also starts the
    /// timer chain), sets the first tip and shows Cat.
    /// </summary>
    void BeginYinDao()
    {
        YinDao.gameObject.SetActive(true);
        PlayYinDaoAni(TextSprite);
        LabeltextOne();
        Cat.gameObject.SetActive(true);
    }
    /// <summary>
    /// The parameter hides the component's own gameObject inside this method. Every UIPlayTween on
    /// the given object plays forward, then NewButtonTrue is scheduled one second later.
    /// </summary>
    void PlayYinDaoAni(GameObject gameObject)
    {
        UIPlayTween[] uiplaytweens;
        uiplaytweens = gameObject.GetComponents<UIPlayTween>();

        for (int i = 0; i < uiplaytweens.Length; i++)
        {
            uiplaytweens[i].Play(true);
        }
        Invoke("NewButtonTrue", 1f);
    }
    void LabeltextOne()
    {
        YinDaoLabel.text = newButtonTip;
        // Cancels any pending timed call of this same method; when it is called directly, there is
        // usually none.
        CancelInvoke("LabeltextOne");
    }
    /// <summary>
    /// Timer chain from the tour start: NewButtonTrue at 1 s, HeadButtonTrue at 3 s,
    /// ExpressionButtonTrue at 5 s, CameraButtonTrue at 7 s, ShopButtonTrue at 9 s, Over at 11 s
    /// and OnClickNew at 13 s. Each step hides the previous button, shows the next one and swaps
    /// the tip.
    /// </summary>
    void NewButtonTrue()
    {
        NewButton.gameObject.SetActive(true);
        CancelInvoke("NewButtonTrue");
        Invoke("HeadButtonTrue", 2f);
    }
    void HeadButtonTrue()
    {
        NewButton.gameObject.SetActive(false);
        HeadButton.gameObject.SetActive(true);
        YinDaoLabel.text = headButtonTip;
        CancelInvoke("HeadButtonTrue");
        Invoke("ExpressionButtonTrue", 2f);
    }
    void ExpressionButtonTrue()
    {
        HeadButton.gameObject.SetActive(false);
        ExpressionButton.gameObject.SetActive(true);
        YinDaoLabel.text = expressionButtonTip;
        CancelInvoke("ExpressionButtonTrue");
        Invoke("CameraButtonTrue", 2f);
    }
    void CameraButtonTrue()
    {
        ExpressionButton.gameObject.SetActive(false);
        CameraButton.gameObject.SetActive(true);
        YinDaoLabel.text = cameraButtonTip;
        CancelInvoke("CameraButtonTrue");
        Invoke("ShopButtonTrue", 2f);
    }
    void ShopButtonTrue()
    {
        CameraButton.gameObject.SetActive(false);
        ShopButton.gameObject.SetActive(true);
        YinDaoLabel.text = shopButtonTip;
        CancelInvoke("ShopButtonTrue");
        Invoke("Over", 2f);
    }
    void Over()
    {
        ShopButton.gameObject.SetActive(false);
        YinDaoLabel.text = goToNewTip;
        CancelInvoke("Over");
        // The tour ends by switching to the new-role state through OnClickNew, the same path as
        // the New button.
        Invoke("OnClickNew", 2f);
    }

    /// <summary>
    /// Each click handler does the next step's work immediately and cancels that step's pending
    /// timer so it won't run a second time. It then schedules the step after; clicking New at 2 s
    /// cancels HeadButtonTrue due at 3 s and schedules ExpressionButtonTrue for 4 s.
    /// </summary>
    public void OnClickNewButton()
    {
        CancelInvoke("HeadButtonTrue");
        NewButton.gameObject.SetActive(false);
        HeadButton.gameObject.SetActive(true);
        YinDaoLabel.text = headButtonTip;
        Invoke("ExpressionButtonTrue", 2f);
        
    }

    public void OnClickHeadButton()
    {
        CancelInvoke("ExpressionButtonTrue");
        HeadButton.gameObject.SetActive(false);
        ExpressionButton.gameObject.SetActive(true);
        YinDaoLabel.text = expressionButtonTip;
        Invoke("CameraButtonTrue", 2f);
         
    }
    public void OnClickExpressionButton()
    {
        CancelInvoke("CameraButtonTrue");
        ExpressionButton.gameObject.SetActive(false);
        CameraButton.gameObject.SetActive(true);
        YinDaoLabel.text = cameraButtonTip;
        Invoke("ShopButtonTrue", 2f);
    }
    public void OnClickCameraButton()
    {
        CancelInvoke("ShopButtonTrue");
        CameraButton.gameObject.SetActive(false);
        ShopButton.gameObject.SetActive(true);
        YinDaoLabel.text = shopButtonTip;
        Invoke("Over", 2f);
    }
    public void OnClickShopButton()
    {
        CancelInvoke("Over");
        ShopButton.gameObject.SetActive(false);
        YinDaoLabel.text = goToNewTip;
        Invoke("OnClickNew", 2f);
    }
    //点击提示玩过
    public void OnClickHideyindao()
    {
        // Restores haveInfoWindow, which Start cleared when it showed this guide; tapping a role
        // also reaches this method.
        YinDaoTwo.gameObject.SetActive(false);
		WindowManager.sInstance.haveInfoWindow=true;
    }

    #endregion 

    void Update()
    {
        if(GotoCamera == true)
        {
            // The coroutine runs on the shared CoroutineProvider instance rather than on this
            // component, and this GameObject is passed to the screenshot routine.
            CoroutineProvider.sInstance.StartCoroutine(ScreenshotManager.sInstance.MainScreenShot(gameObject));
            GotoCamera = false;
        }

    }

    #region 页面数据操作

    void Clear()
    {
        // Only forgets the item references; items already spawned under the scroll view are not
        // destroyed here.
        roleListObject.Clear();
        nameLabel.text = string.Empty;
        idLabel.text = string.Empty;
    }

    //角色的中心点委托
    void OnRoleCenterChildNoticeFinished()
    {
        // The centered item's name is the role id string set in CreateRole. If GetRole finds no
        // role, the labels and the current selection are left unchanged.
        if (centerChild != null && centerChild.centeredObject != null)
        {
            string Id = centerChild.centeredObject.name;
            UserRole role = RoleManager.sInstance.GetRole(Id);
            
            if (role != null)
            {
                nameLabel.text = role.Name;
                idLabel.text = role.Id.ToString();
				
                // Centering a role also makes it the current selection, which later state changes
                // read.
                RoleManager.sInstance.CurrentSelectRole = role;
             
                

            }
               
         
        }
    }
    //构造用户的角色信息
    public void CreateRole()
    {
        // Gold and token labels are refreshed every time roles are rebuilt.
        goldLabel.text = UserInfo.GetUserInfo.Gold.ToString();
		tokenLabel.text= UserInfo.GetUserInfo.Gold_token.ToString();

        List<UserRole> roleList = RoleManager.sInstance.GetRoleList();
        int roleCount = roleList.Count;
		if(roleCount==0)
		{
			if(nameObj.activeSelf)
			{
				nameObj.SetActive(false);
			}
			if(idObj.activeSelf)
			{
				idObj.SetActive(false);
			}
		}
		else
		{
			if(!nameObj.activeSelf)
			{
				nameObj.SetActive(true);
			}
			if(!idObj.activeSelf)
			{
				idObj.SetActive(true);
			}
		}
        for (int i = 0; i < roleCount; i++)
        {
            // Each item is a clone of the hidden template named with the role id; centering,
            // OnClickChange, OnClickExpression and PlayRandomAnimation all find roles by that
            // name.
            GameObject tempRole = Instantiate(tempViewItem) as GameObject;
            tempRole.name = roleList[i].Id.ToString();
            tempRole.transform.parent = roleScrollView.transform;
            tempRole.transform.localScale = Vector3.one;
            tempRole.transform.localEulerAngles = Vector3.zero;
            tempRole.transform.localPosition = new Vector3(i * roleDis, 0, 0);
            tempRole.SetActive(true);
            
            IRole tempIRole=tempRole.GetComponentInChildren<IRole>();

            if (tempIRole != null)
            {
                // The role data is assigned before ChangeSelected, the label texts and the default
                // animation, which all read ThisUserRole.
                tempIRole.ThisUserRole = roleList[i];
                tempIRole.ChangeSelected();
				tempRole.transform.FindChild("NameGameObject/NameLabel").gameObject.GetComponent<UILabel>().text=tempIRole.ThisUserRole.Name;
				tempRole.transform.FindChild("NameGameObject/IDLabel").gameObject.GetComponent<UILabel>().text="ID: "+tempIRole.ThisUserRole.Id;

				tempIRole.Play(ActionDefault.ANIMATION_MOREN);

                // The avatar's own BoxCollider is switched off; taps on the item go through the
                // root's UIEventTrigger, which is wired to OnClickRole below.
                BoxCollider bx = tempIRole.GetComponent<BoxCollider>();
                if (bx != null)
                {
                    bx.enabled = false;
                }
            }
            UIEventTrigger tempTrigger = tempRole.GetComponent<UIEventTrigger>();
            if (tempTrigger != null)
            {
                EventDelegate.Add(tempTrigger.onClick, OnClickRole);
            }

            roleListObject.Add(tempRole);


        }

        // Runs after every item exists: it places the role root, hooks the center callback so
        // labels and selection follow the centered item, and Recenter snaps to the nearest item.
        CalculationRoleRootCenterPos();
        centerChild = roleScrollView.GetComponent<UICenterOnChild>();
        if (centerChild != null)
        {
            centerChild.onFinished = OnRoleCenterChildNoticeFinished;
            centerChild.Recenter();
        }
		// Hides the loading window Start shows when roles had to be fetched, and lets info windows
		// appear again.
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow=true;

		// While firstLogin holds, the main screen asks about a pending Alipay trade; this comes before
		// a first login with quest 1 open shows the reward window and clears firstLogin.
		if(UserInfo.GetUserInfo.firstLogin)
		{
			GetServerDataControler.GDC.AlipayResultRequestInMainWindow(gameObject,StartConfig.tempAlipayString);
		}
		// The reward window is shown only on a first login with quest 1 still open, and both flags
		// are then set so it cannot repeat.
		if(!UserInfo.GetUserInfo.Quest1Complated)
		{
			if(UserInfo.GetUserInfo.firstLogin)
			{
				WindowManager.sInstance.Show("RenWuRewardWindow");
				UserInfo.GetUserInfo.firstLogin = false;
				UserInfo.GetUserInfo.Quest1Complated = true;
			}
		}

		// Coming back from the download or role-manager state, the first role plays animation
		// 60019 held for its PauseFrames. After 1.2 s, PlayDrfualAnimation returns it to the
		// default animation.
		if(ApplicationStateManager.sInstance.LastState== ApplicationState.AS_DownLoad || ApplicationStateManager.sInstance.LastState== ApplicationState.AS_RoleManager )
		{
			if(roleList.Count>0)
			{
				IActionAnimation greeting=ActionAnimationConfig.GetActionAnimation(60019);
				roleListObject[0].GetComponentInChildren<IRole>().Play(greeting,greeting.PauseFrames);

				Invoke("PlayDrfualAnimation",1.2f);
			}
		}

        // If nothing is selected yet, the first role becomes the default selection.
        if (RoleManager.sInstance.CurrentSelectRole == null && roleList.Count > 0)
        {
            RoleManager.sInstance.CurrentSelectRole = roleList[0];
        }
    }
    void PlayDrfualAnimation()
    {
        // Always targets roleListObject[0], matching the greeting started in CreateRole.
        roleListObject[0].GetComponentInChildren<IRole>().Play(ActionDefault.ANIMATION_MOREN);
    }

    #endregion

    /// <summary>
    /// 触摸玩偶
    /// </summary>
    void OnClickRole()
    {
        Debug.Log("点击了角色");
       PlayRandomAnimation();
        OnClickHideyindao();
    }
    /// <summary>
    /// Picks one random action and plays it only on the item whose name matches the currently
    /// centered item. If no action is returned, nothing happens.
    /// </summary>
    void PlayRandomAnimation()
    {
        IActionAnimation action = ActionAnimationConfig.RandomMainAction();
        if (action != null)
        {
            for (int i = 0; i < roleListObject.Count; i++)
            {
                if (centerChild.centeredObject.name == roleListObject[i].name)
                {
                    IRole tempWuJiAvatar = roleListObject[i].GetComponentInChildren<IRole>();
                    if (tempWuJiAvatar != null)
                    {
                        tempWuJiAvatar.Play(action.AnimationId);
                    }

                }
            }
        }
    }

    /// <summary>
    /// 进入人物选择界面
    /// </summary>
    public void OnClickDownload()
    {
        Debug.Log("点击了下载");
		UmengSDKManager.sInstance.SendStart("DownLoad");
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_DownLoad);
    }


	/// <summary>
	/// 点击跳转到角色管理界面
	/// </summary>
	public void OnClickRoleManager()
	{
		Debug.Log("点击了管理");
		UmengSDKManager.sInstance.SendStart("RoleManager");
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_RoleManager);
	}



    //分享
    public void OnClickShare()
    {
        Debug.Log("点击了分享");
        // Sharing needs at least one role. It falls back to the first role as the selection and
        // sets isForShare before entering the same change-role state that OnClickChange uses.
        if(RoleManager.sInstance.GetRoleList().Count>0)
        {
            if(RoleManager.sInstance.CurrentSelectRole == null)
                {
                    RoleManager.sInstance.CurrentSelectRole = RoleManager.sInstance.GetRoleList()[0];
                }
           
                UmengSDKManager.sInstance.SendStart("Share");
		 UserInfo.GetUserInfo.isForShare =true;
                ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_ChangeRole);        
           
        }

        
    }
	//点击变更
	public void OnClickChange()
	{
	    // The selection is taken from the centered item. If the id lookup returns null, no state
	    // change happens.
	    if(RoleManager.sInstance.GetRoleList().Count>0)
	    {
		if (centerChild != null && centerChild.centeredObject != null)
		{
		    
		    string Id = centerChild.centeredObject.name;
		  
		RoleManager.sInstance.CurrentSelectRole = RoleManager.sInstance.GetRole(Id);
             }
             if(RoleManager.sInstance.CurrentSelectRole!=null)
             {
	     	 ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_ChangeRole);
	     }
	    }
	}
	
    /// <summary>
    /// 进入完全捏脸界面
    /// </summary>
    public void OnClickNew()
    {
        Debug.Log("点击了新建");
		UmengSDKManager.sInstance.SendStart("NewRole");
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_NewRole);
    }

    /// <summary>
    /// 进入相机界面
    /// </summary>
    public void OnClickTakePhoto()
    {
        Debug.Log("点击了照相");
		UmengSDKManager.sInstance.SendStart("Camera");
        if (RoleManager.sInstance.GetRoleList().Count > 0)
        {
            // The camera state is entered only on the listed platforms; elsewhere the tap just
            // sends the analytics event. theSceneId is reset to 0 before the switch.
            if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor))
            {
                //相机界面
                ScreenshotManager.sInstance.BeforeCameraSceneClean();
                UserInfo.GetUserInfo.theSceneId = 0;
                ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_AndroidCutScreen);
            }
        }
        else
        {
            Debug.Log("请先创建角色");
        }
    }

	public void GetScreenShotSuccess()
	{
        // Hides the role template, shows the background texture and activates the phone camera.
        tempViewItem.SetActive(false);
        backgroundTexture.gameObject.SetActive(true);
        PhoneCameraManager.sInstance.ActivateCamera();
	}

	void HideTempViewItem()
    {
        tempViewItem.SetActive(false);
    }

    public void OnClickExpression()
    {
        // Unlike OnClickChange, this switches state even when the id lookup returned null.
        if (RoleManager.sInstance.GetRoleList().Count > 0)
        {
            if (centerChild != null && centerChild.centeredObject != null)
            {
                string Id = centerChild.centeredObject.name;

                RoleManager.sInstance.CurrentSelectRole = RoleManager.sInstance.GetRole(Id);
            }
            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Expression);
        }
    }

    /// <summary>
    /// 进入商城页面
    /// </summary>
    public void OnClickShop()
    {
        Debug.Log("点击了商店");
		UmengSDKManager.sInstance.SendStart("Shop");
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Shop);
    }

    public void OnClickMoneyShop()
    {
        Debug.Log("点击了增加金币");
        //需要跳转到增加金币，点击增加金币及代表着商店可点击，因此使用商店代码。
        CoroutineProvider.sInstance.isGoToMoneyShop = true;
        UmengSDKManager.sInstance.SendStart("AddMoney");
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Shop);
    }

    public void OnClickChangeBackgroundShop()
    {
        // Info windows are held back while the picker is open; OnClickBuyItem, OnCancelBuyItem and
        // the purchase result handlers set the flag back to true.
        WindowManager.sInstance.haveInfoWindow = false;
        displayRolePanel.SetActive(true);

        // With no overlapping ids, this total equals tempBackgroundKeys.Count and gives the number
        // of indicator points.
        int tempCount = ItemConfig.BackGroudItemDic.Count + ItemConfig.SDBackGroudItemDic.Count;

        tempBackgroundKeys.Clear();
        foreach (uint tempId in ItemConfig.BackGroudItemDic.Keys)
        {
            tempBackgroundKeys.Add(tempId);
        }

        foreach (uint tempId in ItemConfig.SDBackGroudItemDic.Keys)
        {
            tempBackgroundKeys.Add(tempId);
        }

        // Sorting gives a stable page order. For example, free ids {1, 3} and paid id {2} give [1,
        // 2, 3], and a saved id "3" maps to page index 2.
        tempBackgroundKeys.Sort();

        // If there are no keys or the saved id is not a free background, the method returns after
        // showing the panel, before the indicator or buttons are set up.
        if (tempBackgroundKeys.Count != 0 && ItemConfig.BackGroudItemDic.ContainsKey(uint.Parse(StartConfig.TheMainBackground)))
        {
            displayTexture.mainTexture = Resources.Load("Texture/BackgroundTexture/" + ItemConfig.BackGroudItemDic[uint.Parse(StartConfig.TheMainBackground)].ItemIcon, typeof(Texture2D)) as Texture2D;

        }
        else
        {
            return;
        }

        // The Sprite child marks paid backgrounds: it is hidden for free ones here and shown for
        // paid ones in SetPackageDisplay.
        displayTexture.gameObject.transform.FindChild("Sprite").gameObject.SetActive(false);
        nowTheBackgroundNumber = tempBackgroundKeys.IndexOf(uint.Parse(StartConfig.TheMainBackground));
        // SetMoney receives the replace prompt with true for a free background, or the price
        // string with false for a paid one.
        tempSetButton.SetMoney("是否替换当前背景", true);
        tempSetPoint.gameObject.SetActive(true);
        tempSetPoint.InitPoint(tempCount);
        tempSetPoint.SetNowNumber(nowTheBackgroundNumber);
    }

    /// <summary>
    /// pageIndex comes from SetPoint and must be in range of tempBackgroundKeys; the paid
    /// dictionary is checked first, so an id in both is shown as paid with its price.
    /// </summary>
    public void SetPackageDisplay(int pageIndex)
    {
        if (ItemConfig.SDBackGroudItemDic.ContainsKey(tempBackgroundKeys[pageIndex]))
        {
            displayTexture.mainTexture = Resources.Load("Texture/BackgroundTexture/" + ItemConfig.SDBackGroudItemDic[tempBackgroundKeys[pageIndex]].ItemIcon, typeof(Texture2D)) as Texture2D;
            displayTexture.gameObject.transform.FindChild("Sprite").gameObject.SetActive(true);
            tempSetButton.SetMoney(ItemConfig.SDBackGroudItemDic[tempBackgroundKeys[pageIndex]].Gold.ToString(), false);
        }
        else
        {
            displayTexture.mainTexture = Resources.Load("Texture/BackgroundTexture/" + ItemConfig.BackGroudItemDic[tempBackgroundKeys[pageIndex]].ItemIcon, typeof(Texture2D)) as Texture2D;
            displayTexture.gameObject.transform.FindChild("Sprite").gameObject.SetActive(false);
            tempSetButton.SetMoney("是否替换当前背景", true);
        }

        // The remembered page is what OnClickBuyItem and OnBuySuccess act on.
        nowTheBackgroundNumber = pageIndex;


    }

    public void OnClickBuyItem(GameObject go)
    {
        // A paid background starts a server purchase. A free one is saved and applied at once, and
        // the panel closes in both cases.
        if (ItemConfig.SDBackGroudItemDic.ContainsKey(tempBackgroundKeys[nowTheBackgroundNumber]))
        {
            OnClickConfirmBuy();
        }
        else
        {
            string tempIcon = string.Empty;
            if (ItemConfig.BackGroudItemDic.ContainsKey(tempBackgroundKeys[nowTheBackgroundNumber]))
            {
                // The id string is saved before ChangeTheBackground so the choice persists and is
                // sent to the server.
                StartConfig.TheMainBackground = tempBackgroundKeys[nowTheBackgroundNumber].ToString();

                tempIcon = ItemConfig.BackGroudItemDic[tempBackgroundKeys[nowTheBackgroundNumber]].ItemIcon;
                StartConfig.SaveFile();
                ChangeTheBackground(StartConfig.TheMainBackground, Resources.Load("Texture/BackgroundTexture/" + tempIcon, typeof(Texture2D)) as Texture2D);
            }

            WindowManager.sInstance.haveInfoWindow = true;

        }

        // The indicator is closed before the panel is hidden, the same order used by
        // OnCancelBuyItem.
        tempSetPoint.OverSelf();
        displayRolePanel.SetActive(false);
    }

    public void OnCancelBuyItem(GameObject go)
    {
        tempSetPoint.OverSelf();
        WindowManager.sInstance.haveInfoWindow = true;
        displayRolePanel.SetActive(false);
    }

    public void OnClickConfirmBuy()
    {
        Debug.Log("点了一次购买物品");
        // The loading window stays up until a result handler hides it; OnBuySuccess and OnBueFail
        // both do.
        WindowManager.sInstance.Show("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow=false;
        // The selected page's id is sent as the item id together with the fixed type "17".
        GetServerDataControler.GDC.BuyItemByID(gameObject,"17", tempBackgroundKeys[nowTheBackgroundNumber].ToString());
    }


    ///更新金币与代币数量
    public void UpdataAlipay()
    {
        // Refreshes both currency labels, then replaces any open prompt with a new one that
        // targets this GameObject.
        goldLabel.text = UserInfo.GetUserInfo.Gold.ToString();
        tokenLabel.text = UserInfo.GetUserInfo.Gold_token.ToString();
		WindowManager.sInstance.Hide("PromptBoxWindow");
		WindowManager.sInstance.haveInfoWindow=true;
		WindowManager.sInstance.Show("PromptBoxWindow",gameObject,"OnClicBuy","info_0032", "info_0068",string.Empty,string.Empty,string.Empty,string.Empty);
    }


    public void OnBuySuccess()
    {
        goldLabel.text = UserInfo.GetUserInfo.Gold.ToString();
        tokenLabel.text = UserInfo.GetUserInfo.Gold_token.ToString();
        string tempIcon = string.Empty;
        
        // nowTheBackgroundNumber still indexes the page that was bought, so the saved id, the icon
        // and the moved item all come from that same key.
        StartConfig.TheMainBackground =tempBackgroundKeys[nowTheBackgroundNumber].ToString();

        if (ItemConfig.SDBackGroudItemDic.ContainsKey(tempBackgroundKeys[nowTheBackgroundNumber]))
        {
            tempIcon = ItemConfig.SDBackGroudItemDic[tempBackgroundKeys[nowTheBackgroundNumber]].ItemIcon;    
        }
        else
        {
            tempIcon = ItemConfig.BackGroudItemDic[tempBackgroundKeys[nowTheBackgroundNumber]].ItemIcon;  
        }
        
        // Saving comes before ChangeTheBackground, mirroring the free-background path in
        // OnClickBuyItem.
        StartConfig.SaveFile();
        ChangeTheBackground(StartConfig.TheMainBackground, Resources.Load("Texture/BackgroundTexture/" + tempIcon, typeof(Texture2D)) as Texture2D);

        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow=true;
        WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);

        // The purchased item record is taken from the paid dictionary and passed to ItemConfig as
        // a background-type item.
        ItemConfig.MoveItemToUserDic(EmItemType.IT_BackGroud, ItemConfig.SDBackGroudItemDic[tempBackgroundKeys[nowTheBackgroundNumber]]);
    }

    public void OnBueFail()
    {
        // Closes the loading window, restores info windows and shows the failure prompt.
        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0031", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    private void CalculationRoleRootCenterPos()
    {
        // Uses pixel screen width as a local x; a 1080-pixel-wide screen gives x = 324 while y and
        // z are kept.
        int screeWidth = Screen.width;
        roleRootCenterPos = screeWidth * 0.3f;
        Debug.Log("Scree = " + screeWidth);
        roleRootObject.transform.localPosition = new Vector3(roleRootCenterPos, roleRootObject.transform.localPosition.y, roleRootObject.transform.localPosition.z);

    }

    private void ChangeTheBackground(string id, Texture2D tex)
    {
        // Applies the texture locally, reports the id to the server, then unloads unused assets so
        // the previous background texture can be released.
        MainBackgroundTexture.mainTexture = tex;
        GetServerDataControler.GDC.ChangeBackground(id);
        Resources.UnloadUnusedAssets();
    }
}
