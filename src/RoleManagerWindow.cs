/*
 * Shows the player's roles as a grid of items followed by a new-role item, and drives the rename,
 * delete, share, head-generation and download flows from it. Start registers OnClickBack with
 * WindowManager, clears roleDic, shows the main panel and builds the grid from RoleManager's role
 * list. Selecting an item stores a fresh RoleItem in currentSelectRole and sets
 * RoleManager.CurrentSelectRole. Rename and delete send requests through GetServerDataControler
 * with this gameObject passed along, and RestNameSuccess and DeleteRoleObject apply the results. A
 * three-value state enum decides which panels UpdateState shows, while tempActiveRole holds the
 * IRole of each created role item so animations can be stopped and played by item name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoleManagerWindow : IWindow
{
    /// <summary>
    /// Handles to one grid item's parts; id matches the item's GameObject name, which is how
    /// selection and GetNowRole find the item again.
    /// </summary>
    public class RoleItem
    {
        public GameObject root;
        public GameObject roleObject;
        public UISprite starSprite;
        public UILabel nameLabel;
		public UILabel idLable;
        public string id;
        public IRole role;
        public uint type;
    }

    public enum RoleManagerWindowState
    {
        RMWS_MAIN,
        RMWS_SHARE,
        RMWS_RESETNAME,
    }

    /// <summary>
    /// Defaults to RMWS_MAIN, so Start shows the main panel.
    /// </summary>
    private RoleManagerWindowState currentRMWState;

    public GameObject tempRoleItem;
    public GameObject roleScrollView;
    public UIGrid theGrid;
    public GameObject BottomRightPanel;
    public GameObject RightPanel;
    public GameObject TopRightPanel;

    public GameObject mainObject;
    public GameObject shareObject;
    public GameObject resetNameObject;
    public GameObject resetNameRoleObject;
    private IRole resetNameRole;

    public GameObject topObject;

    public UIInput resetNameInput;

    public IRole ShareRole;
	
	public GameObject MainBackButton;

    /// <summary>
    /// Starts as an empty item with a null id; creating the first role replaces it, and
    /// DeleteRoleObject sets it to null.
    /// </summary>
    private RoleItem currentSelectRole = new RoleItem();
    /// <summary>
    /// Keyed by grid number as a string for roles and by addRoleItemId for the new-role item; its
    /// count positions the new-role item.
    /// </summary>
    private Dictionary<string, RoleItem> roleDic = new Dictionary<string, RoleItem>();
    RoleItem roleItem = new RoleItem();

    /// <summary>
    /// OnSelectChangeRole treats an item with this name as the new-role button rather than a role.
    /// </summary>
    private int addRoleItemId = 100;

    private List<IRole> tempActiveRole = new List<IRole>();
    private IRole tempNowRole;

    /// <summary>
    /// Counts selections; TheRolePlayNormalAnimation plays a random action only from the second
    /// selection on, so the automatic selection made while building the grid keeps the default
    /// animation.
    /// </summary>
    private int TheClickCount;

    /// <summary>
    /// roleDic is cleared before the grid is built because Dictionary.Add throws on a key that is
    /// already present.
    /// </summary>
    void Start()
    {
		WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;
        UserInfo.GetUserInfo.isForShare = false;
        roleDic.Clear();
        UpdateState();
        CreateAllRole();
    }

    void Update()
    {
    }

    public void OnClickLogOff()
    {
        // OK sends OnClickConfirmFastLogin back to this object; the two trailing empty strings
        // hide the title name and number parts of the box.
        WindowManager.sInstance.Show("MessageBoxWindow", gameObject, "OnClickConfirmFastLogin", "info_0026", "info_0058", "info_0016", "info_0027", string.Empty, string.Empty);
    }

    public void OnClickBack()
    {
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }

    /// <summary>
    /// Clears the stored user id and the role list before quitting the application.
    /// </summary>
    public void OnClickConfirmFastLogin()
    {
        StartConfig.SetStartData("theUserId", string.Empty);
        WindowManager.sInstance.Hide("MessageBoxWindow");
        RoleManager.sInstance.ClearRoleList();
        Application.Quit();
    }

    public void OnClickShareBack()
    {
        Debug.Log("点击了分享返回");
        currentRMWState = RoleManagerWindowState.RMWS_MAIN;
        UpdateState();
    }

    public void OnClickResetBack()
    {
        Debug.Log("点击了重命名返回");

		if(MainBackButton.activeSelf == false)
		{
			MainBackButton.SetActive(true);
		}
        currentRMWState = RoleManagerWindowState.RMWS_MAIN;
        UpdateState();
    }

    /// <summary>
    /// Only the Id is copied into a new UserRole along with the typed name; the loading window
    /// opened here stays up until RestNameSuccess hides it.
    /// </summary>
    public void OnClickOKResetName()
    {
        Debug.Log("修改名字");
        if (currentSelectRole != null)
        {
			if(MainBackButton.activeSelf == false)
			{
				MainBackButton.SetActive(true);
			}
            WindowManager.sInstance.Show("LoadingWindow"); 
            WindowManager.sInstance.haveInfoWindow = false;

            UserRole sendUserRole = RoleManager.sInstance.GetRole(currentSelectRole.id);
            UserRole userRole = new UserRole();
            userRole.Id = sendUserRole.Id;
            userRole.Name = resetNameInput.value;
            GetServerDataControler.GDC.ChangeName(gameObject, userRole);
        }
    }

    /// <summary>
    /// Both the grid label and the cached role's Name take the input's current value, so the input
    /// must still hold the submitted name.
    /// </summary>
    public void RestNameSuccess()
    {
        currentSelectRole.nameLabel.text = resetNameInput.value;
        UserRole tempUser = RoleManager.sInstance.GetRole(currentSelectRole.id);
        if (tempUser != null)
        {
            tempUser.Name = resetNameInput.value;
        }
        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        currentRMWState = RoleManagerWindowState.RMWS_MAIN;
        UpdateState();
    }

    /// <summary>
    /// Does nothing when there are no roles; the null check matters once DeleteRoleObject has
    /// cleared the selection.
    /// </summary>
    public void OnClickShare()
    {
        if (RoleManager.sInstance.GetRoleList().Count <= 0)
        {
            return;
        }
        if (currentSelectRole != null)
        {
            UserInfo.GetUserInfo.isForShare = true;
            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_ChangeRole);
        }
    }

    public void OnClickDownload()
    {
        Debug.Log("点击了下载");
        UmengSDKManager.sInstance.SendStart("DownLoad");
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_DownLoad);
    }

    /// <summary>
    /// 生成头像
    /// </summary>
    public void OnClickHead()
    {
        // Same guards as OnClickShare before switching to head generation.
        if (RoleManager.sInstance.GetRoleList().Count <= 0)
        {
            return;
        }
        if (currentSelectRole != null)
        {
            Debug.Log("点击了头像");
            UmengSDKManager.sInstance.SendStart("Head");
            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_HeadGeneration);
        } 
    }

    /// <summary>
    /// Hides the main back button while renaming; OnClickResetBack and OnClickOKResetName show it
    /// again.
    /// </summary>
    public void OnClickReset()
    {
        if (RoleManager.sInstance.GetRoleList().Count <= 0)
        {
            return;
        }
        if (currentSelectRole != null)
        {
			if(MainBackButton.activeSelf == true)
			{
				MainBackButton.SetActive(false);
			}
            currentRMWState = RoleManagerWindowState.RMWS_RESETNAME;
            UpdateState();
        }
    }

    public void OnClickDelete()
    {
        if (RoleManager.sInstance.GetRoleList().Count <= 0)
        {
            return;
        }
        if (currentSelectRole != null)
        {
            // The selected role's name becomes the box's title name, and OK sends
            // OnClickConfirmDelete back here.
            WindowManager.sInstance.Show("MessageBoxWindow", gameObject, "OnClickConfirmDelete", "info_0024", "info_0058", "info_0061", string.Empty, currentSelectRole.nameLabel.text, string.Empty);
        }
    }

    public void OnClickConfirmDelete()
    {
        Debug.Log("删除了一个角色");
        WindowManager.sInstance.Show("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = false;
        GetServerDataControler.GDC.DeleteRole(gameObject, currentSelectRole.id);
    }

    /// <summary>
    /// Removes the role from the animation list, from RoleManager and from the scene, then selects
    /// the first grid child that remains.
    /// </summary>
    public void DeleteRoleObject()
    {
        if (currentSelectRole != null)
        {
            GetNowRole(currentSelectRole.id);
            tempActiveRole.Remove(tempNowRole);

            RoleManager.sInstance.DelRole(currentSelectRole.id);
            // DestroyImmediate removes the child at once, so the childCount check below already
            // excludes it.
            DestroyImmediate(currentSelectRole.root);
            currentSelectRole = null;
            WindowManager.sInstance.Hide("LoadingWindow");
            WindowManager.sInstance.haveInfoWindow = true;
            theGrid.repositionNow = true;
            // Items are parented in creation order with the new-role item last, so more than one
            // child means child 0 is a remaining role.
            if (theGrid.gameObject.transform.childCount > 1)
            {
                theGrid.gameObject.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                OnSelectChangeRole(theGrid.gameObject.transform.GetChild(0).gameObject);
            }
        }
    }
    
    /// <summary>
    /// Example: an item named "100" switches to the new-role state; any other name becomes the
    /// selection, whose new RoleItem has no idLable or role set.
    /// </summary>
    public void OnSelectChangeRole(GameObject control)
    {
        TheClickCount += 1;
        string id = control.name;
        if (id == addRoleItemId.ToString())
        {
            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_NewRole);
        }
        else
        {
            currentSelectRole = new RoleItem();
            currentSelectRole.root = control;
            currentSelectRole.roleObject = control.transform.FindChild("RoleObject").gameObject;
            currentSelectRole.nameLabel = control.transform.FindChild("NameLabel").GetComponent<UILabel>();
            currentSelectRole.id = id;
            TheRolePlayNormalAnimation(id);
            RoleManager.sInstance.CurrentSelectRole = RoleManager.sInstance.GetRole(currentSelectRole.id);
            Debug.Log("当前选择的" + control.name);
        }
    }

    /// <summary>
    /// Two-column layout, odd numbers on the left and even on the right. Example: 1 gives (-266,
    /// 0), 2 gives (25, 0), 3 gives (-266, -290), 4 gives (25, -290).
    /// </summary>
    private Vector3 GetRoleItem(int number)
    {
        Vector3 position = new Vector3();
        if (number % 2 == 0)
        {
            position.x = 25f;
            position.y = (number / 2 - 1) * -290f;
        }
        else
        {
            position.x = -266f;
            position.y = ((number) / 2) * -290f;
        }
        return position;
    }

    /// <summary>
    /// Roles are numbered from 1 so the first one is selected inside CreateRoleItem. With an empty
    /// list currentSelectRole keeps its null id, GetNowRole matches nothing and PlayNormalActive
    /// plays nothing.
    /// </summary>
    public void CreateAllRole()
    {
        List<UserRole> tempList = RoleManager.sInstance.GetRoleList();
        int roleCount = tempList.Count;
        for (int i = 1; i <= roleCount; i++)
        {
            CreateRoleItem(i, tempList[i - 1]);
        }
        CreateRoleItem(addRoleItemId, null);
        AllRoleStop();
        GetNowRole(currentSelectRole.id);
        PlayNormalActive();
    }

    /// <summary>
    /// Parenting happens before the scale and rotation are reset, so those values are local to the
    /// grid.
    /// </summary>
    public void CreateRoleItem(int number, UserRole role)
    {
        GameObject tempRoleItemObject = Instantiate(tempRoleItem) as GameObject;
        tempRoleItemObject.transform.parent = theGrid.gameObject.transform;
        tempRoleItemObject.transform.localScale = Vector3.one;
        tempRoleItemObject.transform.localEulerAngles = Vector3.zero;
        GameObject addSprite = tempRoleItemObject.transform.FindChild("AddSprite").gameObject;
        if (role != null)
        {
            tempRoleItemObject.name = role.Id.ToString();
            tempRoleItemObject.transform.localPosition = GetRoleItem(number);
            tempRoleItemObject.SetActive(true);
			
			tempActiveRole.Add(tempRoleItemObject.transform.FindChild("RoleObject/NGUIRole").GetComponent<IRole>());
			
            RoleItem tempRoleItem = new RoleItem();
            tempRoleItem.root = tempRoleItemObject;
            tempRoleItem.roleObject = tempRoleItemObject.transform.FindChild("RoleObject").gameObject;
            tempRoleItem.nameLabel = tempRoleItemObject.transform.FindChild("NameLabel").GetComponent<UILabel>();
            tempRoleItem.idLable = tempRoleItemObject.transform.FindChild("idLabel").GetComponent<UILabel>();
            tempRoleItem.id = role.Id;
            tempRoleItem.nameLabel.text = role.Name;
            tempRoleItem.idLable.text = "ID:" + role.Id;
            tempRoleItem.role = tempRoleItem.roleObject.transform.FindChild("NGUIRole").GetComponent<IRole>();
            if (tempRoleItem.role != null)
            {
                tempRoleItem.role.ThisUserRole = role;
                tempRoleItem.role.ChangeSelected();
            }
            if (addSprite != null)
            {
                addSprite.SetActive(false);
            }

            // TheClickCount becomes 1 in this selection, so only the item's tweens play, not a
            // random action.
            if(number == 1)
            {
                OnSelectChangeRole(tempRoleItem.root);
                UIPlayTween[] tempAni = tempRoleItem.root.GetComponents<UIPlayTween>();
                for (int i = 0; i < tempAni.Length; i++)
                {
                    tempAni[i].Play(true);
                }
            }

            // The key is the grid number, not the role id.
            roleDic.Add(number.ToString(), tempRoleItem);
        }
        else
        {
            tempRoleItemObject.name = addRoleItemId.ToString();
            // The new-role item takes the slot after the last role; with two roles it gets number
            // 3, the left column of the second row.
            tempRoleItemObject.transform.localPosition = GetRoleItem(roleDic.Count + 1);
            tempRoleItemObject.SetActive(true);
            if (tempRoleItemObject.transform.FindChild("Checkmark").GetComponent<UISprite>() != null)
            {
                tempRoleItemObject.transform.FindChild("Checkmark").GetComponent<UISprite>().enabled = false;
                tempRoleItemObject.transform.FindChild("Checkmark/StarObject/StarSprite").GetComponent<UISprite>().enabled = false;
            }
            RoleItem tempRoleItem = new RoleItem();
            tempRoleItem.root = tempRoleItemObject;
            tempRoleItem.roleObject = tempRoleItemObject.transform.FindChild("RoleObject").gameObject;
            tempRoleItem.nameLabel = tempRoleItemObject.transform.FindChild("NameLabel").GetComponent<UILabel>();
            tempRoleItem.idLable = tempRoleItemObject.transform.FindChild("idLabel").GetComponent<UILabel>();
            GameObject theRoleObject = tempRoleItem.roleObject.transform.FindChild("NGUIRole").gameObject;
            if (theRoleObject != null)
            {
                theRoleObject.SetActive(false);
            }
            if (addSprite != null)
            {
                addSprite.SetActive(true);
            }
            // Replaces the Vector3.one scale set above for this item only.
            tempRoleItemObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            tempRoleItem.nameLabel.text = "新建人物";
            tempRoleItem.nameLabel.transform.localPosition = new Vector3(116f, -295f, tempRoleItem.nameLabel.transform.localPosition.z);
            tempRoleItem.idLable.text = string.Empty;
            roleDic.Add(addRoleItemId.ToString(), tempRoleItem);
        }

        theGrid.repositionNow = true;
    }
	
    /// <summary>
    /// RMWS_SHARE shows the share object but leaves RightPanel and TopRightPanel as they were.
    /// </summary>
    public void UpdateState()
    {
        if (currentRMWState == RoleManagerWindowState.RMWS_MAIN)
        {
            UpdateMainState();
        }
        else if (currentRMWState == RoleManagerWindowState.RMWS_RESETNAME)
        {
            UpdateResetNameState();
        }
        else if (currentRMWState == RoleManagerWindowState.RMWS_SHARE)
        {
            UpdateShareState();
        }
    }

    public void UpdateMainState()
    {
        mainObject.SetActive(true);
        RightPanel.SetActive(true);
        TopRightPanel.SetActive(true);
        resetNameObject.SetActive(false);
        shareObject.SetActive(false);
    }

    public void UpdateShareState()
    {
        mainObject.SetActive(false);
        resetNameObject.SetActive(false);
        shareObject.SetActive(true);
    }

    public void UpdateResetNameState()
    {
        mainObject.SetActive(false);
        RightPanel.SetActive(false);
        TopRightPanel.SetActive(false);
        resetNameObject.SetActive(true);
        // The role preview is looked up once and then reused; each time it is shown it displays
        // RoleManager's current selection.
        if (resetNameRole == null)
        {
            resetNameRole = resetNameObject.GetComponentInChildren<IRole>();
        }
        if (resetNameRole != null)
        {
            resetNameRole.ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
            resetNameRole.ChangeSelected();
        }
        shareObject.SetActive(false);
    }
	
	/// <summary>
	/// Example: the second selection stops all roles, finds the role for id and plays a random main
	/// action with its pause frames.
	/// </summary>
	void TheRolePlayNormalAnimation(string id)
	{
		if(TheClickCount > 1)
		{
		AllRoleStop();
		GetNowRole(id);
		IActionAnimation randomAction = ActionAnimationConfig.RandomMainAction();
		tempNowRole.Play(randomAction,randomAction.PauseFrames);
		}
	}
	
	void PlayNormalActive()
	{
		if(tempNowRole != null)
		{
			tempNowRole.Play(ActionDefault.ANIMATION_MOREN);
		}
	}
	
	/// <summary>
	/// Waits for three frame ends before playing the default animation on tempNowRole.
	/// </summary>
	IEnumerator PlayNormalActive(IActionAnimation action)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		tempNowRole.Play(ActionDefault.ANIMATION_MOREN);
	}
			
	/// <summary>
	/// Matches the name of the role's grandparent, the grid item above RoleObject; when nothing
	/// matches, tempNowRole keeps its earlier value.
	/// </summary>
	void GetNowRole(string id)
	{ 
		foreach(IRole role in tempActiveRole)
		{
			if(role.gameObject.transform.parent.parent.gameObject.name == id)
			{
				tempNowRole = role;
				break;
			}
		}
	}
	
	/// <summary>
	/// Stops every role that was added to tempActiveRole.
	/// </summary>
	void AllRoleStop()
	{
		foreach(IRole role in tempActiveRole)
		{
			role.Stop();
		}
	}
}
