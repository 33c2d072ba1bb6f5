/*
 * Runs a four-page first-run tutorial on a horizontally scrolling panel. Start creates one
 * UserRole per display role, dresses every role through SetAllRole, lights the first page dot and,
 * after 0.1 seconds, runs page 0's setup. Update turns a long enough right-to-left swipe, by touch
 * or mouse, into a page advance: it increments nowThePointNumber, moves the panel 800 units left
 * per page, and after waitTime*0.3 seconds refreshes the dots, re-enables touch and starts the new
 * page's setup through SetEvent. The static item dictionaries are refilled for one sex by
 * UpdateAlreadyHaveList before each dressing. The last page's button records that first play is
 * done and switches to login a second later.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BeginStudyController : IWindow
{
    public GameObject scrollPanel;
    public GameObject second1;
    public GameObject second2;
    public GameObject second3;
    public GameObject second4;
    public GameObject second5;
    public GameObject third1;
    public GameObject third2;
    public GameObject four1;
    public GameObject four2;

    public UISprite thePhoneImage; //手机图片

    private int nowThePointNumber = 0;  //现在所指位置
    /// <summary>
    /// Gates only the touch branch of Update; cleared on a page advance and set again by
    /// SetPressBool.
    /// </summary>
    public bool canTouch = true;   //是否现在可控制滑动
    private Vector2 oldPosition;
    /// <summary>
    /// Fraction of screen width a swipe must cover; at 0.3 on a 1280-pixel screen that is more than
    /// 384 pixels.
    /// </summary>
    public float theMoveWidth = 0.3f;   //手指移动的百分比
    public List<GameObject> pointList = new List<GameObject>(); //小点显示的列表
    /// <summary>
    /// Feeds both the Lerp factor for the panel move and the delay before the page refresh.
    /// </summary>
    public float waitTime = 1.0f;

    public List<IRole> firstCloneRoleList = new List<IRole>();  //第一个角色显示列表
    public List<IRole> secondCloneRoleList = new List<IRole>(); //第二个角色显示列表
    /// <summary>
    /// Indexed in step with firstCloneRoleList, so it needs at least as many entries as that list.
    /// </summary>
    public List<byte> sexList = new List<byte>();   //角色的性别列表

    /// <summary>
    /// Static, so every instance shares these item tables keyed by item id;
    /// ItemConfig.SetAllRandomDic refills them for the requested sex.
    /// </summary>
    static Dictionary<uint, IItem> hairItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> faceItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> eyeItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> eyebrowItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> noseItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> featuresItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> mouthItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> glassesItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> upperClothesItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> lowerClothesItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> shoesItemDic = new Dictionary<uint, IItem>();
    static Dictionary<uint, IItem> skinColorItemDic = new Dictionary<uint, IItem>();

    /// <summary>
    /// Index i holds the UserRole handed to firstCloneRoleList[i].
    /// </summary>
    List<UserRole> userRoleList = new List<UserRole>();
    List<UserRole> secondUserRoleList = new List<UserRole>();

    private void Start()
    {
        for (int i = 0; i < firstCloneRoleList.Count; i++)
        {
            UserRole tempUserRole = new UserRole();
            userRoleList.Add(tempUserRole);
        }

        for (int i = 0; i < secondCloneRoleList.Count; i++)
        {
            UserRole tempUserRole = new UserRole();
            secondUserRoleList.Add(tempUserRole);
        }

        SetAllRole();
        SetPointDisplay();
        Invoke("SetEvent", 0.1f);

        // Clears the shared handler that other windows, such as the share window, assign.
        WindowManager.sInstance.tempButtonOnClickFunction = null;
    }

    private void Update()
    {
        if (canTouch && Input.touchCount > 0)   //设定只能可点击区域
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)    //点下第一帧
            {
                oldPosition = Input.GetTouch(0).position;  //记录点
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended) //抬起
            {
                // On the last page the method returns at once, skipping the mouse handling for
                // this frame as well.
                if (nowThePointNumber >= pointList.Count - 1)
                {
                    return;
                }

                // Only a right-to-left swipe counts, because the start x must exceed the end x by
                // more than the threshold.
                if ((oldPosition.x - Input.GetTouch(0).position.x) > Screen.width * theMoveWidth) //判断滑动距离是否足够多
                {
                    canTouch = false;
                    nowThePointNumber = nowThePointNumber + 1;
                    // Mathf.Lerp clamps its factor to 0..1, so with waitTime 1.0 the panel jumps
                    // straight to -800 times the page, e.g. -1600 on page 2; a smaller waitTime
                    // would move it only part way.
                    scrollPanel.transform.localPosition = new Vector3(Mathf.Lerp(scrollPanel.transform.localPosition.x, -(800 * nowThePointNumber), waitTime),
                                                                      scrollPanel.transform.localPosition.y,
                                                                      scrollPanel.transform.localPosition.z);

                    // All three run together after the same delay, 0.3 seconds at the default
                    // waitTime.
                    Invoke("SetPointDisplay", waitTime * 0.3f);
                    Invoke("SetPressBool", waitTime * 0.3f);
                    Invoke("SetEvent", waitTime * 0.3f);
                }
                oldPosition = Input.GetTouch(0).position;
            }
        }

        if (Input.GetMouseButtonDown(0))    //点下第一帧
        {
            oldPosition = Input.mousePosition;  //记录点
        }
        else if (Input.GetMouseButtonUp(0)) //抬起
        {
            if (nowThePointNumber >= pointList.Count - 1)
            {
                return;
            }

            if ((oldPosition.x - Input.mousePosition.x) > Screen.width * theMoveWidth) //判断滑动距离是否足够多
            {
                canTouch = false;
                nowThePointNumber = nowThePointNumber + 1;
                scrollPanel.transform.localPosition = new Vector3(Mathf.Lerp(scrollPanel.transform.localPosition.x, -(800 * nowThePointNumber), waitTime),
                                                                    scrollPanel.transform.localPosition.y,
                                                                    scrollPanel.transform.localPosition.z);

                Invoke("SetPointDisplay", waitTime * 0.3f);
                Invoke("SetPressBool", waitTime * 0.3f);
                Invoke("SetEvent", waitTime * 0.3f);
            }
            oldPosition = Input.mousePosition;
        }
    }

    private void SetPressBool()
    {
        canTouch = true;
    }

    //改变小点显示
    private void SetPointDisplay()
    {
        // Clamps the index to the last dot; with an empty pointList it becomes -1 and no dot is
        // shown.
        if (nowThePointNumber >= pointList.Count)
        {
            nowThePointNumber = pointList.Count - 1;
        }

        for (int i = 0; i < pointList.Count; i++)
        {
            if (i == nowThePointNumber)
            {
                pointList[i].SetActive(true);
            }
            else
            {
                pointList[i].SetActive(false);
            }
        }
    }

    //设定相应场景内容
    private void SetEvent()
    {
        // Pages past index 3 have no setup.
        if (nowThePointNumber == 0)
        {
            Set1();
        }
        else if (nowThePointNumber == 1)
        {
            Set2();
        }
        else if (nowThePointNumber == 2)
        {
            Set3();
        }
        else if (nowThePointNumber == 3)
        {
            Set4();
        }
    }

    //设定所有角色
    private void SetAllRole()
    {
        for (int i = 0; i < firstCloneRoleList.Count; i++)
        {
            // Passes isCloth false, so each first-list role gets a fully random look for its own
            // sex.
            TheSetRole(sexList[i], firstCloneRoleList[i], userRoleList[i],false);
        }

        // Refills the tables for sex 1 before the fixed-id lookups below; any id missing from them
        // throws KeyNotFoundException.
        UpdateAlreadyHaveList(1);

        for (int i = 0; i < secondCloneRoleList.Count; i++)
        {
            // Every second-list role gets a fresh UserRole and the same fixed set of twelve items.
            UserRole tempUserRole = new UserRole();
            secondCloneRoleList[i].ThisUserRole = tempUserRole;
            secondCloneRoleList[i].MySetItem(hairItemDic[11034], faceItemDic[10001], eyeItemDic[13037], eyebrowItemDic[12034], noseItemDic[14014], featuresItemDic[16006], mouthItemDic[15015], glassesItemDic[17001], upperClothesItemDic[18025], lowerClothesItemDic[19027], shoesItemDic[20011], skinColorItemDic[21001]);
        }
    }

    //随机性别改变形象的具体方法
    private void TheSetRole(byte sex, IRole roleObj, UserRole tempUserRole, bool isCloth)
    {
        // Refills the shared tables for this role's sex on every call, since neighbouring roles
        // can differ in sex.
        UpdateAlreadyHaveList(sex);
        roleObj.ThisUserRole = tempUserRole;

        // With isCloth true only glasses, upper clothes, lower clothes and shoes are re-rolled;
        // otherwise all twelve slots are.
        if (isCloth)
        {
            roleObj.Random(glassesItemDic, upperClothesItemDic, lowerClothesItemDic, shoesItemDic);
        }
        else
        {
            roleObj.Random(hairItemDic, faceItemDic, eyeItemDic, eyebrowItemDic, noseItemDic, featuresItemDic, mouthItemDic, glassesItemDic, upperClothesItemDic, lowerClothesItemDic, shoesItemDic, skinColorItemDic);
        }
    }

    //设定场景1（随机换衣服）
    private void Set1()
    {
        // Re-rolls the first role's clothing immediately and then every 0.3 seconds.
        InvokeRepeating("SetColth1", 0.0f, 0.3f);
    }

    //设定场景2 （随机手势）
    private void Set2()
    {
        // Needs at least nine roles in secondCloneRoleList; each plays a fixed clip from a fixed
        // package.
        secondCloneRoleList[0].PlayForPackageNotClean("40001", 60033);
        secondCloneRoleList[1].PlayForPackageNotClean("40001", 60034);
        secondCloneRoleList[2].PlayForPackageNotClean("40001", 60036);

        secondCloneRoleList[3].PlayForPackageNotClean("40002", 60043);
        secondCloneRoleList[4].PlayForPackageNotClean("40002", 60044);

        secondCloneRoleList[5].PlayForPackageNotClean("40004", 60060);
        secondCloneRoleList[6].PlayForPackageNotClean("40004", 60064);
        secondCloneRoleList[7].PlayForPackageNotClean("40004", 60065);

        secondCloneRoleList[8].PlayForPackageNotClean("40008", 60093);
    }

    //设定场景3 
    private void Set3()
    {
        third1.GetComponent<TweenPosition>().enabled = true;
        third2.GetComponent<TweenPosition>().enabled = true;
    }

    //设定场景4 
    private void Set4()
    {
        // Hides the page-3 object before the page-4 tween starts.
        third1.SetActive(false);
        four1.GetComponent<TweenPosition>().enabled = true;
    }

    //最后一个场景的点击事件
    public void OnLastButtonClick()
    {
        // Resets four1's tween to run once forward from y 336 to 320, after placing the object at
        // y 340.
        four1.GetComponent<TweenPosition>().from = new Vector3(33f, 336f, 0f);
        four1.GetComponent<TweenPosition>().to = new Vector3(33f, 320f, 0f);
        four1.transform.position = new Vector3(33f, 340f, 0f);
        four1.GetComponent<TweenPosition>().style = UITweener.Style.Once;
        four1.GetComponent<TweenPosition>().Play(true);
        four2.GetComponent<TweenPosition>().enabled = true;

        // The start flag is written at once, a second before GameBegin changes state to login.
        Invoke("GameBegin", 1.0f);

        StartConfig.SetStartData("isFirstPlay", "1");
    }

    //进入游戏
    private void GameBegin()
    {
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Login);
    }

    public void UpdateAlreadyHaveList(byte theSex)
    {
        // Fills all twelve static tables with the items available for theSex.
        ItemConfig.SetAllRandomDic(theSex, hairItemDic, faceItemDic, eyeItemDic, eyebrowItemDic, noseItemDic, featuresItemDic, mouthItemDic, glassesItemDic, upperClothesItemDic, lowerClothesItemDic, shoesItemDic, skinColorItemDic);
    }

    #region MyRegion

    /// <summary>
    /// Each SetColthN re-rolls only the clothing of role N-1, so that index must exist in sexList,
    /// firstCloneRoleList and userRoleList.
    /// </summary>
    private void SetColth1()
    {
        TheSetRole(sexList[0], firstCloneRoleList[0], userRoleList[0], true);
    }

    private void SetColth2()
    {
        TheSetRole(sexList[1], firstCloneRoleList[1], userRoleList[1], true);
    }

    private void SetColth3()
    {
        TheSetRole(sexList[2], firstCloneRoleList[2], userRoleList[2], true);
    }

    private void SetColth4()
    {
        TheSetRole(sexList[3], firstCloneRoleList[3], userRoleList[3], true);
    }

    private void SetColth5()
    {
        TheSetRole(sexList[4], firstCloneRoleList[4], userRoleList[4], true);
    }

    private void SetColth6()
    {
        TheSetRole(sexList[5], firstCloneRoleList[5], userRoleList[5], true);
    }

    private void SetColth7()
    {
        TheSetRole(sexList[6], firstCloneRoleList[6], userRoleList[6], true);
    }

    private void SetColth8()
    {
        TheSetRole(sexList[7], firstCloneRoleList[7], userRoleList[7], true);
    }

    #endregion

}
