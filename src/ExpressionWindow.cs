/*
 * Pages through the user's roles, one page per role, showing each as a grid of animated previews
 * in three side-by-side scroll views with a row of page dots. Start builds every item and dot once
 * through CreateAllExp and plays one action on each center item. A press counted in OnPressItem
 * and sampled in Update is compared with the release point in OnDragOver. A horizontal swipe loads
 * the next or previous role into a side view and tweens the row 632 units, and MoveFinished loads
 * that role into the center and snaps the row back. Clicking a center shop item changes
 * application state, and other clicks open the share view, which repeats the chosen action.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ExpressionWindow :IWindow
{
    
    
    #region inspector参数
    public GameObject roleListObject;
    public GameObject selectListObject;
    public UIScrollView leftExpScorllView;
    public UIScrollView centerExpScorllView;
    public UIScrollView rightExpScorllView;

    public GameObject tempExpItemObject;
    public GameObject tempSelectNodeObject;

    public UILabel roleNameLabel;

    public GameObject mainObject;
    public GameObject shareObject;
    public UISprite wholeBodySprite;
    public UISprite halfBodySprite;
	/// <summary>
	/// Set by OnPressItem and cleared by Update after one pointer sample, so each press asks for a
	/// single read of the swipe start.
	/// </summary>
	public bool isPress = false;
    /// <summary>
    /// Counts presses not yet matched by OnDragOver; only a positive count lets the end of a drag
    /// turn a page.
    /// </summary>
    private int triggerCount = 0;
    /// <summary>
    /// Index into actionList used to name center items as they are built; CreateAllExp resets it to
    /// 0 and NextAnimationIndex stops it at the last index.
    /// </summary>
    private int currentAnimationIndex = 0;
    public GameObject wholeBodyRoleObject;
    public GameObject halfBodyRoleObject;
    #endregion
    

    #region 声明变量
    public enum EXPVIEW
    {
        EV_LEFT = 0,
        EV_CENTER = 1,
        EV_RIGHT = 2
    }


    /// <summary>
    /// Filled in Start; UpdateShowRole reads the role list again instead of this field.
    /// </summary>
    List<UserRole> roleList = null;
    /// <summary>
    /// 起始坐标
    /// </summary>
    Vector3 lastPos = Vector3.zero;

    /// <summary>
    /// 终止坐标
    /// </summary>
    Vector3 pos = Vector3.zero;

    /// <summary>
    /// 一共显示几个角色
    /// </summary>
    int totalPage = 10;

    /// <summary>
    /// 当前显示是第几个角色
    /// </summary>
    int currentPage = 1;

    /// <summary>
    /// Exp数组
    /// </summary>
    Dictionary<int,List<ExpItem>> expDic = new Dictionary<int,List<ExpItem>>();

    /// <summary>
    /// 选择节点集合
    /// </summary>
    List<SelectNodeObject> selectNodeList = new List<SelectNodeObject>();

    /// <summary>
    /// 本地动画对应的动作集合
    /// </summary>
    List<uint>  actionList = new List<uint>();

    /// <summary>
    /// 触摸方向
    /// </summary>
    TouchDirection currentTouchDir = TouchDirection.TD_NULL;
   
    /// <summary>
    /// Preview components under the share view's role objects, looked up in Start; only the
    /// whole-body one plays the chosen action.
    /// </summary>
    IRole halfBodyRole = null;
    IRole wholeBodyRole = null;
    /// <summary>
    /// Role on the current page; it stays null when there are no roles, and UpdateShowRole replaces
    /// it as pages turn.
    /// </summary>
    UserRole currentShowRole = null;
    public enum TouchDirection
    {
        TD_NULL = 0,
        TD_LEFT = 1,
        TD_RIGHT = 2
    }

    #region 分享
    /// <summary>
    /// Animation id of the action opened in the share view, played by both share timers.
    /// </summary>
    uint wholeCurrentAniId;
    #endregion
    #endregion
    void Start()
    {
        #region 分享数据的初始化
        // Each share role object needs a child named NGUIRole; without one, Find returns null and
        // reading gameObject throws.
        this.halfBodyRole = this.halfBodyRoleObject.transform.Find("NGUIRole").gameObject.GetComponent<IRole>();
        this.wholeBodyRole = this.wholeBodyRoleObject.transform.Find("NGUIRole").gameObject.GetComponent<IRole>();
        #endregion

        // totalPage equals the role count and bounds RightPage; CreateAllExp sets it again.
        totalPage = RoleManager.sInstance.GetRoleList().Count;

        // Cleared before CreateAllExp so each item and dot is recorded only once.
        expDic.Clear();
        selectNodeList.Clear();

        // Starts on the grid view with any share timers cancelled.
        this.SetShowExpDetailsWindow(false, null);

        // PlayAllRoleAni and CreateExpItem index this list, so it has to be loaded before
        // CreateAllExp runs.
        actionList = ActionAnimationConfig.GetActionAnimationList();

        roleList = RoleManager.sInstance.GetRoleList();
        // With no roles, currentShowRole stays null and every preview is given a null user role.
        if (roleList.Count > 0)
        {
            roleNameLabel.text = roleList[0].Name;
            this.currentShowRole = roleList[0];
        }
        else
        {
            roleNameLabel.text = string.Empty;
        }

        this.CreateAllExp();

        this.PlayAllRoleAni();
    }

    #region 分享点击函数
    /// <summary>
    /// Each press adds one to triggerCount; Update then records the pointer as the swipe start.
    /// </summary>
    public void OnPressItem()
    {
        isPress = true;
        triggerCount++;
    }

    /// <summary>
    /// Turns the item colliders and scroll views back on after a swipe or page turn switched them
    /// off.
    /// </summary>
    public void OnReleaseItem()
    {
        isPress = false;
        this.SetActiveAllExpBox(true);
        this.SetActiveView(true);
    }

    /// <summary>
    /// Switches between the grid and the share view. control is a clicked item whose name
    /// CreateExpItem set to an action id; a name that is not a number makes Convert.ToUInt32 throw.
    /// </summary>
    public void SetShowExpDetailsWindow(bool isShow, GameObject control)
    {
        // Stops any first play or loop left from an earlier share view, so that only one loop plays
        // at a time.
        CancelInvoke("InvokePlayShareAni");
        CancelInvoke("InvokePlayLoopShareAni");
        if (isShow)
        {
            mainObject.SetActive(false);
            shareObject.SetActive(true);
            if (control != null)
            {
                uint actionId = System.Convert.ToUInt32(control.name);
                IActionAnimation action = ActionAnimationConfig.GetActionAnimation(actionId);
                if (action != null)
                {
                    if (halfBodyRole != null)
                    {
                        halfBodyRole.ThisUserRole = this.currentShowRole;
                        // The half-body preview gets the role but no action is played on it here.
                        halfBodyRole.ChangeSelected();
                    }

                    if (wholeBodyRole != null)
                    {
                        wholeBodyRole.ThisUserRole = this.currentShowRole;
                        wholeBodyRole.ChangeSelected();
                        this.wholeCurrentAniId = action.AnimationId;

                        // The first play waits two seconds; InvokePlayShareAni then starts the
                        // repeat.
                        Invoke("InvokePlayShareAni",2.0f);
                    }
                }
            }
           
        }
        else
        {
            mainObject.SetActive(true);
            shareObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the stored action only if layer 0 already reports a clip, then repeats it with a
    /// period of the new clip's length plus two seconds. For example, a 3-second clip replays every
    /// 5 seconds. If no clip is reported, no repeat starts.
    /// </summary>
    private void InvokePlayShareAni()
    {
        if(wholeBodyRole != null)
        {
            AnimationInfo[] animationInfoList=  wholeBodyRole.GetAnimator().GetCurrentAnimationClipState(0);
            if(animationInfoList.Length > 0)
            {
                wholeBodyRole.Play(this.wholeCurrentAniId);
                // The period is the shared action's clip, which the Play above has started.
                animationInfoList = wholeBodyRole.GetAnimator().GetCurrentAnimationClipState(0);
                InvokeRepeating("InvokePlayLoopShareAni",animationInfoList[0].clip.length+2.0f,animationInfoList[0].clip.length+2.0f);
            }
        }
    }

    private void InvokePlayLoopShareAni()
    {
        if(wholeBodyRole != null)
        {
            wholeBodyRole.Play(this.wholeCurrentAniId);
        }
    }
    
    /// <summary>
    /// 获取表情项的位置
    /// </summary>
    /// <returns>
    /// The exp item.
    /// </returns>
    /// <param name='number'>
    /// Number.
    /// </param>
    private Vector3 GetExpItem(int number)
    {
        // Items sit in two columns with rows 260 units apart: odd numbers go left at x -266 and
        // even ones right at x 25. Number 1 gives (-266, 0), 2 gives (25, 0), 3 gives (-266, -260)
        // and 4 gives (25, -260).
        Vector3 expItemPos = new Vector3();
        if (number % 2 == 0)
        {
            expItemPos.x = 25.0f;
            expItemPos.y = (number / 2 - 1) * -260.0f;
        }
        else
        {
            expItemPos.x = -266.0f;
            expItemPos.y = number / 2 * -260.0f;
        }
        return expItemPos;
    }

    /// <summary>
    /// 获得选择按钮的位置
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private Vector3 GetSelectNodePos(int number)
    {
        Vector3 retVal = new Vector3();
        // Dots are 50 units apart with number 1 at x 0, so number 3 sits at x 100.
        retVal.x = (number - 1)* 50.0f;
        return retVal;
    }

    /// <summary>
    /// 创建选择按钮
    /// </summary>
    /// <param name="number"></param>
    public void CreateSelectNode(int number)
    {
        GameObject control = GameObject.Instantiate(tempSelectNodeObject) as GameObject;
        control.transform.parent = selectListObject.transform;
        // The dot's name is its 1-based page number.
        control.name = number.ToString();
        control.transform.localScale = Vector3.one;
        control.transform.localEulerAngles = Vector3.zero;
        control.transform.localPosition = GetSelectNodePos(number);
        control.SetActive(true);
        SelectNodeObject selectNode = new SelectNodeObject();
        selectNode.redSprite = control.transform.FindChild("redSprite").GetComponent<UISprite>();
        // Dots start unlit; ChangeSelcectNode lights the red sprite for the current page.
        selectNode.redSprite.gameObject.SetActive(false);
        selectNode.whiteSprite = control.transform.FindChild("whiteSprite").GetComponent<UISprite>();
        selectNode.root = control;
        this.selectNodeList.Add(selectNode);

        // Recentres after every added dot, so the row is centred once the last one is in.
        this.CalculationSelectNodePos();
    }

    /// <summary>
    /// 根据创建按钮的多少计算位置
    /// </summary>
    private void CalculationSelectNodePos()
    {
        float offsetX = 0.0f;
        if (this.selectNodeList.Count > 0)
        {
            // Shifts the row left by half the last dot's x. With three dots the last is at 100, so
            // the row moves to -50 and spans -50 to 50.
            offsetX = -(this.selectNodeList[this.selectNodeList.Count - 1].root.transform.localPosition.x/2.0f);
        }

        this.selectListObject.transform.localPosition = new Vector3(offsetX,this.selectListObject.transform.localPosition.y,this.selectListObject.transform.localPosition.z);
    }

    private void NextAnimationIndex()
    {
        List<uint> actionIds = ActionAnimationConfig.GetActionAnimationList();
        // Advances only while another id exists, so once the last action is reached the index
        // stays there and later items reuse its id.
        if (actionIds.Count > this.currentAnimationIndex + 1)
        {
            this.currentAnimationIndex++;
        }
    }

    /// <summary>
    /// Gives each center item the shown role and plays the action at the same list position, so
    /// item i plays actionList[i]. actionList must have at least as many entries as the center view
    /// has items.
    /// </summary>
    public void PlayAllRoleAni()
    {
        if (this.expDic.ContainsKey((int)EXPVIEW.EV_CENTER))
        {
            List<ExpItem> centerExpList = this.expDic[(int)EXPVIEW.EV_CENTER];
            if (centerExpList != null)
            {
                for (int i = 0; i < centerExpList.Count; i++)
                {
                    IRole role = centerExpList[i].roleObject.GetComponent<IRole>();
                    if (role != null)
                    {
                        role.ThisUserRole = this.currentShowRole;
                        IActionAnimation action = ActionAnimationConfig.GetActionAnimation(this.actionList[i]);
                        if (action != null)
                        {
                            role.Play(action.AnimationId, true);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// 创建数组项
    /// </summary>
    /// <param name="number"></param>
    public void CreateExpItem(UIScrollView scrollView, ExpItemType type, int number)
    {
        GameObject control = GameObject.Instantiate(tempExpItemObject) as GameObject;
        control.transform.parent = scrollView.transform;
        // The item's name is the current action id, which SetShowExpDetailsWindow parses back when
        // the item is clicked.
        control.name = this.actionList[this.currentAnimationIndex].ToString();
        control.transform.localScale = Vector3.one;
        control.transform.localEulerAngles = Vector3.zero;
        control.transform.localPosition = GetExpItem(number);
        control.SetActive(true);
        //info
        ExpItem expItemInfo = new ExpItem();
        expItemInfo.root = control;
        expItemInfo.bgSprite = control.transform.FindChild("BGSprite").GetComponent<UISprite>();
        expItemInfo.fgSprite = control.transform.FindChild("FGSprite").GetComponent<UISprite>();
        expItemInfo.roleObject = control.transform.Find("RoleObject/NGUIRole").gameObject;
        // Only the preview's own collider is switched off; SetActiveAllExpBox toggles the collider
        // on the root.
        BoxCollider collider = expItemInfo.roleObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = false;
        }
        IRole thisRole = expItemInfo.roleObject.GetComponent<IRole>();
        if (thisRole != null)
        {
            thisRole.ThisUserRole = this.currentShowRole;
            thisRole.ChangeSelected();
        }


        expItemInfo.type = type;
        // Shop and package items show the foreground sprite in place of the role preview, and
        // plain items show the preview.
        if (type == ExpItemType.EIT_SHOP)
        {
            expItemInfo.roleObject.SetActive(false);
            expItemInfo.fgSprite.gameObject.SetActive(true);
        }
        else if (type == ExpItemType.EIT_EXPPACKAGE)
        {
            expItemInfo.roleObject.SetActive(false);
            expItemInfo.fgSprite.gameObject.SetActive(true);
        }
        else if (type == ExpItemType.EIT_EXP)
        {
            expItemInfo.roleObject.SetActive(true);
            expItemInfo.fgSprite.gameObject.SetActive(false);
        }

        // The target view is matched by reference. Only center items advance the action index, and
        // an item in a scroll view that matches none of the three is built but not recorded.
        if (scrollView == centerExpScorllView)
        {
            AddExpDic((int)EXPVIEW.EV_CENTER, expItemInfo);
            NextAnimationIndex();
        }
        else if (scrollView == leftExpScorllView)
        {
            AddExpDic((int)EXPVIEW.EV_LEFT, expItemInfo);
        }
        else if (scrollView == rightExpScorllView)
        {
            AddExpDic((int)EXPVIEW.EV_RIGHT, expItemInfo);
        }
    }

    /// <summary>
    /// 创建选择箭头和左中右的动画按钮
    /// </summary>
    public void CreateAllExp()
    {
        // Resetting the index makes center item 1 take actionList[0].
        currentAnimationIndex = 0;
        int count = 8;
        // The loops below run from 1 to count - 1, so each view gets count - 1 items. With count 8
        // that is 7 items: item 1 is a shop item, item 2 a package item and items 3 to 7 are
        // plain.
        count = ActionAnimationConfig.GetActionAnimationDic().Count;
        totalPage = RoleManager.sInstance.GetRoleList().Count;

        // Builds one dot per role, numbered from 1.
        for (int i = 1; i <= totalPage; i++)
        {
            CreateSelectNode(i);
        }

        // The center view is filled first. The left and right loops run after it, so their item
        // names come from wherever the action index stopped.
        for (int i = 1; i < count; i++)
        {
            if (i == 1)
            {
                CreateExpItem(centerExpScorllView, ExpItemType.EIT_SHOP, i);
            }
            else if (i == 2)
            {
                CreateExpItem(centerExpScorllView, ExpItemType.EIT_EXPPACKAGE, i);
            }
            else
            {
                CreateExpItem(centerExpScorllView, ExpItemType.EIT_EXP, i);
            }
        }

        for (int i = 1; i < count; i++)
        {
            if (i == 1)
            {
                CreateExpItem(leftExpScorllView, ExpItemType.EIT_SHOP, i);
            }
            else if (i == 2)
            {
                CreateExpItem(leftExpScorllView, ExpItemType.EIT_EXPPACKAGE, i);
            }
            else
            {
                CreateExpItem(leftExpScorllView, ExpItemType.EIT_EXP, i);
            }
        }

        for (int i = 1; i < count; i++)
        {
            if (i == 1)
            {
                CreateExpItem(rightExpScorllView, ExpItemType.EIT_SHOP, i);
            }
            else if (i == 2)
            {
                CreateExpItem(rightExpScorllView, ExpItemType.EIT_EXPPACKAGE, i);
            }
            else
            {
                CreateExpItem(rightExpScorllView, ExpItemType.EIT_EXP, i);
            }
        }
        // Lights the dot for currentPage, which is 1 at start.
        ChangeSelcectNode();
    }

    /// <summary>
    /// Appends in creation order, so list index i holds the item numbered i + 1; a missing key gets
    /// a new list.
    /// </summary>
    public void AddExpDic(int type, ExpItem item)
    {
        if (expDic.ContainsKey(type))
        {
            expDic[type].Add(item);
        }
        else
        {
            List<ExpItem> list = new List<ExpItem>();
            list.Add(item);
            expDic.Add(type, list);
        }
    }

    /// <summary>
    /// 每次滑动选择结束后更新选择节点
    /// </summary>
    private void ChangeSelcectNode()
    {
        // currentPage is 1-based, so page 1 lights node 0 and every other node is dimmed.
        for (int i = 0; i < selectNodeList.Count; i++)
        {
            if (i == this.currentPage - 1)
            {
                selectNodeList[i].redSprite.gameObject.SetActive(true);
            }
            else
            {
                selectNodeList[i].redSprite.gameObject.SetActive(false);
            }
        }
    }



    void Update()
    {
        if (isPress)
        {
            // Samples the pointer once after the press, so lastPos is where the swipe started.
            lastPos = Input.mousePosition;
            isPress = false;
        }
    }

    #region 分页实现

    /// <summary>
    /// 向左翻动
    /// </summary>
    private void LeftPage()
    {
        // Turns back only from page 2 upward. At page 1 nothing changes, and the scroll views that
        // OnDragOver switched off stay off until OnReleaseItem or MoveFinished turns them on.
        int selectNodeCount = this.selectNodeList.Count;
        if (selectNodeCount > 0 && this.currentPage > 1)
        {
            this.currentPage--;
            this.SetActiveAllExpBox(false);
            // Loads the previous role into the left view before the row tweens to x 632;
            // MoveFinished then loads the role into the center and snaps the row back to 0.
            this.UpdateShowRole(EXPVIEW.EV_LEFT);
            this.PlayPageAnimation(false);
        }
    }

    private void UpdateShowRole(EXPVIEW typeExp)
    {
        List<UserRole> roleList = RoleManager.sInstance.GetRoleList();
        // Pages run from 1 to the role count; a page outside that range changes nothing.
        if (roleList != null && this.currentPage > 0 && this.currentPage <= roleList.Count)
        {
            currentShowRole = roleList[this.currentPage - 1];
            if (this.currentShowRole != null && this.expDic.ContainsKey((int)typeExp))
            {
                List<ExpItem> expList = this.expDic[(int)typeExp];
                if (expList != null)
                {
                    for (int i = 0; i < expList.Count; i++)
                    {
                        IRole role = expList[i].roleObject.GetComponent<IRole>();
                        if (role != null)
                        {
                            role.ThisUserRole = this.currentShowRole;
                            role.ChangeSelected();
                        }
                        //显示半炫光
                        if (typeExp == EXPVIEW.EV_CENTER)
                        {
                            // Center items also get their background sprite resized to its source
                            // size and shown.
                            expList[i].bgSprite.MakePixelPerfect();
                            expList[i].bgSprite.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    private void SetActiveView(bool isActive)
    {
        // The three views are always toggled together: off while a swipe turns a page, and on
        // again after the move or the release.
        this.leftExpScorllView.enabled = isActive;
        this.centerExpScorllView.enabled = isActive;
        this.rightExpScorllView.enabled = isActive;
    }

    private void PlayPageAnimation(bool isLeft)
    {
        UIPlayTween playTween = null;
        // Reuses the UIPlayTween on this object, adding one the first time.
        if (!base.gameObject.GetComponent<UIPlayTween>())
        {
            playTween = base.gameObject.AddComponent<UIPlayTween>();
        }
        else
        {
            playTween = base.gameObject.GetComponent<UIPlayTween>();
        }
        playTween.includeChildren = true;
        playTween.tweenGroup = 5;
        // Requires a TweenPosition on roleListObject. It always starts from x 0 because
        // MoveFinished snaps the row back there.
        playTween.tweenTarget = this.roleListObject;
        playTween.playDirection = AnimationOrTween.Direction.Forward;
        // isLeft, passed by RightPage, moves the row to x -632; otherwise the row moves to +632
        // for LeftPage.
        if (isLeft)
        {
            TweenPosition tweenPostion = roleListObject.GetComponent<TweenPosition>();
            tweenPostion.from = new Vector3(0.0f, 0.0f, 0.0f);
            tweenPostion.to = new Vector3(-632.0f, 0.0f, 0.0f);
        }
        else
        {
            TweenPosition tweenPostion = roleListObject.GetComponent<TweenPosition>();
            tweenPostion.from = new Vector3(0.0f, 0.0f, 0.0f);
            tweenPostion.to = new Vector3(632.0f, 0.0f, 0.0f);
        }
        playTween.Play(true);
        playTween.resetOnPlay = true;
    }

    /// <summary>
    /// 向右翻动
    /// </summary>
    private void RightPage()
    {
        int selectNodeCount = this.selectNodeList.Count;
        // Turns forward only while currentPage is below the role count; with 3 roles, page 3 stays
        // put.
        if (selectNodeCount > 0 && this.currentPage < this.totalPage)
        {
            this.currentPage++;
            this.SetActiveAllExpBox(false);
            this.UpdateShowRole(EXPVIEW.EV_RIGHT);
            this.PlayPageAnimation(true);
        }
    }
    #endregion

    #region 点击函数
    /// <summary>
    /// 点击表情
    /// </summary>
    /// <param name="control"></param>
    public void OnClickExpression(GameObject control)
    {
        // Only a center shop item leads to the shop state. Any other clicked item, including left
        // or right shop items, opens the share view.
        if (expDic.ContainsKey((int)EXPVIEW.EV_CENTER))
        {
            List<ExpItem> centerExpList = this.expDic[(int)EXPVIEW.EV_CENTER];
            if (centerExpList != null)
            {
                for (int i = 0; i < centerExpList.Count; i++)
                {
                    if (centerExpList[i].type == ExpItemType.EIT_SHOP && control == centerExpList[i].root)
                    {
                        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Shop);
                        return;
                    }
                }
            }
        }



        this.SetShowExpDetailsWindow(true, control);
    }

    public void OnToggleRoleDetails(GameObject control)
    {
        Debug.Log(control.name);
        // The clicked sprite gets depth 7 and the other depth 2, so the clicked one draws in
        // front. Any control other than the whole-body sprite brings the half-body sprite forward.
        if (control == this.wholeBodySprite.gameObject)
        {
            this.wholeBodySprite.depth = 7;
            this.halfBodySprite.depth = 2;
        }
        else
        {
            this.wholeBodySprite.depth = 2;
            this.halfBodySprite.depth = 7;
        }
    }

    /// <summary>
    /// 当拖动结束时
    /// </summary>
    public void OnDragOver()
    {
        isPress = false;
        //记录结束坐标
        pos = Input.mousePosition;
        // Runs only while a press is still unmatched, and uses up one press.
        if (triggerCount > 0)
        {
            triggerCount--;
            //计算方向
            currentTouchDir = TouchDirection.TD_NULL;
            // A swipe counts only if it is more horizontal than vertical. From (300, 200) to (100,
            // 210), dx is -200 and dy is 10, so it is a left swipe and turns to the next role. A
            // mostly vertical move, or no move, turns no page.
            if (Math.Abs(pos.x - lastPos.x) > Math.Abs(pos.y - lastPos.y))
            {
                if (pos.x > lastPos.x)
                {
                    currentTouchDir = TouchDirection.TD_RIGHT;
                    this.SetActiveView(false);
                }
                else if (pos.x < lastPos.x)
                {
                    currentTouchDir = TouchDirection.TD_LEFT;
                    this.SetActiveView(false);
                }
                else
                {
                    currentTouchDir = TouchDirection.TD_NULL;
                    this.SetActiveView(true);
                }
            }
            //向前翻动
            if (currentTouchDir == TouchDirection.TD_LEFT)
            {
                // A leftward swipe moves forward one page and a rightward swipe moves back one.
                RightPage();
            }//向后翻动
            else if (currentTouchDir == TouchDirection.TD_RIGHT)
            {
                LeftPage();
            } //取消翻页
            else
            {
                this.SetActiveView(true);
            }
        }


    }

    /// <summary>
    /// 设置表情box
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveAllExpBox(bool isActive)
    {
        // Toggles the root collider of every item in all three views, so items cannot be clicked
        // during a page turn.
        foreach (KeyValuePair<int, List<ExpItem>> pair in this.expDic)
        {
            List<ExpItem> currentList = pair.Value;
            for (int i = 0; i < currentList.Count; i++)
            {
                BoxCollider collider = currentList[i].root.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.enabled = isActive;
                }
            }
        }
    }
    /// <summary>
    /// 回调函数当动作完成后
    /// </summary>
    public void MoveFinished()
    {
        #region 更新当前显示的角色
        // Loads the new page's role into the center first, so the label below shows its name.
        UpdateShowRole(EXPVIEW.EV_CENTER);
        if (currentShowRole != null)
        {
            roleNameLabel.text = currentShowRole.Name;
        }
        #endregion
        isPress = false;
        this.SetActiveView(true);
        this.SetActiveAllExpBox(true);
        this.ChangeSelcectNode();
        // Snaps the row back to x 0, where the center view now shows the role that the side view
        // showed.
        roleListObject.transform.localPosition = new Vector3(0.0f, roleListObject.transform.localPosition.y, roleListObject.transform.localPosition.z);
        centerExpScorllView.UpdatePosition();
    }

    public void ClearAllExp()
    {
    }

    public void OnClickRoleDetailsBack()
    {
        this.SetShowExpDetailsWindow(false, null);
    }

    public void OnClickShare()
    {
        Debug.Log("点击了分享");
          ShareSDKManager.sInstance.Share(1,ScreenshotManager.sInstance.AniShotCount);
    }

    public void OnClickCamera()
    {
        Debug.Log("点击了照相机");
    }

    public void OnClickBack()
    {
        Debug.Log("点击了返回");
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }
    #endregion
    #endregion

    #region 内部类
    /// <summary>
    /// One grid item: its root object, background and foreground sprites, the role preview under
    /// RoleObject/NGUIRole, and its kind.
    /// </summary>
    public class ExpItem
    {
        public GameObject root;
        public UISprite bgSprite;
        public UISprite fgSprite;
        public GameObject roleObject;
        public ExpItemType type;
    }

    /// <summary>
    /// One page dot; its red sprite marks the current page.
    /// </summary>
    public class SelectNodeObject
    {
        public GameObject root;
        public UISprite redSprite;
        public UISprite whiteSprite;
    }

    /// <summary>
    /// Item kinds: CreateAllExp makes item 1 a shop item, item 2 a package item and the rest plain.
    /// </summary>
    public enum ExpItemType
    {
        EIT_SHOP = 0,
        EIT_EXP = 1,
        EIT_EXPPACKAGE = 2
    }



    #endregion
}
