/*
 * Drives a dress-up screen where the player styles a new role or an existing one and then sees a
 * share view. Per-slot item dictionaries are loaded for the role's sex and turned into rows in two
 * scroll views that take turns being shown. Clicking an owned row puts that item on the live role
 * and on useRole at once. Clicking a for-sale row copies useRole into the preview TempRole, stores
 * the item or set in sdtemp or sdtempItemPackage, and opens the price panel. Buy requests go
 * through GetServerDataControler.GDC, and OnBuySuccess copies the preview back into the live role.
 * OnClickOk saves or creates the role, and the success callbacks move to the share state, which
 * poses shareRole and takes a screenshot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 换装界面
/// </summary>
public class ChangeRoleWindow : IWindow
{
    /// <summary>
    /// 创建状态 
    /// </summary>
    public  enum ChangeRoleState
    {
        /// <summary>
        /// SRS_NEW makes UpdateState activate newObject, the editing panel.
        /// </summary>
        SRS_NEW = 0,
        /// <summary>
        /// SRS_SHARE makes UpdateState activate shareObject. Update also switches to it when
        /// UserInfo's isForShare flag is raised, and OnClickOk sets it before sending its request.
        /// </summary>
        SRS_SHARE,

        
    }
    /// <summary>
    /// UpdateState reads this at Start to pick a panel. When the last state was the main screen,
    /// SetTitleInfo reads it to decide which title to change.
    /// </summary>
    public ChangeRoleState currentCRState = ChangeRoleState.SRS_NEW;
    /// <summary>
    /// Working data of the role being edited. Owned-item clicks write into it, and Init and
    /// OnBuySuccess fill it with CopyUserRole. OnClickOk and ChangeRoleSuccess send or register it.
    /// OnClickRandom and AddNewRoleSuccess make it the same object as role.ThisUserRole instead of
    /// a copy.
    /// </summary>
    private UserRole useRole = new UserRole();
    /// <summary>
    /// When an existing role is edited, Init fills this from the selected role and then binds the
    /// live role to it. The live role therefore works on this copy and not on RoleManager's
    /// CurrentSelectRole object.
    /// </summary>
    private UserRole tempOldUserInfo = new UserRole();
    /// <summary>
    /// Every row icon is set to this many pixels on each side after its sprite is chosen, so the
    /// size from MakePixelPerfect does not stay.
    /// </summary>
    private int iconWidth = 100;
    /// <summary>
    /// Vertical step between rows. A row at count n sits at y = n * -150, so the fourth row (count
    /// 3) is at y -450.
    /// </summary>
    private uint detailsItemDis = 150;

    public UISprite topSpirte;

    /// <summary>
    /// Start takes the live IRole from this object's children.
    /// </summary>
    public GameObject roleGameObject;
    /// <summary>
    /// The share-view IRole is taken from this object's children in Start and again in
    /// UpdateShareState.
    /// </summary>
    public GameObject shareRoleGameObject;

    /// <summary>
    /// 可以购买的详细道具
    /// </summary>
    public GameObject tempDetailsItem;
    /// <summary>
    /// 售卖的详细道具
    /// </summary>
    public GameObject tempSDDetailsItem;
    /// <summary>
    /// 显示的道具列表
    /// </summary>
    public UIScrollView huiDetailsView;
    /// <summary>
    /// 隐藏的道具列表
    /// </summary>
    public GameObject huiDetailsGameObject;

    /// <summary>
    /// huiDetailsView and chuDetailsView take turns. ChangeDetailsView swaps which one is shown,
    /// new rows go into the shown one, and DetailsViewMoveFinished empties the other.
    /// </summary>
    public UIScrollView chuDetailsView;
    /// <summary>
    /// Tween target of the second UIPlayTween that ActivatePlayTween adds. The first one targets
    /// huiDetailsGameObject.
    /// </summary>
    public GameObject chuDetailsGameObject;
    /// <summary>
    /// The view that CreateDetailsForItemType fills with rows.
    /// </summary>
    private UIScrollView currentShowDetailsView;
    /// <summary>
    /// The view whose rows DetailsViewMoveFinished destroys.
    /// </summary>
    private UIScrollView currentHideDetailsView;
    /// <summary>
    /// Gates the slot buttons. Each slot handler acts only while this is true and sets it false
    /// whether or not it acted. FirstUpdateItemList and DetailsViewMoveFinished set it true again,
    /// so clicks made while a view is moving are ignored.
    /// </summary>
    private bool detailsPop = false;

   
    /// <summary>
    /// The live role in the editor. Owned-item clicks and OnBuySuccess change it directly.
    /// </summary>
    private IRole role;
    /// <summary>
    /// The role that UpdateShareState and OnClickShare pose, freeze and capture.
    /// </summary>
    private IRole shareRole;
    /// <summary>
    /// 当前选中的类型
    /// </summary>
    private EmItemType currentItemType;


    /// <summary>
    /// For each slot, the plain dictionary holds rows that are applied at once when clicked, and
    /// the SD dictionary holds rows that open the price panel. Both are keyed by item id. They are
    /// static, so every instance of this window shares them. UpdateAlreadyHaveList replaces them
    /// and Clear empties only the plain ones.
    /// </summary>
    private static Dictionary<uint, IItem> hairItemDic = new Dictionary<uint, IItem>();
    /// <summary>
    /// SD dictionaries feed both the favored sale rows and the remaining sale rows of CreateItem.
    /// </summary>
    private static Dictionary<uint, IItem> SDhairItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> faceItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDfaceItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> eyeItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDeyeItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> eyebrowItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDeyebrowItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> noseItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDnoseItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> featuresItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDfeaturesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> mouthItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDmouthItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> glassesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDglassesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> upperClothesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDupperClothesItemDic = new Dictionary<uint, IItem>(); 
    private static Dictionary<uint, IItem> lowerClothesItemDic = new Dictionary<uint, IItem>(); 
    private static Dictionary<uint, IItem> SDlowerClothesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> shoesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDshoesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> skinColorItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> SDskinColorItemDic = new Dictionary<uint, IItem>();

    /// <summary>
    /// AddNewRoleSuccess reads this to send the guided first run to the expression state instead of
    /// the share view, then resets it.
    /// </summary>
    private bool isNewPlayer = false;//当前装扮界面是否为主引导流程中的装扮
    /// <summary>
    /// Set in Init from the selected or the creating role. In the share view, 1 picks pose 60046
    /// and any other value picks 60047. For two-sex sets, 0 picks the package's FeMaleList and the
    /// woman preview.
    /// </summary>
    private int tempSex;

    /// <summary>
    /// Each slot button is the object on which ActivatePlayTween briefly adds its UIPlayTween
    /// components.
    /// </summary>
    public GameObject hairButtonObject;
    public GameObject faceButtonObject;
    public GameObject eyeButtonObject;
    public GameObject eyebrowButtonObject;
    public GameObject noseButtonObject;
    public GameObject featuresButtonObject;
    public GameObject skinColorButtonObject;
    public GameObject mouthButtonObject;
    public GameObject glassesButtonObject;
    public GameObject upperClothesButtonObject;
    public GameObject lowerClothesButtonObject;
    public GameObject shoesButtonObject;
    public GameObject equipSuitButtonObject;
    /// <summary>
    /// ChangeTheBackground always gives Background and ShareBackground the same texture.
    /// </summary>
    public UITexture Background;
    public UITexture ShareBackground;
    /// <summary>
    /// UpdateNewState and UpdateShareState each make exactly one of shareObject and newObject
    /// active.
    /// </summary>
    public GameObject shareObject;
    public GameObject newObject;

    /// <summary>
    /// OnClickOk disables this before sending its request. Nothing in this class enables it again.
    /// </summary>
    public BoxCollider okButtonBoxCollider;

    /// <summary>
    /// Price panel on the preview prefab. InitDisplayRole binds its buy and cancel callbacks, and
    /// OnClickChangeDetails sets its prices.
    /// </summary>
    private DisplayWidgetSetButton tempSetButton;
    /// <summary>
    /// The for-sale set clicked last. OnClickBuyItem, OnClickOtherMoneyBuyItem and OnBuySuccess
    /// read it.
    /// </summary>
    private ItemPackage sdtempItemPackage;

    /// <summary>
    /// The for-sale single item clicked last. Its Gold fills the price panel, and OnClickBuyItem
    /// sends its type and id.
    /// </summary>
    private IItem sdtemp;
    /// <summary>
    /// The owned or bought set whose background OnClickOk applies, but only while
    /// setItemPackageBackgroundIsOk is true and the set slot is still selected.
    /// </summary>
    private ItemPackage tempChangeBackgroundItemPackage;
    /// <summary>
    /// Set true when a set is applied or bought. The main-screen branch of OnClickOk clears it
    /// after use.
    /// </summary>
    private bool setItemPackageBackgroundIsOk = false;

    #region 宝箱出见装扮
    /// <summary>
    /// Parent under which InitDisplayRole places the preview panel made from ShowRolePrefab.
    /// </summary>
    public Transform parentTransform;
    public GameObject ShowRolePrefab;
    /// <summary>
    /// The preview panel instance. It is shown when a for-sale row is clicked and hidden on buy or
    /// cancel.
    /// </summary>
    private GameObject Panlelr;
    private GameObject onlyRoleGameobject;
    private GameObject doubleRoleGameobjectParent;
    /// <summary>
    /// The row clicked last. OnBuySuccess hides its IconObject/Sprite child after a purchase.
    /// </summary>
    private GameObject SelectItemControl;
    /// <summary>
    /// Single preview role. OnClickChangeDetails resets its data from useRole before a for-sale
    /// item is tried on, so the preview shows the current outfit with one change.
    /// </summary>
    private IRole TempRole;
    /// <summary>
    /// Man and woman previews for two-sex sets. The man is fed the package ItemList and the woman
    /// its FeMaleList.
    /// </summary>
    private IRole doubleRoleMan;
    private IRole doubleRoleWoman;
    #endregion

    /// <summary>
    /// The order of steps matters. InitDisplayRole must create TempRole before Init copies data
    /// into it, and role must be bound before Init uses it. UpdateState comes before Init, so the
    /// share panel, if chosen, is set up before the item lists exist.
    /// </summary>
    private void Start()
    {

        // The window manager's back button calls OnClickBack until OnClickOk replaces it with
        // OnClickShareBack.
        WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(OnClickBack);
        

        // Builds the hidden preview panel and its roles. This also sets the current background
        // texture.
        InitDisplayRole();

        role = roleGameObject.GetComponentInChildren<IRole>();
        shareRole = shareRoleGameObject.GetComponentInChildren<IRole>();
        UpdateState();
        Init();

        // The first-run flag is stored as a string. "0" together with an empty role list marks the
        // guided first dress-up. The flag is then set to "1", so the guide object appears only
        // once.
        if (StartConfig.GetStartData("isFirstChangeRole") == "0")
        {

            if (RoleManager.sInstance.GetRoleList().Count == 0)
            {
                isNewPlayer = true;
                YinDaoObject.gameObject.SetActive(true);
                // The guide object stays up with haveInfoWindow off until OnClickUpblackground
                // turns it back on.
                WindowManager.sInstance.haveInfoWindow = false;

                StartConfig.SetStartData("isFirstChangeRole", "1");
            }
        }

        // Remembers the background in force on entry. A set can change
        // StartConfig.TheMainBackground, and OnClickBack puts this id back.
        theTempBackgroundId = StartConfig.TheMainBackground;
        
        
    }

    #region 宝箱出现装扮
    private string theTempBackgroundId = string.Empty;
    /// <summary>
    /// Instantiates the preview panel under parentTransform at local (0, 140, 0) with unit scale
    /// and no rotation, and hides it. Inside, the one-role child is shown and the two-role child is
    /// hidden.
    /// </summary>
    private void InitDisplayRole()
    {
        Panlelr = GameObject.Instantiate(ShowRolePrefab) as GameObject;
        Panlelr.transform.parent = parentTransform;
        Panlelr.transform.localScale = new Vector3(1f, 1f, 1f);
        Panlelr.transform.localEulerAngles = Vector3.zero;
        Panlelr.transform.localPosition = new Vector3(0f, 140f, 0f);
        Panlelr.gameObject.SetActive(false);


        // The prefab's PointPanel is hidden and this class never shows it again.
        Panlelr.transform.FindChild("PointPanel").gameObject.SetActive(false);
        onlyRoleGameobject = Panlelr.gameObject.transform.FindChild("Panel/GameObject/NGUIRole").gameObject;
        doubleRoleGameobjectParent = Panlelr.gameObject.transform.FindChild("Panel/GameObject/DoubleRolePanel").gameObject;

        onlyRoleGameobject.SetActive(true);

        doubleRoleGameobjectParent.SetActive(false);

        

        TempRole =onlyRoleGameobject.GetComponent<IRole>();

        doubleRoleMan = doubleRoleGameobjectParent.transform.FindChild("ManPanel/ManRole").GetComponent<IRole>();
        doubleRoleWoman = doubleRoleGameobjectParent.transform.FindChild("WomanPanel/WomanRole").GetComponent<IRole>();

        // The two previews get fresh UserRole objects and their sex defaults. A two-sex set shown
        // later is laid onto a default male and female, not onto the user's role.
        doubleRoleMan.ThisUserRole = new UserRole();
        doubleRoleWoman.ThisUserRole = new UserRole();



        doubleRoleMan.ChangeDefault(EmItemSex.IS_MALE);
        doubleRoleWoman.ChangeDefault(EmItemSex.IS_FEMALE);

        


        // Both gold buy buttons share OnClickBuyItem, the token button goes to
        // OnClickOtherMoneyBuyItem, and cancel goes to OnCancelBuyItem.
        tempSetButton = Panlelr.GetComponent<DisplayWidgetSetButton>();
        tempSetButton.OnClickSureBuyMoney1 = OnClickBuyItem;
        tempSetButton.OnClickSureBuyMoney2 = OnClickBuyItem;
        tempSetButton.OnClickSureBuyOtherMoeny2 = OnClickOtherMoneyBuyItem;
        tempSetButton.OnClickCancel = OnCancelBuyItem;


        // Applies the current main background to both background textures.
        ChangeTheBackground(StartConfig.TheMainBackground);



           
    }

    /// <summary>
    /// true shows the single preview and hides the pair, false does the reverse, so only one
    /// preview layout is visible at a time.
    /// </summary>
    private void TheRoleActive(bool isOnly)
    {
        if (isOnly)
        {
            onlyRoleGameobject.SetActive(true);
            doubleRoleGameobjectParent.SetActive(false);
     
        }
        else
        {
            onlyRoleGameobject.SetActive(false);
            doubleRoleGameobjectParent.SetActive(true);
        }
    }
    #endregion


    /// <summary>
    /// Polls a shared flag every frame. When it is raised, the window switches once to the share
    /// view and lowers the flag, so the switch does not repeat.
    /// </summary>
    private void Update()
    {
        if (UserInfo.GetUserInfo.isForShare)
        {
            currentCRState = ChangeRoleState.SRS_SHARE;
            UpdateShareState();
            UserInfo.GetUserInfo.isForShare = false;
        }
    }

    /// <summary>
    /// Sets the titles first, then activates the panel named by currentCRState.
    /// </summary>
    private void UpdateState()
    {
        SetTitleInfo();
        switch (currentCRState)
        {
            case ChangeRoleState.SRS_NEW:
                UpdateNewState();
                break;
            case ChangeRoleState.SRS_SHARE:
                UpdateShareState();
                break;
            default:
                break;
        }
    }

    private void UpdateNewState()
    {
        newObject.SetActive(true);
        shareObject.SetActive(false);
    }
    /// <summary>
    /// The pose and screenshot work runs only on the switch into the share view. If shareObject is
    /// already active the method returns early, so further calls from Update, ChangeRoleSuccess or
    /// AddNewRoleSuccess do not start another capture.
    /// </summary>
    private void UpdateShareState()
    {
        if (newObject.activeSelf)
            newObject.SetActive(false);

        if (!shareObject.activeSelf)
        {
            shareObject.SetActive(true);
        }
        else
        {
            return;
        }
        SetTitleInfo();
        // The top, top-left and bottom bars are hidden for the capture. GetScreenShotSuccess shows
        // them again.
        shareObject.transform.FindChild("Top").gameObject.SetActive(false);
        shareObject.transform.FindChild("TopLeft").gameObject.SetActive(false); 
        shareObject.transform.FindChild("Bottom").gameObject.SetActive(false);

        shareRole = shareRoleGameObject.GetComponentInChildren<IRole>();


		// Both branches bind useRole, so the share view always shows the working data.
		if(ApplicationStateManager.sInstance.LastState == ApplicationState.AS_RoleManager)
		{
			shareRole.ThisUserRole=useRole;
		}
		else
		{
			shareRole.ThisUserRole = useRole;
		}
        shareRole.ChangeSelected();

        // The pose is looked up to pass its PauseFrames to Play, then Stop holds the role still
        // for the capture. tempSex 1 uses 60046 and any other value uses 60047.
        if (tempSex == 1)
        {
            IActionAnimation pose = ActionAnimationConfig.GetActionAnimation(60046);

            shareRole.Play(60046, pose.PauseFrames);

            shareRole.Stop();
        }
        else
        {
            IActionAnimation pose = ActionAnimationConfig.GetActionAnimation(60047);

            shareRole.Play(60047, pose.PauseFrames);

            shareRole.Stop();
        }
        // The screenshot coroutine runs on the shared CoroutineProvider and receives this window's
        // GameObject.
        CoroutineProvider.sInstance.StartCoroutine(ScreenshotManager.sInstance.ChangeRoleScreenShot(this.gameObject));
    }

    /// <summary>
    /// Undoes the capture setup. It plays the same pose id again without pause frames, shows the
    /// three bars again and shows ShareButton.
    /// </summary>
    public void GetScreenShotSuccess()
    {
        if (tempSex == 1)
        {
            shareRole.Play(60046);
        }
        else
        {
            shareRole.Play(60047);
        }
        shareObject.transform.FindChild("Top").gameObject.SetActive(true);
        shareObject.transform.FindChild("TopLeft").gameObject.SetActive(true);
        shareObject.transform.FindChild("Bottom").gameObject.SetActive(true);

        ShareButton.SetActive(true);
    }

    public GameObject ShareButton;

    /// <summary>
    /// Repeats the capture setup of UpdateShareState without its early return, so a new capture can
    /// be made while the share view is already active. ShareButton is hidden until
    /// GetScreenShotSuccess.
    /// </summary>
    public void OnClickShare()
    {
        shareObject.transform.FindChild("Top").gameObject.SetActive(false);
        shareObject.transform.FindChild("TopLeft").gameObject.SetActive(false);
        shareObject.transform.FindChild("Bottom").gameObject.SetActive(false);

        ShareButton.SetActive(false);

        if (tempSex == 1)
        {
            IActionAnimation pose = ActionAnimationConfig.GetActionAnimation(60046);

            shareRole.Play(60046, pose.PauseFrames);

            shareRole.Stop();
        }
        else
        {
            IActionAnimation pose = ActionAnimationConfig.GetActionAnimation(60047);

            shareRole.Play(60047, pose.PauseFrames);

            shareRole.Stop();
        }
        CoroutineProvider.sInstance.StartCoroutine(ScreenshotManager.sInstance.ChangeRoleScreenShot(this.gameObject));
    }

    /// <summary>
    /// Invoke starts the random-expression loop after 4 seconds. From then on PlayRandomExpression
    /// reschedules itself.
    /// </summary>
    public void Init()
    {
        Invoke("PlayRandomExpression", 4);

        // Entry from main, download or role manager means an existing role is edited. The selected
        // role is copied into useRole, tempOldUserInfo and a fresh TempRole data object, and the
        // live role ends bound to tempOldUserInfo. Any other entry starts a new role from the
        // creating role's sex, with useRole as the live data.
        if (ApplicationStateManager.sInstance.LastState == ApplicationState.AS_Main || ApplicationStateManager.sInstance.LastState == ApplicationState.AS_DownLoad || ApplicationStateManager.sInstance.LastState==ApplicationState.AS_RoleManager)
        {
            // The dictionaries must be loaded before FirstUpdateItemList builds the hair rows from
            // them.
            UpdateAlreadyHaveList();
            FirstUpdateItemList();        
            // The live role points at the selected role only as the source of the three copies
            // below. It is bound to tempOldUserInfo afterwards.
            role.ThisUserRole = RoleManager.sInstance.CurrentSelectRole;

            tempSex = RoleManager.sInstance.CurrentSelectRole.Sex;

            CopyUserRole(role.ThisUserRole, useRole);
            CopyUserRole(role.ThisUserRole, tempOldUserInfo);

            TempRole.ThisUserRole = new UserRole();
            CopyUserRole(role.ThisUserRole, TempRole.ThisUserRole);
            role.ThisUserRole = tempOldUserInfo;
            role.ChangeSelected();
        }
        else
        {
            UpdateAlreadyHaveList();
            FirstUpdateItemList();
            role.ThisUserRole = useRole;
            tempSex = RoleManager.sInstance.CreatingRole.Sex;
            // TempRole copies useRole after ChangeDefault has run on the live role, which is bound
            // to useRole at this point.
            role.ChangeDefault((EmItemSex)RoleManager.sInstance.CreatingRole.Sex);

            TempRole.ThisUserRole = new UserRole();
            CopyUserRole(role.ThisUserRole, TempRole.ThisUserRole);
        }

        // Starts the default action. The random expressions take over after the Invoke delay.
        if (role != null)
        {
            role.Play(ActionDefault.ANIMATION_MOREN);//默认播放正常动作
        }
    }

    /// <summary>
    /// 复制一个角色的数据
    /// </summary>
    private void CopyUserRole(UserRole Base, UserRole New)
    {
        // Copies id, name, sex and all twelve slot items field by field into an existing target,
        // so each caller keeps its own UserRole object. The item objects themselves are shared by
        // reference.
        New.Id = Base.Id;
        New.Name = Base.Name;
        New.Sex = Base.Sex;

        New.FaceItem = Base.FaceItem;
        New.HairItem = Base.HairItem;
        New.EyebrowItem = Base.EyebrowItem;
        New.EyeItem = Base.EyeItem;
        New.NoseItem = Base.NoseItem;
        New.MouthItem = Base.MouthItem;
        New.FeaturesItem = Base.FeaturesItem;
        New.GlassesItem = Base.GlassesItem;
        New.UpperClothesItem = Base.UpperClothesItem;
        New.LowerClothesItem = Base.LowerClothesItem;
        New.ShoesItem = Base.ShoesItem;
        New.SkinColorItem = Base.SkinColorItem;
    }

    /// <summary>
    /// 复制一个角色的数据
    /// </summary>
    /// <param name="isSome">是否只复制特定的内容</param>
    private void CopyUserRole(UserRole Base, UserRole New,bool isSome)
    {
        // Copies only hair, upper clothes, lower clothes and shoes, and leaves the target's face,
        // skin and other slots as they were. OnBuySuccess uses this for bought sets.
        New.HairItem = Base.HairItem;
        New.UpperClothesItem = Base.UpperClothesItem;
        New.LowerClothesItem = Base.LowerClothesItem;
        New.ShoesItem = Base.ShoesItem;
    }

    /// <summary>
    /// 第一次更新道具列表
    /// </summary>
    private void FirstUpdateItemList()
    {
        // detailsPop starts true so the first slot click can act. hui is the shown view and chu
        // the hidden one, and the hair list is built first.
        detailsPop = true;
        currentHideDetailsView = chuDetailsView;
        currentShowDetailsView = huiDetailsView;





        currentItemType = EmItemType.IT_HAIR;
        CreateDetailsForItemType(currentShowDetailsView);

        // Enables the position tween on the shown view's parent so the first list moves into
        // place.
        currentShowDetailsView.transform.FindChild("parent").gameObject.GetComponent<TweenPosition>().enabled = true;



    }

    /// <summary>
    /// 随机播放角色表情动作
    /// </summary>
    private void PlayRandomExpression()
    {
        // Plays a random action only when one is returned, then schedules the next call.
        Debug.Log("随机播放了一次动作");
        if (role != null)
        {
            IActionAnimation randomAction = ActionAnimationConfig.RandomNewAction();
            if (randomAction != null)
            {
                role.Play(randomAction.AnimationId);
            }
        }

        // CancelInvoke removes any pending call before the next one is scheduled 8 to 15 seconds
        // ahead, so at most one call is pending after each run.
        CancelInvoke("PlayRandomExpression");
        float time = UnityEngine.Random.Range(8.0f, 15.0f);
        Invoke("PlayRandomExpression", time);
    }

    /// <summary>
    /// 清除面板数据
    /// </summary>
    private void Clear()
    {
        // Empties only the twelve owned dictionaries; the SD ones keep their entries. Because the
        // dictionaries are static, any other instance sees them empty until UpdateAlreadyHaveList
        // refills them.
        SetTitleInfo(); 
        hairItemDic.Clear();
        faceItemDic.Clear();
        eyeItemDic.Clear();
        eyebrowItemDic.Clear();
        noseItemDic.Clear();
        featuresItemDic.Clear();
        mouthItemDic.Clear();
        glassesItemDic.Clear();
        upperClothesItemDic.Clear();
        lowerClothesItemDic.Clear();
        shoesItemDic.Clear();
        skinColorItemDic.Clear();
    }

    /// <summary>
    /// 启动UIPlayTween组件发送TweenRotation动画事件
    /// </summary>
    /// <param name="buttonObject">Button对象</param>
    public void ActivatePlayTween(GameObject buttonObject)
    {
        // Adds two UIPlayTween components in tween group 1, one for each details object, and plays
        // each in Toggle direction. Each target's tween therefore runs the opposite way on every
        // click.
        if (buttonObject != null)
        {
            for (int i = 0; i < 2; i++)
            {
                UIPlayTween tween = buttonObject.AddComponent<UIPlayTween>();
                tween.includeChildren = true;
                tween.tweenGroup = 1;
                if (i == 0)
                {
                    tween.tweenTarget = huiDetailsGameObject;
                }
                else if (i == 1)
                {
                    tween.tweenTarget = chuDetailsGameObject;
                }

                tween.playDirection = AnimationOrTween.Direction.Toggle;//每次交替播放动画
                tween.Play(true);
            }
            // Destroy takes effect at the end of the frame, after both Play calls have run, so the
            // button holds no UIPlayTween between clicks.
            UIPlayTween[] deleteTemp = buttonObject.GetComponents<UIPlayTween>();
            for (int j = 0; j < deleteTemp.Length; j++)
            {
                Destroy(deleteTemp[j]);
            }
        }
    }

    public void UpdateAlreadyHaveList()
    {
		// The main screen, the download screen and the role manager use the selected role's sex, as
		// Init does; every other entry uses the creating role's sex. The tempSex field is left as it is.
		byte sex=0;
		if(ApplicationStateManager.sInstance.LastState ==ApplicationState.AS_Main || ApplicationStateManager.sInstance.LastState == ApplicationState.AS_DownLoad || ApplicationStateManager.sInstance.LastState == ApplicationState.AS_RoleManager)
		{
			sex=RoleManager.sInstance.CurrentSelectRole.Sex;
		}
		else{
			sex=RoleManager.sInstance.CreatingRole.Sex;
		}
        // Replaces all 24 static dictionaries with the ones ItemConfig returns for that sex.
        // OnBuySuccess calls this after MoveItemToUserDic so the next list build takes the new
        // contents.
        hairItemDic = ItemConfig.GetHairItems(sex);
        SDhairItemDic = ItemConfig.GetSDHairItems(sex);
        faceItemDic = ItemConfig.GetFaceItems(sex);
        SDfaceItemDic = ItemConfig.GetSDFaceItems(sex);
        eyeItemDic = ItemConfig.GetEyeItems(sex);
        SDeyeItemDic = ItemConfig.GetSDEyeItems(sex);
        eyebrowItemDic = ItemConfig.GetEyebrowItems(sex);
        SDeyebrowItemDic = ItemConfig.GetSDEyebrowItems(sex);
        noseItemDic = ItemConfig.GetNoseItems(sex);
        SDnoseItemDic = ItemConfig.GetSDNoseItems(sex);
        featuresItemDic = ItemConfig.GetFeaturesItems(sex);
        SDfeaturesItemDic = ItemConfig.GetSDFeaturesItems(sex);
        mouthItemDic = ItemConfig.GetMouthItems(sex);
        SDmouthItemDic = ItemConfig.GetSDMouthItems(sex);
        glassesItemDic = ItemConfig.GetGlassesItems(sex);
        SDglassesItemDic = ItemConfig.GetSDGlassesItems(sex);
        upperClothesItemDic = ItemConfig.GetUpperClothesItems(sex);
        SDupperClothesItemDic = ItemConfig.GetSDUpperClothesItems(sex);
        lowerClothesItemDic = ItemConfig.GetLowerClothesItems(sex);
        SDlowerClothesItemDic = ItemConfig.GetSDLowerClothesItems(sex);
        shoesItemDic = ItemConfig.GetShoesItems(sex);
        SDshoesItemDic = ItemConfig.GetSDShoesItems(sex);
        skinColorItemDic = ItemConfig.GetSkinColorItems(sex);
        SDskinColorItemDic = ItemConfig.GetSDSkinColorItems(sex);

    }

    /// <summary>
    /// 点击创建事件
    /// </summary>
    public void OnClickCreate()
    {
        // Resets the titles and empties the owned dictionaries. No request is sent.
        Clear();
    }

    public GameObject YinDaoObject;
    /// <summary>
    /// 关闭引导
    /// </summary>
    public void OnClickUpblackground()
    {
        // Hides the first-run guide and lets info windows show again.
        YinDaoObject.gameObject.SetActive(false);
        WindowManager.sInstance.haveInfoWindow = true;
    }

    /// <summary>
    /// 点击随机事件
    /// </summary>
    public void OnClickRandom()
    {
        Debug.Log("点击了随机");
        // Only the owned dictionaries are passed to Random.
        role.Random(
            hairItemDic,
            faceItemDic,
            eyeItemDic,
            eyebrowItemDic,
            noseItemDic,
            featuresItemDic,
            mouthItemDic,
            glassesItemDic,
            upperClothesItemDic,
            lowerClothesItemDic,
            shoesItemDic,
            skinColorItemDic
            );

        // useRole becomes the same object as the live role's data, not a copy, so later owned-item
        // clicks write into that object.
        useRole = role.ThisUserRole;
    }
    /// <summary>
    /// 点击返回事件
    /// </summary>
    public void OnClickBack()
    {
        // Puts the remembered background id back into StartConfig without reloading the texture,
        // then empties the owned lists and returns to the main state.
        ResetBackgroundID(false);
        Debug.Log("点击了返回");

        Clear();
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }

    public void OnClickShareBack()
    {
        // Returns to main without restoring the remembered background id.
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }
    /// <summary>
    /// 点击保存事件
    /// </summary>
    public void OnClickOk()
    {
        Debug.Log("点击了保存");
        // Disabling the collider keeps the OK button from sending a second request.
        okButtonBoxCollider.enabled = false;


        // The state is set to share before the request, so SetTitleInfo in the later share view
        // chooses the share title.
        currentCRState = ChangeRoleState.SRS_SHARE;

        // Entry from main is an edit: useRole goes to the server as an update. Any other entry
        // creates a new role from the live role, after the creating role's name and sex are copied
        // into it. In both cases a pending set background is applied first.
        if (ApplicationStateManager.sInstance.LastState == ApplicationState.AS_Main)
        {
            //切换内在地图  如果有套装
            if (currentItemType == EmItemType.IT_EquipSuit && setItemPackageBackgroundIsOk)
            {
                ItemPackage.AddBackGround(tempChangeBackgroundItemPackage);
                ChangeTheBackground(StartConfig.TheMainBackground);
                setItemPackageBackgroundIsOk = false;
            }

            // Share id, source and animation id for the later screenshot are set before the update
            // request is sent.
            ScreenshotManager.sInstance.share_role_id = useRole.Id;
            ScreenshotManager.sInstance.share_source = "0";
            
            //角色转身后分享截图的动作变换修改为idle站立
            ScreenshotManager.sInstance.share_animation_id = "";

            GetServerDataControler.GDC.UpdateRole(this.gameObject, useRole);
        }
        else
        {
            //切换内在地图  如果有套装
            if (currentItemType == EmItemType.IT_EquipSuit && setItemPackageBackgroundIsOk)
            {
                ItemPackage.AddBackGround(tempChangeBackgroundItemPackage);
                ChangeTheBackground(StartConfig.TheMainBackground);
            }
            // The create request reads the live role. AddNewRoleSuccess later makes useRole the
            // same object as it.
            role.ThisUserRole.Name = RoleManager.sInstance.CreatingRole.Name;
            role.ThisUserRole.Sex = RoleManager.sInstance.CreatingRole.Sex;
            GetServerDataControler.GDC.CreatRoleInfo(role, this.gameObject);
        }
        // From here the back button goes straight to main.
        WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(OnClickShareBack);
    }

    /// <summary>
    /// 改装成功
    /// </summary>
    public void ChangeRoleSuccess()
    {
        // Swaps the edited role into RoleManager. useRole becomes the current role, its id is
        // deleted, and it is added with 0 as the first argument, the same way AddNewRoleSuccess
        // adds a role and then reads it back from index 0. The share view is then shown.
        RoleManager.sInstance.CurrentSelectRole = useRole;
        RoleManager.sInstance.DelRole(useRole.Id);
        RoleManager.sInstance.AddRole(0, useRole);

        UpdateShareState();
        Clear();
    }

    /// <summary>
    /// 创建新角色成功
    /// </summary>
    public void AddNewRoleSuccess()
    {

        // useRole is made the same object as the live role's data, since the create request was
        // built from role.
        useRole = role.ThisUserRole;
        RoleManager.sInstance.AddRole(0, useRole);
        // In the guided first run, the role at list index 0 becomes current and the game moves to
        // the expression state. Otherwise the share ids are set and the share view is shown.
        if (isNewPlayer)
        {
            isNewPlayer = false;
            RoleManager.sInstance.CurrentSelectRole = RoleManager.sInstance.GetRoleList()[0];
            CoroutineProvider.sInstance.isNewPlayer = true;
            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Expression);
        }
        else
        {

            ScreenshotManager.sInstance.share_role_id = useRole.Id;
            ScreenshotManager.sInstance.share_source = "0";
            ScreenshotManager.sInstance.share_animation_id = string.Empty;

            UpdateShareState();
            Clear();
        }
    }


    /// <summary>
    /// 眼睛按钮点击事件
    /// </summary>
    public void OnClickEye(GameObject control)
    {
        // Every slot handler follows this pattern: act only while detailsPop is true, toggle the
        // tweens, rebuild the list for its type, and clear detailsPop either way.
        if (detailsPop == true)
        {
            Debug.Log("点击了眼睛");

            ActivatePlayTween(eyeButtonObject);

            UpdateItemList(EmItemType.IT_EYE);
        }
        detailsPop = false;
    }

    /// <summary>
    /// 眉毛按钮点击事件
    /// </summary>
    public void OnClickEyebrow(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了眉毛");

            ActivatePlayTween(eyebrowButtonObject);

            UpdateItemList(EmItemType.IT_EYEBROW);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 头发按钮点击事件
    /// </summary>
    public void OnClickHair(GameObject control)
    {
        // Same gate as the other slot buttons. The hair rows go into the view that becomes the
        // shown one.
        if (detailsPop == true)
        {
            Debug.Log("点击了头发");

            ActivatePlayTween(hairButtonObject);

            UpdateItemList(EmItemType.IT_HAIR);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 脸按钮点击事件
    /// </summary>
    public void OnClickFace(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了脸");

            ActivatePlayTween(faceButtonObject);

            UpdateItemList(EmItemType.IT_FACE);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 鼻子按钮点击事件
    /// </summary>
    public void OnClickNose(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了鼻子");

            ActivatePlayTween(noseButtonObject);

            UpdateItemList(EmItemType.IT_NOSE);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 胡子按钮点击事件
    /// </summary>
    public void OnClickFeatures(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了胡子");

            ActivatePlayTween(featuresButtonObject);

            UpdateItemList(EmItemType.IT_FEATURES);
        }
        detailsPop = false;

    }
    /// <summary>
    /// 肤色按钮点击事件
    /// </summary>
    public void OnClickSkinColor(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了肤色");

            ActivatePlayTween(skinColorButtonObject);

            UpdateItemList(EmItemType.IT_SKINCOLOR);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 嘴按钮点击事件
    /// </summary>
    public void OnClickMouth(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了嘴");

            ActivatePlayTween(mouthButtonObject);

            UpdateItemList(EmItemType.IT_MOUTH);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 眼镜按钮点击事件
    /// </summary>
    public void OnClickGlasses(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了眼镜");

            ActivatePlayTween(glassesButtonObject);

            UpdateItemList(EmItemType.IT_GLASSES);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 上衣按钮点击事件
    /// </summary>
    public void OnClickUpperClothes(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了上衣");

            ActivatePlayTween(upperClothesButtonObject);

            UpdateItemList(EmItemType.IT_UPPERCLOTHES);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 下衣按钮点击事件
    /// </summary>
    public void OnClickLowerClothes(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了下衣");

            ActivatePlayTween(lowerClothesButtonObject);

            UpdateItemList(EmItemType.IT_LOWERCLOTHES);
        }
        detailsPop = false;
    }
    /// <summary>
    /// 鞋按钮点击事件
    /// </summary>
    public void OnClickShoes(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了鞋");

            ActivatePlayTween(shoesButtonObject);

            UpdateItemList(EmItemType.IT_SHOES);
        }
        detailsPop = false;
    }

    /// <summary>
    /// 套装按钮点击事件
    /// </summary>
    public void OnClickEquipSuit(GameObject control)
    {
        if (detailsPop == true)
        {
            Debug.Log("点击了套装");

            ActivatePlayTween(equipSuitButtonObject);

            // The set slot builds its rows from the ItemPackage dictionaries through the
            // string-keyed CreateItem overload, not from the per-slot static ones.
            UpdateItemList(EmItemType.IT_EquipSuit);
        }
        detailsPop = false;
    }

    /// <summary>
    /// 更新显示道具
    /// </summary>
    public void UpdateItemList(EmItemType type)
    {
        // The type must be set before the rebuild because CreateDetailsForItemType reads
        // currentItemType. The swap comes before the build, so the new rows go into the view that
        // has just become the shown one.
        currentItemType = type;
        ChangeDetailsView();
        CreateDetailsForItemType(currentShowDetailsView);
    }

    /// <summary>
    /// 更新显示细节
    /// </summary>
    private void ChangeDetailsView()
    {
        // If chu was shown, hui becomes shown and chu hidden; in every other case chu becomes
        // shown.
        if (currentShowDetailsView == chuDetailsView)
        {
            currentShowDetailsView = huiDetailsView;
            currentHideDetailsView = chuDetailsView;
        }
        else
        {
            currentShowDetailsView = chuDetailsView;
            currentHideDetailsView = huiDetailsView;
        }
        Debug.Log("显示的Details细节名字 = " + currentShowDetailsView.name);
    }

    /// <summary>
    /// 清除显示的Details细节的所有子细节
    /// </summary>
    /// <param name="view">UI控件</param>
    public void ClearShowDetailsView(UIScrollView view)
    {
        // Walks the children from last to first because DestroyImmediate removes each child at
        // once, which shifts the indices of later children.
        for (int count = view.transform.FindChild("parent").childCount - 1; count >= 0; count--)
        {
            Transform child = view.transform.FindChild("parent").GetChild(count);
            NGUITools.DestroyImmediate(child.gameObject);
        }
    }

    /// <summary>
    /// 创建当前类型细节
    /// </summary>
    /// <param name="tempVeiw">UI控件</param>
    private void CreateDetailsForItemType(UIScrollView tempVeiw)
    {
        //W world  M my S Sale D Dictionary  L List
        if (currentItemType == EmItemType.IT_HAIR)
        {
            // Each slot passes its owned and SD dictionaries to the uint-keyed CreateItem. A type
            // that matches no branch adds no rows.
            CreateItem(hairItemDic, SDhairItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_FACE)
        {
            CreateItem(faceItemDic, SDfaceItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_EYE)
        {
            CreateItem(eyeItemDic, SDeyeItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_EYEBROW)
        {
            CreateItem(eyebrowItemDic, SDeyebrowItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_NOSE)
        {
            CreateItem(noseItemDic, SDnoseItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_FEATURES)
        {
            CreateItem(featuresItemDic, SDfeaturesItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_MOUTH)
        {
            CreateItem(mouthItemDic, SDmouthItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_GLASSES)
        {
            CreateItem(glassesItemDic, SDglassesItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_UPPERCLOTHES)
        {
            CreateItem(upperClothesItemDic, SDupperClothesItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_LOWERCLOTHES)
        {
            CreateItem(lowerClothesItemDic, SDlowerClothesItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_SHOES)
        {
            CreateItem(shoesItemDic, SDshoesItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_SKINCOLOR)
        {
            CreateItem(skinColorItemDic, SDskinColorItemDic, tempVeiw);
        }
        else if (currentItemType == EmItemType.IT_EquipSuit)
        {
            // Sets use the owned package dictionary for plain rows and the full package dictionary
            // for sale rows.
            CreateItem(ItemPackage.MyDicItemPackage, ItemPackage.DicItemPackage, tempVeiw);
        }
    }

    /// <summary>
    /// Rows go under the view's "parent" child in bands: at most one special owned row, then the
    /// other owned items, then favored sale items, then the remaining sale items. Each row sits at
    /// x -164 and y count * -150. Row names hold the key, which OnClickChangeDetails parses back to
    /// a number.
    /// </summary>
    private void CreateItem(Dictionary<uint, IItem> itemDic, Dictionary<uint, IItem> SDitemDic, UIScrollView tempView)
    {
        int count = 0;
        // The four keys are checked in order and || stops at the first one present, so at most one
        // of them gets a row, always at y 0, and count moves past it. Example: with 16000 and
        // 17000 both present, only 16000 gets a row and the next row starts at count 1.
        if (AddNotNeedObj(11000u, itemDic, tempView) || AddNotNeedObj(16000u, itemDic, tempView) || AddNotNeedObj(17000u, itemDic, tempView) || AddNotNeedObj(18000u, itemDic, tempView))
        {
            count++;
        }
        //无道具 的创建
        foreach (KeyValuePair<uint, IItem> pair in itemDic)
        {
            // All four keys are skipped here, whether or not they got the leading row.
            if (pair.Key == 11000u || pair.Key == 16000u || pair.Key == 17000u || pair.Key == 18000u)
            {
                continue;
            }
            GameObject row = GameObject.Instantiate(tempDetailsItem) as GameObject;
            row.transform.parent = tempView.transform.FindChild("parent");
            row.name = pair.Key.ToString();                         //此时 Type 就是 Key
            row.transform.localScale = Vector3.one;
            row.transform.localEulerAngles = Vector3.zero;
            row.transform.localPosition = new Vector3(-164, count * -detailsItemDis, 0);
            row.SetActive(true);
            UIDragScrollView tempDrag = row.GetComponent<UIDragScrollView>();
            if (tempDrag != null)
            {
                tempDrag.scrollView = tempView;                   //为了滚动
            }
            UISprite iconSprite = row.transform.FindChild("IconObject/IconSprite").GetComponent<UISprite>();
            if (iconSprite != null)
            {
                // If the row's current atlas already has the item's atlas name, only the sprite
                // name is set. Otherwise LoadIcon loads the named atlas from Resources.
                if (iconSprite.atlas != null)
                {
                    if (iconSprite.atlas.name.Equals(pair.Value.ItemIconAtlas))
                    {
                        iconSprite.spriteName = pair.Value.ItemIcon;                   //道具名代表道具的类型 和 道具的图片
                        iconSprite.MakePixelPerfect();
                    }
                    else
                    {
                        LoadIcon(iconSprite, pair.Value);                          //动态加载Icon图片
                    }
                }
                else
                {
                    LoadIcon(iconSprite, pair.Value);                              //动态加载Icon图片
                }

                iconSprite.SetDimensions(iconWidth, iconWidth);
            }
            count++;
        }
        // Favored ids that are in the sale dictionary come first among sale rows, in favoredList
        // order. Favored ids not in it add nothing and do not advance count.
        foreach (uint key in UserInfo.GetUserInfo.favoredList)
        {
            if (AddSaleObj(key, SDitemDic, tempView, count))
            {
                count++;
            }
        }

        //售卖道具 的创建
        foreach (KeyValuePair<uint, IItem> pair in SDitemDic)
        {
            //若id在 喜爱列表中 则不创建
            if (UserInfo.GetUserInfo.favoredList.Contains(pair.Key))
            {
                // Favored keys were placed above, so skipping them here keeps each sale item to
                // one row.
                continue;
            }

            GameObject row = GameObject.Instantiate(tempSDDetailsItem) as GameObject;
            row.transform.parent = tempView.transform.FindChild("parent");
            row.name = pair.Key.ToString();                         //此时 Type 就是 Key
            row.transform.localScale = Vector3.one;
            row.transform.localEulerAngles = Vector3.zero;
            row.transform.localPosition = new Vector3(-164, count * -detailsItemDis, 0);
            row.SetActive(true);
            UIDragScrollView tempDrag = row.GetComponent<UIDragScrollView>();
            if (tempDrag != null)
            {
                tempDrag.scrollView = tempView;                   //为了滚动
            }
            UISprite iconSprite = row.transform.FindChild("IconObject/IconSprite").GetComponent<UISprite>();
            if (iconSprite != null)
            {
                if (iconSprite.atlas != null)
                {
                    if (iconSprite.atlas.name.Equals(pair.Value.ItemIconAtlas))
                    {
                        iconSprite.spriteName = pair.Value.ItemIcon;                   //道具名代表道具的类型 和 道具的图片
                        iconSprite.MakePixelPerfect();
                    }
                    else
                    {
                        LoadIcon(iconSprite, pair.Value);                          //动态加载Icon图片
                    }
                }
                else
                {
                    LoadIcon(iconSprite, pair.Value);                              //动态加载Icon图片
                }

                iconSprite.SetDimensions(iconWidth, iconWidth);
            }
            count++;
        }
        // Returns the scroll view to its start position after the rows are added.
        tempView.ResetPosition();
    }


    /// <summary>
    /// Same layout for sets, keyed by package id strings, but without the special leading row. The
    /// favored check parses each sale key with uint.Parse, so a key that is not a number throws
    /// there.
    /// </summary>
    private void CreateItem(Dictionary<string, ItemPackage> itemDic, Dictionary<string, ItemPackage> SDitemDic, UIScrollView tempView)
    {
        int count = 0;
        //无道具 的创建
        foreach (KeyValuePair<string, ItemPackage> pair in itemDic)
        {
            GameObject row = GameObject.Instantiate(tempDetailsItem) as GameObject;
            row.transform.parent = tempView.transform.FindChild("parent");
            row.name = pair.Key.ToString();                         //此时 Type 就是 Key
            row.transform.localScale = Vector3.one;
            row.transform.localEulerAngles = Vector3.zero;
            row.transform.localPosition = new Vector3(-164, count * -detailsItemDis, 0);
            row.SetActive(true);
            UIDragScrollView tempDrag = row.GetComponent<UIDragScrollView>();
            if (tempDrag != null)
            {
                tempDrag.scrollView = tempView;                   //为了滚动
            }
            UISprite iconSprite = row.transform.FindChild("IconObject/IconSprite").GetComponent<UISprite>();
            if (iconSprite != null)
            {
                if (iconSprite.atlas != null)
                {
                    if (iconSprite.atlas.name.Equals(pair.Value.PackAgeIconAtlas))
                    {
                        iconSprite.spriteName = pair.Value.PackAgeIcon;                   //道具名代表道具的类型 和 道具的图片
                        iconSprite.MakePixelPerfect();
                    }
                    else
                    {
                        LoadIcon(iconSprite, pair.Value);                          //动态加载Icon图片
                    }
                }
                else
                {
                    LoadIcon(iconSprite, pair.Value);                              //动态加载Icon图片
                }

                iconSprite.SetDimensions(iconWidth, iconWidth);
            }
            count++;
        }


        foreach (uint key in UserInfo.GetUserInfo.favoredList)
        {
            // Favored ids are turned into strings to look them up among the package keys.
            if (AddSaleObj(key.ToString(), SDitemDic, tempView, count))
            {
                count++;
            }
        }

        //售卖道具 的创建
        foreach (KeyValuePair<string, ItemPackage> pair in SDitemDic)
        {
            //若id在 喜爱列表中 则不创建
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Key)))
            {
                // Favored packages were placed above, so each sale set appears once.
                continue;
            }

            GameObject row = GameObject.Instantiate(tempSDDetailsItem) as GameObject;
            row.transform.parent = tempView.transform.FindChild("parent");
            row.name = pair.Key.ToString();                         //此时 Type 就是 Key
            row.transform.localScale = Vector3.one;
            row.transform.localEulerAngles = Vector3.zero;
            row.transform.localPosition = new Vector3(-164, count * -detailsItemDis, 0);
            row.SetActive(true);
            UIDragScrollView tempDrag = row.GetComponent<UIDragScrollView>();
            if (tempDrag != null)
            {
                tempDrag.scrollView = tempView;                   //为了滚动
            }
            UISprite iconSprite = row.transform.FindChild("IconObject/IconSprite").GetComponent<UISprite>();
            if (iconSprite != null)
            {
                if (iconSprite.atlas != null)
                {
                    if (iconSprite.atlas.name.Equals(pair.Value.PackAgeIconAtlas))
                    {
                        iconSprite.spriteName = pair.Value.PackAgeIcon;                   //道具名代表道具的类型 和 道具的图片
                        iconSprite.MakePixelPerfect();
                    }
                    else
                    {
                        LoadIcon(iconSprite, pair.Value);                          //动态加载Icon图片
                    }
                }
                else
                {
                    LoadIcon(iconSprite, pair.Value);                              //动态加载Icon图片
                }

                iconSprite.SetDimensions(iconWidth, iconWidth);
            }
            count++;
        }
        tempView.ResetPosition();
    }

    /// <summary>
    /// 为Scroll增加不需要体现售卖价格细节
    /// </summary>
    /// <param name="theKey">Key</param>
    /// <param name="tempView">UI控件</param>
    private bool AddNotNeedObj(uint theKey, Dictionary<uint, IItem> itemDic, UIScrollView tempView)
    {
        // Returns false and creates nothing when the key is absent. Otherwise it adds one plain
        // row and returns true, which lets CreateItem advance count.
        if (!itemDic.ContainsKey(theKey))
        {
            return false;
        }
        IItem item = itemDic[theKey];

        GameObject tempUnit = GameObject.Instantiate(tempDetailsItem) as GameObject;
        tempUnit.transform.parent = tempView.transform.FindChild("parent");
        tempUnit.name = theKey.ToString();                         //此时 Type 就是 Key    名字就是什么类型
        tempUnit.transform.localScale = Vector3.one;
        tempUnit.transform.localEulerAngles = Vector3.zero;
        // The y is 0 instead of a count-based value because CreateItem calls this before any other
        // row exists.
        tempUnit.transform.localPosition = new Vector3(-164, 0, 0);
        tempUnit.SetActive(true);
        UIDragScrollView tempDrag = tempUnit.GetComponent<UIDragScrollView>();
        if (tempDrag != null)
        {
            tempDrag.scrollView = tempView;                   //为了滚动
        }
        UISprite iconSprite = tempUnit.transform.FindChild("IconObject/IconSprite").GetComponent<UISprite>();
        if (iconSprite != null)
        {
            if (iconSprite.atlas != null)
            {
                if (iconSprite.atlas.name.Equals(item.ItemIconAtlas))
                {
                    iconSprite.spriteName = item.ItemIcon;                   //道具名代表道具的类型 和 道具的图片
                    iconSprite.MakePixelPerfect();
                }
                else
                {
                    LoadIcon(iconSprite, item);                          //动态加载Icon图片
                }
            }
            else
            {
                LoadIcon(iconSprite, item);                              //动态加载Icon图片
            }
            iconSprite.SetDimensions(iconWidth, iconWidth);
        }
        return true;
    }

    /// <summary>
    /// 为Scroll增加需要体现售卖价格细节
    /// </summary>
    /// <param name="theKey">Key</param>
    /// <param name="tempView">UI控件</param>
    /// <param name="count">每个Obj对应在ScrollView中的位置</param>
    private bool AddSaleObj(uint theKey, Dictionary<uint, IItem> itemDic, UIScrollView tempView, int count)
    {
        //如果喜爱列表中有这个值
        if (!itemDic.ContainsKey(theKey))
        {
            // Returns false when the favored id is not for sale, so the caller keeps count where
            // it was for the next row.
            return false;
        }

        IItem item = itemDic[theKey];

        GameObject tempUnit = GameObject.Instantiate(tempSDDetailsItem) as GameObject;
        tempUnit.transform.parent = tempView.transform.FindChild("parent");
        tempUnit.name = theKey.ToString();                         //此时 Type 就是 Key    名字就是什么类型
        tempUnit.transform.localScale = Vector3.one;
        tempUnit.transform.localEulerAngles = Vector3.zero;
        tempUnit.transform.localPosition = new Vector3(-164, count * -detailsItemDis, 0);
        tempUnit.SetActive(true);
        UIDragScrollView tempDrag = tempUnit.GetComponent<UIDragScrollView>();
        if (tempDrag != null)
        {
            tempDrag.scrollView = tempView;                   //为了滚动
        }
        // Only favored sale rows show the IconObject/sale child. Ordinary sale rows in CreateItem
        // leave it as the prefab has it.
        tempUnit.transform.FindChild("IconObject/sale").gameObject.SetActive(true);
        UISprite iconSprite = tempUnit.transform.FindChild("IconObject/IconSprite").GetComponent<UISprite>();
        if (iconSprite != null)
        {
            if (iconSprite.atlas != null)
            {
                if (iconSprite.atlas.name.Equals(item.ItemIconAtlas))
                {
                    iconSprite.spriteName = item.ItemIcon;                   //道具名代表道具的类型 和 道具的图片
                    iconSprite.MakePixelPerfect();
                }
                else
                {
                    LoadIcon(iconSprite, item);                          //动态加载Icon图片
                }
            }
            else
            {
                LoadIcon(iconSprite, item);                              //动态加载Icon图片
            }
            iconSprite.SetDimensions(iconWidth, iconWidth);
        }
        return true;
    }

    /// <summary>
    /// Package version of AddSaleObj with the same return rule. The row is positioned from the
    /// caller's count.
    /// </summary>
    private bool AddSaleObj(string theKey, Dictionary<string, ItemPackage> itemDic, UIScrollView tempView, int count)
    {
        //如果喜爱列表中有这个值
        if (!itemDic.ContainsKey(theKey.ToString()))
        {
            return false;
        }
        ItemPackage item = itemDic[theKey];

        GameObject tempUnit = GameObject.Instantiate(tempSDDetailsItem) as GameObject;
        tempUnit.transform.parent = tempView.transform.FindChild("parent");
        tempUnit.name = theKey.ToString();                         //此时 Type 就是 Key    名字就是什么类型
        tempUnit.transform.localScale = Vector3.one;
        tempUnit.transform.localEulerAngles = Vector3.zero;
        tempUnit.transform.localPosition = new Vector3(-164, count * -detailsItemDis, 0);
        tempUnit.SetActive(true);
        UIDragScrollView tempDrag = tempUnit.GetComponent<UIDragScrollView>();
        if (tempDrag != null)
        {
            tempDrag.scrollView = tempView;                   //为了滚动
        }
        tempUnit.transform.FindChild("IconObject/sale").gameObject.SetActive(true);
        UISprite iconSprite = tempUnit.transform.FindChild("IconObject/IconSprite").GetComponent<UISprite>();
        if (iconSprite != null)
        {
            if (iconSprite.atlas != null)
            {
                if (iconSprite.atlas.name.Equals(item.PackAgeIconAtlas))
                {
                    iconSprite.spriteName = item.PackAgeIcon;                   //道具名代表道具的类型 和 道具的图片
                    iconSprite.MakePixelPerfect();
                }
                else
                {
                    LoadIcon(iconSprite, item);                          //动态加载Icon图片
                }
            }
            else
            {
                LoadIcon(iconSprite, item);                              //动态加载Icon图片
            }
            iconSprite.SetDimensions(iconWidth, iconWidth);
        }
        return true;
    }

    /// <summary>
    /// 动态更新图片信息
    /// </summary>
    /// <param name="sprite">Icon对象</param>
    /// <param name="item">道具</param>
    private void LoadIcon(UISprite sprite, IItem item)
    {
        // Loads the atlas prefab from Resources at GlobalSetting.IconAtlasResources + atlas + "/"
        // + atlas, so an atlas named Hair resolves to that prefix plus "Hair/Hair". If the prefab
        // or its UIAtlas is missing, the sprite keeps its old atlas and name, and the caller still
        // resizes it.
        if (item != null)
        {
            GameObject iconAtlas = null;
            if (item.ItemType == EmItemType.IT_SKINCOLOR)
            {
                iconAtlas = Resources.Load(GlobalSetting.IconAtlasResources + item.ItemIconAtlas + "/" + item.ItemIconAtlas, typeof(GameObject)) as GameObject;
            }
            else
            {
                iconAtlas = Resources.Load(GlobalSetting.IconAtlasResources + item.ItemIconAtlas + "/" + item.ItemIconAtlas, typeof(GameObject)) as GameObject;
            }
            if (iconAtlas != null)
            {
                UIAtlas atlas = iconAtlas.GetComponent<UIAtlas>();
                if (atlas != null)
                {
                    sprite.atlas = atlas;
                    sprite.spriteName = item.ItemIcon;
                    sprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Same loading steps for a set, using its PackAgeIconAtlas and PackAgeIcon.
    /// </summary>
    private void LoadIcon(UISprite sprite, ItemPackage item)
    {
        if (item != null)
        {
            GameObject iconAtlas = Resources.Load(GlobalSetting.IconAtlasResources + item.PackAgeIconAtlas + "/" + item.PackAgeIconAtlas, typeof(GameObject)) as GameObject;

            if (iconAtlas != null)
            {
                UIAtlas atlas = iconAtlas.GetComponent<UIAtlas>();
                if (atlas != null)
                {
                    sprite.atlas = atlas;
                    sprite.spriteName = item.PackAgeIcon;
                    sprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// 细节位置重置完成
    /// </summary>
    public void DetailsViewMoveFinished()
    {
        // Lets slot clicks act again and destroys the rows of the view that is now hidden, so
        // after each switch only the shown view holds rows.
        detailsPop = true;
        ClearShowDetailsView(currentHideDetailsView);
    }

    public void OnClickClose()
    {
        // Hides the window manager's ShareMoneyWindow.
        WindowManager.sInstance.Hide("ShareMoneyWindow");
    }


    //服装相关：

    //点击道具
    public void OnClickChangeDetails(GameObject control)
    {
        // The single preview layout is restored first, and the clicked row is remembered for
        // OnBuySuccess.
        TheRoleActive(true); 
        SelectItemControl = control;

        // The row name holds the key as CreateItem wrote it. Convert.ToUInt32 throws if the name
        // is not a number.
        uint key = System.Convert.ToUInt32(control.name);

        // TempRole starts from useRole, so the preview shows the current outfit plus the clicked
        // item.
        CopyUserRole(useRole, TempRole.ThisUserRole);

        

        if (currentItemType == EmItemType.IT_HAIR)
        {            
            if (hairItemDic.ContainsKey(key))
            {
                role.ChangeHairComponent(hairItemDic[key]);
                useRole.HairItem = hairItemDic[key];
                return;
            }
            else
            {
                // An owned key is applied and the method returns. Any other key is looked up in
                // the SD dictionary, whose indexer throws KeyNotFoundException if the key is
                // absent there too. The item goes only onto TempRole and into sdtemp for the price
                // panel at the end.
                sdtemp = SDhairItemDic[key];
                TempRole.ThisUserRole.HairItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_FACE)
        {
            if (faceItemDic.ContainsKey(key))
            {
                role.ChangeFaceComponent(faceItemDic[key]);
                useRole.FaceItem = faceItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDfaceItemDic[key];
                TempRole.ThisUserRole.FaceItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_EYE)
        {
            if (eyeItemDic.ContainsKey(key))
            {
                role.ChangeEyeComponent(eyeItemDic[key]);
                useRole.EyeItem = eyeItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDeyeItemDic[key];
                TempRole.ThisUserRole.EyeItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_EYEBROW)
        {
            if (eyebrowItemDic.ContainsKey(key))
            {
                role.ChangeEyebrowsComponent(eyebrowItemDic[key]);
                useRole.EyebrowItem = eyebrowItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDeyebrowItemDic[key];
                TempRole.ThisUserRole.EyebrowItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_NOSE)
        {
            if (noseItemDic.ContainsKey(key))
            {
                role.ChangeNoseComponent(noseItemDic[key]);
                useRole.NoseItem = noseItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDnoseItemDic[key];
                TempRole.ThisUserRole.NoseItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_FEATURES)
        {
            if (featuresItemDic.ContainsKey(key))
            {
                role.ChangeFeaturesComponent(featuresItemDic[key]);
                useRole.FeaturesItem = featuresItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDfeaturesItemDic[key];
                TempRole.ThisUserRole.FeaturesItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_MOUTH)
        {
            if (mouthItemDic.ContainsKey(key))
            {
                role.ChangeMouthComponent(mouthItemDic[key]);
                useRole.MouthItem = mouthItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDmouthItemDic[key];
                TempRole.ThisUserRole.MouthItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_GLASSES)
        {
            if (glassesItemDic.ContainsKey(key))
            {
                role.ChangeGlassesComponent(glassesItemDic[key]);
                useRole.GlassesItem = glassesItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDglassesItemDic[key];
                TempRole.ThisUserRole.GlassesItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_UPPERCLOTHES)
        {
            if (upperClothesItemDic.ContainsKey(key))
            {
                role.ChangeUpperClothesComponent(upperClothesItemDic[key]);
                useRole.UpperClothesItem = upperClothesItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDupperClothesItemDic[key];
                TempRole.ThisUserRole.UpperClothesItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_LOWERCLOTHES)
        {
            if (lowerClothesItemDic.ContainsKey(key))
            {
                role.ChangeLowerClothesComponent(lowerClothesItemDic[key]);
                useRole.LowerClothesItem = lowerClothesItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDlowerClothesItemDic[key];
                TempRole.ThisUserRole.LowerClothesItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_SHOES)
        {
            if (shoesItemDic.ContainsKey(key))
            {
                role.ChangeShoesComponent(shoesItemDic[key]);
                useRole.ShoesItem = shoesItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDshoesItemDic[key];
                TempRole.ThisUserRole.ShoesItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_SKINCOLOR)
        {
            if (skinColorItemDic.ContainsKey(key))
            {
                role.ChangeSkinColorComponent(skinColorItemDic[key]);
                useRole.SkinColorItem = skinColorItemDic[key];
                return;
            }
            else
            {
                sdtemp = SDskinColorItemDic[key];
                TempRole.ThisUserRole.SkinColorItem = sdtemp;
            }
        }
        else if (currentItemType == EmItemType.IT_EquipSuit)
        {
            // An owned set is applied to the live role at once through SetUserInfo. Its background
            // is applied and remembered so OnClickOk can apply it again on save.
            if (ItemPackage.MyDicItemPackage.ContainsKey(key.ToString()))
            {
                ItemPackage package = ItemPackage.MyDicItemPackage[key.ToString()];
                // For two-sex sets, tempSex 0 takes FeMaleList and any other value takes ItemList.
                // One-sex sets always use ItemList.
                if (package.haveTwoSex)
                {
                    if (tempSex == 0)
                    {
                        useRole = RoleManager.sInstance.SetUserInfo(role, useRole, package.FeMaleList);
                    }
                    else
                    {
                        useRole = RoleManager.sInstance.SetUserInfo(role, useRole, package.ItemList);
                    }
                }
                else
                {
                    useRole = RoleManager.sInstance.SetUserInfo(role, useRole, package.ItemList);
                }

                ItemPackage.AddBackGround(package);

                ChangeTheBackground(StartConfig.TheMainBackground);

                tempChangeBackgroundItemPackage = package;
                setItemPackageBackgroundIsOk = true;
                //使用ItemPackage改变的内在地图

                TempRole.ChangeSelected();
                return;
            }
            else
            {
                // A for-sale set opens the preview. Two-sex sets show the man and woman pair built
                // from ItemList and FeMaleList, and others the single preview. The third
                // price-panel argument is false only when gold is the string "0".
                Panlelr.SetActive(true);

                ItemPackage package = ItemPackage.DicItemPackage[key.ToString()];
                if (package.haveTwoSex)
                {
                    TheRoleActive(false);
                    
                    doubleRoleMan.ThisUserRole = RoleManager.sInstance.SetUserInfo(doubleRoleMan, doubleRoleMan.ThisUserRole, package.ItemList);
                   
                    doubleRoleWoman.ThisUserRole = RoleManager.sInstance.SetUserInfo(doubleRoleWoman, doubleRoleWoman.ThisUserRole, package.FeMaleList);
                    
                }
                else
                {
                    
                    TempRole.ThisUserRole = RoleManager.sInstance.SetUserInfo(TempRole, TempRole.ThisUserRole, package.ItemList);
                    
                    TempRole.ChangeSelected();
                }
                // sdtempItemPackage is what the gold and token buy callbacks send.
                tempSetButton.SetMoney(package.gold, package.token, package.gold == "0"? false:true);
                sdtempItemPackage = package;
                DisplayMoney(true);
                return;
            }
        }

        // Reached only by a for-sale single item. It shows the preview and the gold price and
        // redraws TempRole with the item set above.
        Panlelr.SetActive(true);
        DisplayMoney(true);
        tempSetButton.SetMoney(sdtemp.Gold.ToString(), false);
        TempRole.ChangeSelected();
     
        return;
    }

    private void ChangeTheBackground(string id)
    {
        // An id missing from BackGroudItemDic leaves both textures as they are. uint.Parse throws
        // if the id is not a number.
        if (ItemConfig.BackGroudItemDic.ContainsKey(uint.Parse(id)))
        {
            Texture2D tempMainBackgroundTexture = Resources.Load("Texture/BackgroundTexture/" + ItemConfig.BackGroudItemDic[uint.Parse(id)].ItemIcon, typeof(Texture2D)) as Texture2D;
            Background.mainTexture = tempMainBackgroundTexture;
            ShareBackground.mainTexture = tempMainBackgroundTexture;
            //切换场景缓存释放
            Resources.UnloadUnusedAssets();
        }

    }

    private void ResetBackgroundID(bool needChangeBackground)
    {
        // Restores only the stored id; the texture is not reloaded, unlike the parameterless
        // overload.
        StartConfig.TheMainBackground = theTempBackgroundId;
    }

    private void ResetBackgroundID()
    {
        // Restores the stored id and reloads both background textures from it.
        StartConfig.TheMainBackground = theTempBackgroundId;
        ChangeTheBackground(StartConfig.TheMainBackground);
    }

   
    //准备购买
    public void OnClickBuyItem(GameObject obj)
    {
        // Hides the money display and returns to the single preview. It then sends a set or
        // single-item purchase depending on the current slot, shows the loading window and hides
        // the preview. OnBuySuccess and OnBuyFail hide the loading window again.
        DisplayMoney(false);
        TheRoleActive(true);
        if (currentItemType == EmItemType.IT_EquipSuit)
        {
            GetServerDataControler.GDC.BuyItemPackAgeByID(this.gameObject, sdtempItemPackage.id);
        }
        else
        {
            // The item type goes out as its numeric enum value in string form, together with the
            // item id.
            GetServerDataControler.GDC.BuyItemByID(this.gameObject, ((uint)sdtemp.ItemType).ToString(), sdtemp.ItemId.ToString());
        }
        
     
        WindowManager.sInstance.Show("LoadingWindow");
        Panlelr.SetActive(false);
    }

    public void OnClickOtherMoneyBuyItem(GameObject obj)
    {
        DisplayMoney(false);
        TheRoleActive(true);
        // The token purchase always sends sdtempItemPackage's id, whichever slot is selected.
        GetServerDataControler.GDC.BuyItemWithToken(this.gameObject, sdtempItemPackage.id, "15");
        WindowManager.sInstance.Show("LoadingWindow");
        Panlelr.SetActive(false);
    }

    public void OnCancelBuyItem(GameObject obj)
    {
        // Only the panel state is reset. TempRole, sdtemp and sdtempItemPackage keep the clicked
        // item.
        DisplayMoney(false);
        TheRoleActive(true);
        Panlelr.SetActive(false);
    }

    /// <summary>
    /// 购买成功
    /// </summary>
    public void OnBuySuccess()
    {
        // For sets, the bought slots come from the preview that showed them. Single items take the
        // whole preview data, which is useRole plus the bought item.
        WindowManager.sInstance.Hide("LoadingWindow");
        if (currentItemType == EmItemType.IT_EquipSuit)
        {

            // A two-sex set takes the bought slots from the woman preview for tempSex 0 and from the
            // man preview otherwise; a one-sex set from the single preview. Only hair, clothes and shoes are copied.
            if (tempSex == 0)
            {
                

                CopyUserRole(sdtempItemPackage.haveTwoSex ? doubleRoleWoman.ThisUserRole : TempRole.ThisUserRole, role.ThisUserRole,true);
            }
            else {
                

                CopyUserRole(sdtempItemPackage.haveTwoSex ? doubleRoleMan.ThisUserRole : TempRole.ThisUserRole, role.ThisUserRole,true);
            }

            // The bought set is moved into the owned package dictionary. Its background is applied
            // now and marked so OnClickOk applies it again on save.
            tempChangeBackgroundItemPackage = sdtempItemPackage;
            ItemPackage.MoveToUserDic(tempChangeBackgroundItemPackage.id);
            setItemPackageBackgroundIsOk = true;

            //使用ItemPackage改变的内在地图
            ItemPackage.AddBackGround(tempChangeBackgroundItemPackage);


            //更改了当前界面的地图
            ChangeTheBackground(StartConfig.TheMainBackground);



        }
        else
        {
            // The whole preview data becomes the live role's data, and the item is moved into the
            // owned list for its type.
            CopyUserRole(TempRole.ThisUserRole, role.ThisUserRole);
            ItemConfig.MoveItemToUserDic(sdtemp.ItemType, sdtemp);
        }

        // Redraws the live role, copies it into useRole, and reloads the dictionaries so the next
        // list build takes the new contents.
        role.ChangeSelected();
        CopyUserRole(role.ThisUserRole,useRole);
        UpdateAlreadyHaveList();
        // Needs SelectItemControl from an earlier row click. The clicked row's IconObject/Sprite
        // child is hidden.
        GameObject tempSaleObj = SelectItemControl.transform.FindChild("IconObject").FindChild("Sprite").gameObject;
        if (tempSaleObj != null)
        {
            tempSaleObj.SetActive(false);
        }

        // haveInfoWindow is raised before the prompt is shown. The prompt uses keys info_0032 and
        // info_0068 here; OnBuyFail uses info_0031.
        WindowManager.sInstance.haveInfoWindow = true;
        DisplayMoney(false);
        WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public void OnBuyFail()
    {
        // The loading window shown by the buy methods is hidden and the failure prompt is shown.
        // The role data is left as it was before the purchase.
        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, string.Empty, "info_0031", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }


    /// <summary>
    /// 设置标题样式
    /// </summary>
    //key
    //info_0078        新角色装扮
    //info_0079        换装
    //info_0028        管理
    //info_0085        保存
    public UISprite newTitleSprite;
    public UISprite shareTitleSprite;

    public UILocalize newTitleLabel;
    public UILocalize shareTitleLabel;

    private void SetTitleInfo()
    {
        // Picks sprite names and localization keys from the last application state. New role sets
        // both titles, download and role manager set only the share title, and main sets the title
        // of the panel named by currentCRState. Other states change nothing, but both labels are
        // still relocalized.
        if (ApplicationStateManager.sInstance.LastState == ApplicationState.AS_NewRole)
        {
            //new
            newTitleSprite.spriteName = "xj_top_z";
            shareTitleSprite.spriteName = "xj_top_z";
            newTitleLabel.key = "info_0078";
            shareTitleLabel.key = "info_0078";
        }
        else if (ApplicationStateManager.sInstance.LastState == ApplicationState.AS_DownLoad)
        {
            shareTitleSprite.spriteName = "xz_top_zxz";
            shareTitleLabel.key = "info_0085";
        }
        else if (ApplicationStateManager.sInstance.LastState == ApplicationState.AS_Main)
        {
            if (currentCRState == ChangeRoleState.SRS_NEW)
            {
                newTitleSprite.spriteName = "xj_top_z_hyj";
                newTitleLabel.key = "info_0079";
            }
            else if (currentCRState == ChangeRoleState.SRS_SHARE)
            {
                shareTitleSprite.spriteName = "gl_top_z";
                shareTitleLabel.key = "info_0028";
            }
        }
        else if (ApplicationStateManager.sInstance.LastState == ApplicationState.AS_RoleManager)
        {
            shareTitleSprite.spriteName = "gl_top_z";
            shareTitleLabel.key = "info_0028";
        }
        // OnLocalize makes both labels read their keys again, so the key changes above show at
        // once.
        newTitleLabel.OnLocalize();
        shareTitleLabel.OnLocalize();
    }

    //如果所需物品购买币符合  且  宝箱没有开出来   则显示     否则显示换装
    private void DisplayMoney(bool isDisplay)
    {
        // true hides the new title label and shows the money group with the user's current gold
        // and token. false shows the title again and hides the group.
        if (isDisplay)
        {
            newTitleLabel.gameObject.SetActive(false);
            moneyLanel.text = UserInfo.GetUserInfo.Gold.ToString();
            tokenLanel.text = UserInfo.GetUserInfo.Gold_token.ToString();
            moneyLanel.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            newTitleLabel.gameObject.SetActive(true);
            moneyLanel.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The parent object of moneyLanel is the money group that DisplayMoney shows and hides.
    /// </summary>
    public UILabel moneyLanel;
    public UILabel tokenLanel;
}
