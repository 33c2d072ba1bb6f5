/*
 * Runs the role download screen as three states, each shown by activating one of three child
 * objects; UpdateState picks the view that matches downloadState, which starts at
 * DS_BEFOREDOWNLOAD. Entering an id requests that role from the server with this gameObject, and
 * an empty id shakes the input with a temporary UIPlayTween. OnNeedBuyItem asks the player to
 * confirm a purchase; confirming moves to DS_DOWNLOAD, starts the progress tween and sends the buy
 * request. OnDownLoadedRole moves to DS_AFTERDOWNLOAD and starts RestRoleObj to show the
 * downloaded role. Sharing then copies that role's id to ScreenshotManager and changes to
 * AS_ChangeRole.
 */
using System.Collections;
using UnityEngine;

public class DownloadWindow : IWindow
{
    /// <summary>
    /// Only OnClickConfirmBuy and OnDownLoadedRole assign the field; its default is
    /// DS_BEFOREDOWNLOAD, value 0.
    /// </summary>
    private enum DownloadState
    {
        DS_BEFOREDOWNLOAD = 0,//下载前
        DS_DOWNLOAD,	//下载中
        DS_AFTERDOWNLOAD	//下载后
    }

    //界面上的文框
    public UIInput roleIdInput;

    //ok按钮
    public UIButton okButton;

    //不同状态的节点
    public GameObject downloadBeforeObject;
    public GameObject downloadObject;
    public GameObject downloadAfterObject;
    //进度条
    public TweenPosition tp;

    //下载显示的魔将对象
    public IRole dowloadRoleObject;

    //是否抖动
    private bool isClickDownload;
    
    //当前状态
    private DownloadState downloadState;

    void Start()
    {
        //放回按钮
        WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(OnClickBack);

        // downloadState still holds its default here, so Start shows the before-download view.
        UpdateState();
    }

    void Update()
    {
    }

    #region 按钮
    #region 请求下载
    //点击下载按钮
    public void OnClickDownload()
    {
        if (roleIdInput.value.Length > 0)
        {
            Debug.Log("点击了下载按钮");

            ShowDownloadConfirmMessageBox();
        }
        else
        {
            if (okButton.gameObject.GetComponent<UIPlayTween>() == null)
            {
                // The flag marks the first finish of the shake; InputTipsFinshed clears it and
                // then removes the tween on the following finish.
                isClickDownload = true;
                UIPlayTween tween = okButton.gameObject.AddComponent<UIPlayTween>();
                tween.includeChildren = true;
                tween.tweenGroup = 4;
                tween.tweenTarget = roleIdInput.gameObject;
                tween.playDirection = AnimationOrTween.Direction.Toggle;
                EventDelegate.Add(tween.onFinished, InputTipsFinshed);
            }
        }
    }
    #endregion
    
    #region 离开此界面
    //点击返回按钮
    public void OnClickBack()
    {
        Debug.Log("点击了返回按钮");

        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }
    #endregion

    #region 主动取消下载
    //点击取消按钮(或者单击屏幕空白处)
    public void OnClickCancel()
    {
        Debug.Log("点击了取消按钮");
    }
    #endregion

    #region 下载后进行分享
    //点击分享按钮
    public void OnClickShare()
    {
		// Fills the share fields from the downloaded role in UserInfo before the state change.
		// GetRole uses the id on dowloadRoleObject, which RestRoleObj assigned from that same
		// UserInfo role.
		ScreenshotManager.sInstance.share_role_id = UserInfo.GetUserInfo.DownLoadUserRole.Id;
		ScreenshotManager.sInstance.share_source = "0";
		ScreenshotManager.sInstance.share_animation_id = string.Empty;
		
		RoleManager.sInstance.CurrentSelectRole = RoleManager.sInstance.GetRole(dowloadRoleObject.ThisUserRole.Id);
		
		UserInfo.GetUserInfo.isForShare = true;
		
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_ChangeRole);

        Debug.Log("点击了分享按钮");
	}
	#endregion
	#endregion

	#region 各种情况下的状态更新
	#region 更新下载前的状态
	//更新下载前的状态
	public void UpdateBeforeDownloadingState()
    {
        Debug.Log("更新下载前状态");

        downloadBeforeObject.SetActive(true);
        // Resetting and then disabling parks the progress tween at its start until
        // UpdateDownloadingState enables it again.
        tp.ResetToBeginning();
        tp.enabled = false;

        downloadObject.SetActive(false);
        downloadAfterObject.SetActive(false);
    }
    #endregion

    #region 更新下载中的状态
    //更新下载中的状态
    public void UpdateDownloadingState()
    {
        Debug.Log("更新下载状态");

        tp.enabled = true;
        tp.Play();
        downloadBeforeObject.SetActive(false);
        downloadObject.SetActive(true);
        downloadAfterObject.SetActive(false);

        //下面调用是为了如果body3D还没加载完成的情况下
        Invoke("UpdateAfterDownloadingState",1.0f);
    }
    #endregion

    #region 更新下载后的状态
    //更新下载后的状态
    public void UpdateAfterDownloadingState()
    {
        Debug.Log("更新下载后状态");

        downloadBeforeObject.SetActive(false);
        downloadObject.SetActive(false);
        downloadAfterObject.SetActive(true);

    }
    #endregion

    //根据状态更新界面显示
    public void UpdateState()
    {
        if (downloadState == DownloadState.DS_BEFOREDOWNLOAD)
        {
            UpdateBeforeDownloadingState();
        }
        else if (downloadState == DownloadState.DS_DOWNLOAD)
        {
            UpdateDownloadingState();
        }
        else if (downloadState == DownloadState.DS_AFTERDOWNLOAD)
        {
            UpdateAfterDownloadingState();
        }
    }
    #endregion

    #region 二次确认
    //显示下载二次确认消息窗口
    public void ShowDownloadConfirmMessageBox()
    {
        // The id is kept in UserInfo.userroleidForDownload and is also passed to GetUserRole with
        // this gameObject.
        UserInfo.GetUserInfo.userroleidForDownload = roleIdInput.value;
        GetServerDataControler.GDC.GetUserRole(gameObject, roleIdInput.value);
    }

    //确认下载
    public void OnClickDownloadConfrim()
    {
        Debug.Log("点击了确认下载");

        UserInfo.GetUserInfo.userroleidForDownload = roleIdInput.value;
        GetServerDataControler.GDC.GetUserRole(gameObject, roleIdInput.value);
    }
    
    //取消下载
    public void OnClickDownloadCancel()
    {
        Debug.Log("点击了取消下载");
    }
    #endregion

    #region 动画
    //某些情况下对body添加动画
    public void InputTipsFinshed()
    {
        // The shake works as in the OK button case: the first finish replays the tween in reverse
        // and clears the flag, and the second finish destroys it.
        if (isClickDownload)
        {
            UIPlayTween tween = okButton.gameObject.GetComponent<UIPlayTween>();

            if (tween != null)
            {
                tween.includeChildren = true;
                tween.tweenGroup = 4;
                tween.tweenTarget = roleIdInput.gameObject;
                tween.playDirection = AnimationOrTween.Direction.Toggle;
                tween.Play(false);
                isClickDownload = false;
            }
        }
        else
        {
            UIPlayTween tween = okButton.gameObject.GetComponent<UIPlayTween>();
            if (tween != null)
            {
                NGUITools.Destroy(tween);
            }
        }
    }
    #endregion

    #region 金币不足
    //金币不足
    public void OnNeedBuyItem(string gold)
    {
        // gold goes in as the last message box argument, and OnClickConfirmBuy is the confirm
        // callback named by string.
        WindowManager.sInstance.Show("MessageBoxWindow", gameObject, "OnClickConfirmBuy", "info_0033", "info_0058", "info_0061", string.Empty, string.Empty, gold);
    }

    //确认购买
    public void OnClickConfirmBuy()
    {
        // The state is set before the view update, so a later UpdateState call keeps the
        // downloading view.
        downloadState = DownloadState.DS_DOWNLOAD;
        UpdateDownloadingState();

        // This class only reads the item id from UserInfo.buyitemForDownload and never sets it.
        GetServerDataControler.GDC.BuyItemByIDForDownload(gameObject, UserInfo.GetUserInfo.buyitemForDownload);
    }
    #endregion

    #region 成功下载
    //成功下载
    public void OnDownLoadedRole()
    {
        downloadState = DownloadState.DS_AFTERDOWNLOAD;

        tp.enabled = false;
        
        // Hides the grandparent of the progress tween's object, which takes the whole progress bar
        // group off screen.
        tp.gameObject.transform.parent.parent.gameObject.SetActive(false);
        
        UpdateState();

        // The coroutine runs on CoroutineProvider's instance, not on this window.
        CoroutineProvider.sInstance.StartCoroutine(RestRoleObj());
    }
    #endregion

    #region 魔将下载
    public IEnumerator RestRoleObj()
    {
        dowloadRoleObject.gameObject.SetActive(true);
        // The role object is activated first, and the role is assigned only after the frame ends;
        // then it is selected and Play is called with 60001.
        yield return new WaitForEndOfFrame();

        dowloadRoleObject.ThisUserRole = UserInfo.GetUserInfo.DownLoadUserRole;
        dowloadRoleObject.ChangeSelected();
        dowloadRoleObject.Play(60001);
	}
	#endregion
}
