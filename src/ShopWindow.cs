/*
 * Runs a shop window built on NGUI. It lists goods for sale in scroll views and grids, opens a
 * preview overlay that shows either a dressed role or pages of small images for the picked good,
 * and sends purchase requests to GetServerDataControler.GDC. Each tile's GameObject name holds the
 * good's id. The preview and buy handlers store the clicked tile in BuyItem and parse that name
 * back to look the good up in the matching config dictionary. The fields currentGoods,
 * isExpPackage, IsToken and tempPlayPackageId are set when a tile opens. They decide which request
 * a confirm method sends and how OnBuySuccess moves the good into the user's collection. Listings
 * put favoredList entries first, and the clothing-type lists are also filtered by NotNeedSex and
 * sorted by gold.
 */
#region using System;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

#endregion

public class ShopWindow : IWindow
{
    #region Internal Class
    /// <summary>
    /// Handles to one cloned shopScrollView tile, so the listing code can set its icon and price.
    /// goodsItemList keeps these, and DeleteAllGoods clears that list together with the tiles.
    /// </summary>
    public class GoodsItem
    {
        public GameObject root;
        public UISprite bgSprite;
        public UISprite fgSprite;
        public UILabel moneyLabel;
    }

    /// <summary>
    /// Flattened view of one star-hall entry, built by SetStarSuitEquipInfo from either an
    /// ItemPackage or an AnimationPackage. theType records which source it came from. SetStarInfo,
    /// ActiveRole and OnBuySuccess all find an entry by comparing id with the clicked tile's name.
    /// </summary>
    public class StarGoodsItem
    {
        public GameObject root;
        public GoodsType theType;
        /// <summary>
        /// displayIsActive decides whether SetStarInfo touches the tile's isActive indicator at
        /// all. Only the AnimationPackage overload of SetStarSuitEquipInfo sets it to true, so
        /// item-package tiles keep the indicator as the prefab has it.
        /// </summary>
        public bool displayIsActive;
        public bool isActive;

        /// <summary>
        /// When true, ActiveRole previews the entry on the paired man and woman roles, using
        /// ItemList and FeMaleList, instead of on the single preview role.
        /// </summary>
        public bool haveTwoSex;
        public IItem Background;

        public string spriteName = string.Empty;
        public string gold = string.Empty;
        public string token = string.Empty;
        public string atlas = string.Empty;
        public string id = string.Empty;

        /// <summary>
        /// These empty lists are defaults only; SetStarSuitEquipInfo replaces them with the
        /// package's own list references, so the entry and the package share the same List objects.
        /// </summary>
        public List<IItem> ItemList = new List<IItem>();
        public List<IItem> FeMaleList = new List<IItem>();
        public List<IActionAnimation> AnimationList = new List<IActionAnimation>();
    }

	/// <summary>
	/// One row of the expression grid with three slots. SetExpriessionInfo fills item1, item2 and
	/// item3 in that order and creates one linePrefab clone per LineItem; the clone's children
	/// named 0, 1 and 2 display the three slots.
	/// </summary>
	public class LineItem
	{
		public GameObject parentObj;

		public goodsInfo item1;
		public goodsInfo item2;
		public goodsInfo item3;

		/// <summary>
		/// A struct, so the three slots are stored inline in the LineItem. SetGoodsInfo receives a
		/// copy and returns the filled copy, and callers must assign that result back to the slot
		/// or the values are lost.
		/// </summary>
		public struct goodsInfo
		{
			/// <summary>
			/// When isHave is false, SetExpressionInfo hides the slot's child object; this is what
			/// happens to the unused trailing slots of the last row.
			/// </summary>
			public bool isHave;
            public bool isPackage;

			public string goodsId;
			public string atlasName;
			public string goodsName;
			public string goodsMoney;

            public bool isSale;

            public bool displayIsActive;
            public bool isActive;
		}

		/// <summary>
		/// Clears the display flags of all three slots so that any slot no entry reaches stays
		/// hidden. goodsId and the text fields keep their defaults, which is enough because
		/// SetExpriessionInfo creates a fresh LineItem for every row.
		/// </summary>
		public void Init()
		{
			item1.isHave = false;
			item2.isHave = false;
			item3.isHave = false;
			item1.isSale = false;
			item2.isSale = false;
			item3.isSale = false;
			item1.displayIsActive = false;
			item2.displayIsActive = false;
			item3.displayIsActive = false;
			item1.isActive = false;
			item2.isActive = false;
			item3.isActive = false;
		}
	}

    /// <summary>
    /// Wrapper produced by the MyGoodsDicSort overloads. Each instance built there gets exactly one
    /// package field set, the one matching the overload's dictionary type, and the tool grid
    /// builders read only that field.
    /// </summary>
    public class NewGoodsItem
    {
        public CameraItems.BubblePackage tempBubblePackage;
        public CameraItems.DecorationPackage tempExpPackage;
        public CameraItems.BackGroundPackage tempBackgroundPackage;
        public ItemPackage tempStar;
        public AnimationPackage tempstarExp;
        public bool isHave;
        public bool isPackage; 
        public bool isSale; 

        public bool isNew;

        public string goodsId = string.Empty;

        public NewGoodsItem()
        {
            goodsId = string.Empty;
            isHave = false;
            isPackage = false;
            isSale = false;
            isNew = false;
        }
    }
    #endregion

    #region Enum
    /// <summary>
    /// The two states UpdateState switches on. SWS_MAIN shows mainObject and removes the
    /// shopScrollView tiles; SWS_SHOPDETAILS shows shopDetailsObject and rebuilds those tiles for
    /// currentGoods.
    /// </summary>
    public enum ShopWindowState
    {
        SWS_MAIN = 0,
        SWS_SHOPDETAILS,
    }

    /// <summary>
    /// The numbers are more than labels: the fallback branches of both confirm methods send
    /// ((int)currentGoods).ToString() as the request type. For example GT_Hair is sent as "3", so
    /// renumbering a member changes what reaches the server.
    /// </summary>
    public enum GoodsType
    {
        GT_NULL = 0,
        GT_Eye = 2,
        GT_Hair = 3,
        GT_Eyebrows = 4,
        GT_Nose = 5,
        GT_Features = 6,
        GT_Mouth = 7,
        GT_Glasses = 9,
        GT_Clothes = 10,
        GT_Pants = 11,
        GT_Shoes = 12,
        GT_Skin = 13,
        GT_Expression = 14,
        GT_EquipSuit = 15,
        GT_Pekage = 16,
        GT_WallPaper = 17,
        GT_ToolsBubble = 18,
        GT_ToolsExp = 19,
        GT_ToolsBackground = 20,
        GT_Star = 21,
        GT_Money = 22,
        GT_TokenExp = 23,
    }

    public enum ShopType
    {
        moneyShop = 0,
        clothShop = 1,
        ExpressionShop = 2,
        toolsShop = 3,
    }
    #endregion

    /// <summary>
    /// UpdateState reads this to pick the main or details layout. The item category handlers set it
    /// before calling UpdateState, and ChangeGoodsType resets it to SWS_MAIN.
    /// </summary>
    public ShopWindow.ShopWindowState currentSWState = ShopWindow.ShopWindowState.SWS_MAIN;

    public GameObject mainObject;
    public GameObject shopDetailsObject;

    /// <summary>
    /// Template tile cloned for every shopScrollView entry. Start deactivates it, so only the
    /// clones, which the listing code activates, are visible.
    /// </summary>
    public GameObject tempShopItem;

    /// <summary>
    /// The category being browsed. It picks the source dictionary in CreateAllGoods, the branch in
    /// ActiveRole and SetPackageDisplay, the request in both confirm methods, and the collection
    /// update in OnBuySuccess. It must therefore still name BuyItem's category when the purchase
    /// result arrives.
    /// </summary>
    public GoodsType currentGoods;

    public UIScrollView shopScrollView;
    public UIScrollView moneyScrollView;

    public UILabel MoneyLab;
    public UILabel TokenLab;

    /// <summary>
    /// Panel of shopScrollView, fetched in Start; its clipOffset at that moment is saved in
    /// restOffset.
    /// </summary>
    public UIPanel uip;

    public GameObject backButton;
    public UISprite ChangeSexButtonImage;
    public GameObject ChangeSexButtonBackground;

    public Transform parentTransform;
    public GameObject ShowRolePrefab;
    public GameObject RolePrefab;

    /// <summary>
    /// Preview overlay cloned from ShowRolePrefab in InitDisplayRole. Every preview handler
    /// activates it, and SureBuy, SureOtherMoneyBuy and CancelBuy deactivate it.
    /// </summary>
    private GameObject ShowParentObj;
    private Transform ShowRoleParent;

    /// <summary>
    /// The single preview role. It is instantiated from RolePrefab each time a preview opens or
    /// SetPackageDisplay changes an animation page, and it is destroyed when the overlay closes.
    /// </summary>
    private GameObject tempShowRole;

    /// <summary>
    /// CreateAllGoods sets this to the dictionary of the current item category. ActiveRole looks
    /// the clicked item up here, so an item preview works only for ids taken from the listing built
    /// last.
    /// </summary>
    private Dictionary<uint, IItem> tempShowItemDic;
    /// <summary>
    /// SetExpriessionInfo sets this to the shop animation dictionary. Single-expression previews
    /// read the clicked expression's AnimationId from it.
    /// </summary>
    private Dictionary<uint, IActionAnimation> tempShowExpressionDic;

    /// <summary>
    /// Page indicator inside the overlay. Preview handlers call InitPoint with a page count and
    /// fill its small images, and every close calls OverSelf on it.
    /// </summary>
    private SetPoint tempSetPoint;

    /// <summary>
    /// Image panel used only by the three camera-tool previews; every close hides it again.
    /// </summary>
    private GameObject spritePanel9;

    /// <summary>
    /// Price and confirm buttons of the overlay. InitDisplayRole binds its callbacks, and each
    /// preview fills the price through one of its SetMoney overloads.
    /// </summary>
    private DisplayWidgetSetButton tempSetButton;

    /// <summary>
    /// Paired roles used when a suit or star entry has haveTwoSex set. TheRoleActive switches
    /// between them and the single tempShowRole.
    /// </summary>
    private GameObject doubleRoleGameobjectParent;
    private IRole doubleRoleMan;
    private IRole doubleRoleWoman;

    /// <summary>
    /// Default items for dressing a preview role when RoleManager has no roles.
    /// UpdateAlreadyHaveList fills them in Start, and the preview builders index them with fixed
    /// ids; any such id absent from its dictionary makes the indexer throw KeyNotFoundException.
    /// Because these are static, every ShopWindow shares them.
    /// </summary>
    private static Dictionary<uint, IItem> hairItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> faceItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> eyeItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> eyebrowItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> noseItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> featuresItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> mouthItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> glassesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> upperClothesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> lowerClothesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> shoesItemDic = new Dictionary<uint, IItem>();
    private static Dictionary<uint, IItem> skinColorItemDic = new Dictionary<uint, IItem>();

    /// <summary>
    /// Second-level category panels. SetTheScrollUnDisplay hides all of them, and ChangeGoodsType
    /// shows the one that was picked.
    /// </summary>
    public GameObject moneyScroll;
    public GameObject clothScroll;
    public GameObject expressionScroll;
    public GameObject mainMenuPanel;

    public GameObject CameraBubbleScroll;
    public GameObject CameraExpScroll;
    public GameObject CameraBackgroundScroll;
    public GameObject StarScroll;

    /// <summary>
    /// linePrefab has three slot children named 0, 1 and 2 for expression rows; toolsPrefab is the
    /// camera-tool tile and starPrefab the star-hall tile.
    /// </summary>
    public GameObject linePrefab;
    public GameObject toolsPrefab;
    public GameObject starPrefab;

    public UIGrid expressionGrid;
    public UIGrid toolsBubbleGrid;
    public UIGrid toolsExpGrid;
    public UIGrid toolsBackgroundGrid;
    public UIGrid StarGrid;

    /// <summary>
    /// Button whose numeric name ChangeGoodsType parses. UpdateState passes it when
    /// CoroutineProvider's isGoToMoneyShop flag asks for the gold category directly.
    /// </summary>
    public GameObject ClickMoneyButton;

	/// <summary>
	/// Clones made by the grid builders. Each builder destroys the objects in its own list and
	/// clears it before adding tiles, so repeated rebuilds do not pile up duplicates.
	/// </summary>
	private List<GameObject> expressionLineObjArray = new List<GameObject>();
    private List<GameObject> toolsBubbleObjArray = new List<GameObject>();
    private List<GameObject> toolsExpObjArray = new List<GameObject>();
    private List<GameObject> toolsBackgroundObjArray = new List<GameObject>();
    private List<StarGoodsItem> starInfoArray = new List<StarGoodsItem>();

    /// <summary>
    /// Set true only by OnClickBuyStarExpPackage and false by OnClickBuyExpressionPackage.
    /// SetPackageDisplay uses it to choose DicTokenAnimationPackage or DicAnimationPackage when
    /// paging animations.
    /// </summary>
    public bool IsToken;

    /// <summary>
    /// Points at ItemPackage.DicItemPackage once a suit listing is opened; ActiveRole reads the
    /// clicked suit from it.
    /// </summary>
    private Dictionary<string, ItemPackage> tempShowEquipSuitPackageDic;
    private Dictionary<string, CameraItems.BubblePackage> tempToolsBubbleDic;
    private Dictionary<string, CameraItems.DecorationPackage> tempToolsExpDic;
    private Dictionary<string, CameraItems.BackGroundPackage> tempToolsBackgroundDic;

    /// <summary>
    /// Tiles under shopScrollView, created by CreateAllGoods, CreateAllEquipSuit and the AddSaleObj
    /// overloads.
    /// </summary>
    private List<GoodsItem> goodsItemList = new List<GoodsItem>();

    private Vector2 restOffset;

    /// <summary>
    /// CreateAllGoods and CreateAllEquipSuit drop every entry whose sex field equals this value.
    /// ResetNeedSex sets it from the selected role, and SetSexChoose flips it between 0 and 1.
    /// </summary>
    private byte NotNeedSex = 0;

    /// <summary>
    /// Chooses between the single-expression request and the package request in both confirm
    /// methods. Only the expression and star animation-package preview handlers set it.
    /// </summary>
    private bool isExpPackage = false;

    /// <summary>
    /// Values handed to the MyPlay and MyPlayPackage coroutines, which read them when they resume a
    /// few frames after the preview method set them.
    /// </summary>
    private IRole tempPlayRole;
    private uint tempPlayAnimationId;

    /// <summary>
    /// Package id of the last package preview. MyPlay clears it, and OnBuySuccess reads a cleared
    /// value as a single-expression purchase, so the last preview that started decides where an
    /// expression purchase is recorded.
    /// </summary>
    private string tempPlayPackageId = string.Empty;

    /// <summary>
    /// Tile of the good last opened for preview. Its name is the key that every later lookup and
    /// purchase request uses.
    /// </summary>
    private GameObject BuyItem;
    private IItem tempOldItem;

    #region MyRegionDic

    #endregion

    #region RegionPubilcMethods
    /// <summary>
    /// The order matters here. The default-item dictionaries are filled before any preview can need
    /// them, the template is hidden before clones are made, and restOffset is read before the
    /// scroll view has moved. InitDisplayRole runs after UpdateState, so nothing UpdateState does
    /// may touch the overlay.
    /// </summary>
    void Start()
    {
        UpdateAlreadyHaveList();
        // WindowManager's shared back callback leaves the shop until a category is opened.
        WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;
        tempShopItem.SetActive(false);

        uip = shopScrollView.gameObject.GetComponent<UIPanel>();
        restOffset = uip.clipOffset;

        UpdateState();
        UIEventListener.Get(backButton).onClick = OnClickBack1;
        InitDisplayRole();
    }

    /// <summary>
    /// The child paths below must match the ShowRolePrefab hierarchy. FindChild returns null when a
    /// path is not found, and the chained GetComponent or gameObject call then throws.
    /// </summary>
    private void InitDisplayRole()
    {
        ShowParentObj = Instantiate(ShowRolePrefab) as GameObject;
        ShowParentObj.transform.parent = parentTransform;
        ShowParentObj.transform.localScale = new Vector3(1, 1, 1);
        ShowParentObj.transform.localEulerAngles = Vector3.zero;
        ShowParentObj.transform.localPosition = new Vector3(0, 140, 0);
        ShowParentObj.gameObject.SetActive(false);

        tempSetPoint = ShowParentObj.transform.FindChild("PointPanel").GetComponent<SetPoint>();
        tempSetPoint.targetFunctionObj = this.gameObject;
        tempSetPoint.gameObject.SetActive(false);

        ShowRoleParent = ShowParentObj.transform.FindChild("Panel/GameObject");

        doubleRoleGameobjectParent = ShowParentObj.gameObject.transform.FindChild("Panel/GameObject/DoubleRolePanel").gameObject;
        doubleRoleGameobjectParent.SetActive(false);
        doubleRoleMan = doubleRoleGameobjectParent.transform.FindChild("ManPanel/ManRole").GetComponent<IRole>();
        doubleRoleWoman = doubleRoleGameobjectParent.transform.FindChild("WomanPanel/WomanRole").GetComponent<IRole>();

        // Each paired role gets its own new UserRole and the default items for its EmItemSex.
        // RoleManager.SetUserInfo later overlays a package's items on top of them.
        doubleRoleMan.ThisUserRole = new UserRole();
        doubleRoleWoman.ThisUserRole = new UserRole();

        doubleRoleMan.ChangeDefault(EmItemSex.IS_MALE);
        doubleRoleWoman.ChangeDefault(EmItemSex.IS_FEMALE);

        tempSetButton = ShowParentObj.GetComponent<DisplayWidgetSetButton>();
        // Both gold confirm buttons lead to SureBuy and the other-currency button to
        // SureOtherMoneyBuy. For package previews, ActiveRole(int) and ActiveRoleOther also bind
        // the overlay's SureButton to SureBuy.
        tempSetButton.OnClickSureBuyMoney1 = SureBuy;
        tempSetButton.OnClickSureBuyMoney2 = SureBuy;
        tempSetButton.OnClickSureBuyOtherMoeny2 = SureOtherMoneyBuy;
        tempSetButton.OnClickCancel = CancelBuy;

        spritePanel9 = ShowParentObj.transform.FindChild("Panel/GameObject/SpritePanel9").gameObject;
        spritePanel9.SetActive(false);
    }

    /// <summary>
    /// With isOnly true the single preview role is shown and the pair hidden; false does the
    /// reverse. The null check covers calls made before any preview role exists and after one was
    /// destroyed, because Unity reports a destroyed object as null.
    /// </summary>
    private void TheRoleActive(bool isOnly)
    {
        if (isOnly)
        {
            if (tempShowRole != null)
            {
                tempShowRole.SetActive(true);
            }
            doubleRoleGameobjectParent.SetActive(false);
        }
        else
        {
            if (tempShowRole != null)
            {
                tempShowRole.SetActive(false);
            }
            doubleRoleGameobjectParent.SetActive(true);
        }
    }

    void Update()
    {
    }

    #endregion

    #region RegionPrivateMethods

    #region StateMethods
    /// <summary>
    /// 更新窗口状态
    /// </summary>
    private void UpdateState()
    {
        // Both currency labels are refreshed on every call, so every caller of UpdateState also
        // refreshes the displayed balances.
        MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
        TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
        // The flag is cleared before ChangeGoodsType runs. ChangeGoodsType calls UpdateState
        // again, and if the flag were still set it would re-enter this branch without end.
        if (CoroutineProvider.sInstance.isGoToMoneyShop)
        {
            ResetNeedSex(false);
            Debug.Log("选择了金币");
            CoroutineProvider.sInstance.isGoToMoneyShop = false;
            ChangeGoodsType(ClickMoneyButton);
            WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;

            UpdateMainState();
        }
        // This also runs after the money branch, so the layout and the back callback end up set by
        // currentSWState, which ChangeGoodsType has just left at SWS_MAIN.
        if (currentSWState == ShopWindowState.SWS_MAIN)
        {           
            WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;

            UpdateMainState();
        }
        else if (currentSWState == ShopWindowState.SWS_SHOPDETAILS)
        {
            // In the details layout the shared back callback returns to the main layout instead of
            // leaving the shop.
            WindowManager.sInstance.tempButtonOnClickFunction = OnClickContentBack;

            UpdateShopDetails();
        }
    }
    
    /// <summary>
	/// 更新MainState
	/// </summary>
	private void UpdateMainState()
    {
        // Because the tiles are removed here, each entry into the details layout rebuilds them
        // from the current dictionaries and sex filter.
        mainObject.SetActive(true);
        shopDetailsObject.SetActive(false);
        DeleteAllGoods();
    }

	/// <summary>
	/// 更新shopDetails状态
	/// </summary>
    private void UpdateShopDetails()
    {
        // Resets the panel position and restores the clip offset saved in Start, so a rebuilt list
        // does not inherit the scroll position of the previous list.
        uip.gameObject.transform.localPosition = new Vector3(0, 46, 0);
        uip.clipOffset = restOffset;
        mainObject.SetActive(false);
        shopDetailsObject.SetActive(true);
        CreateAllGoods();
    }

    #endregion

    #region CreateItems
    /// <summary>
    /// 创建所有物品
    /// </summary>
    private void CreateAllGoods()
    {
        // The money view is hidden first and shown again only by the GT_Money case. Expressions
        // return at once because their tiles are built by the grid path, and suits are built by
        // CreateAllEquipSuit. Each other listed case stores its dictionary in tempDic for the
        // listing and in tempShowItemDic for ActiveRole.
        moneyScrollView.gameObject.SetActive(false);
        Dictionary<uint, IItem> tempDic = null;
        switch (currentGoods)
        {
            case GoodsType.GT_Expression:
                return;
            case GoodsType.GT_Clothes:
                tempDic = ItemConfig.SDupperClothesItemDic;
                tempShowItemDic = ItemConfig.SDupperClothesItemDic;
                break;
            case GoodsType.GT_Eye:
                tempDic = ItemConfig.SDeyeItemDic;
                tempShowItemDic = ItemConfig.SDeyeItemDic;
                break;
            case GoodsType.GT_Eyebrows:
                tempDic = ItemConfig.SDeyebrowItemDic;
                tempShowItemDic = ItemConfig.SDeyebrowItemDic;
                break;
            case GoodsType.GT_Features:
                tempDic = ItemConfig.SDfeaturesItemDic;
                tempShowItemDic = ItemConfig.SDfeaturesItemDic;
                break;
            case GoodsType.GT_Glasses:
                tempDic = ItemConfig.SDglassesItemDic;
                tempShowItemDic = ItemConfig.SDglassesItemDic;
                break;
            case GoodsType.GT_Hair:
                tempDic = ItemConfig.SDhairItemDic;
                tempShowItemDic = ItemConfig.SDhairItemDic;
                break;
            case GoodsType.GT_Mouth:
                tempDic = ItemConfig.SDmouthItemDic;
                tempShowItemDic = ItemConfig.SDmouthItemDic;
                break;
            case GoodsType.GT_Nose:
                tempDic = ItemConfig.SDnoseItemDic;
                tempShowItemDic = ItemConfig.SDnoseItemDic;
                break;
            case GoodsType.GT_Pants:
                tempDic = ItemConfig.SDlowerClothesItemDic;
                tempShowItemDic = ItemConfig.SDlowerClothesItemDic;
                break;
            case GoodsType.GT_Shoes:
                tempDic = ItemConfig.SDshoesItemDic;
                tempShowItemDic = ItemConfig.SDshoesItemDic;
                break;
            case GoodsType.GT_Skin:
                tempDic = ItemConfig.SDskinColorItemDic;
                tempShowItemDic = ItemConfig.SDskinColorItemDic;
                break;
            case GoodsType.GT_Money:
                moneyScrollView.gameObject.SetActive(true);
                return;
            case GoodsType.GT_EquipSuit:
                tempShowEquipSuitPackageDic = ItemPackage.DicItemPackage;
                CreateAllEquipSuit();
                return;
            case GoodsType.GT_WallPaper:
                tempDic = ItemConfig.SDBackGroudItemDic;
                tempShowItemDic = ItemConfig.SDBackGroudItemDic;
                break;
            // currentGoods must be one of the cases above that assign tempDic; for any other value
            // tempDic is still null when the filter loop enumerates it.
            default:
                break;
        }

        // count is the 1-based slot index that GetExpItem turns into a position. It advances only
        // when a tile is actually placed.
        int count = 1;

        // Drops entries whose Sex equals NotNeedSex. For example, with NotNeedSex 0 an item with
        // Sex 0 is skipped and an item with any other Sex value is kept.
        List<KeyValuePair<uint, IItem>> tempList = new List<KeyValuePair<uint, IItem>>();
        foreach (KeyValuePair<uint, IItem> item in tempDic)
        {
            if (item.Value.Sex == NotNeedSex)
            {
                continue;
            }
            tempList.Add(item);
        }

        // Bubble sort by Gold, ascending. Each outer pass moves the largest remaining price to the
        // end, and equal prices are never swapped, so they keep dictionary order. Example: golds
        // 30, 10, 20 become 10, 30, 20 and then 10, 20, 30 within the first pass.
        for (int i = 0; i < tempList.Count; i++)
        {
            for (int j = 0; j < tempList.Count - i - 1; j++)
            {
                if (tempList[j].Value.Gold > tempList[j + 1].Value.Gold)
                {
                    KeyValuePair<uint, IItem> temp = tempList[j];
                    tempList[j] = tempList[j + 1];
                    tempList[j + 1] = temp;
                }
            }
        }

        // Favored items are placed first, each with the sale badge, in favoredList order rather
        // than price order. An id that was filtered out or belongs to another category makes
        // AddSaleObj return false, so count does not advance and no gap appears.
        foreach (var item in UserInfo.GetUserInfo.favoredList)
        {
            bool added = AddSaleObj(item, tempList, shopScrollView.transform, count);
            if (added)
                count++;
        }
        // The second pass places the remaining items in price order and skips the favored ones
        // already shown.
        foreach (KeyValuePair<uint, IItem> item in tempList)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(item.Key))
            {
                continue;
            }
            GameObject tempObject = Instantiate(tempShopItem) as GameObject;

            tempObject.transform.parent = shopScrollView.transform;
            // The tile's name is the item key. OnClickBuy and ActiveRole parse it back with
            // uint.Parse to find the item, so it must stay numeric and unchanged.
            tempObject.name = item.Key.ToString();
            tempObject.transform.localScale = Vector3.one;
            tempObject.transform.localEulerAngles = Vector3.zero;
            tempObject.transform.localPosition = GetExpItem(count);

            // Enables the Sprite child on the first tile of each row of three: count 1, 4, 7 and
            // so on, where (count - 1) % 3 is 0.
            if ((count - 1) % 3 == 0)
            {
                tempObject.transform.FindChild("Sprite").gameObject.SetActive(true);
            }
            
            tempObject.SetActive(true);
            GoodsItem tempitem = new GoodsItem();

            tempitem.root = tempObject;
            tempitem.bgSprite = tempObject.transform.FindChild("BGSprite").GetComponent<UISprite>();
            tempitem.fgSprite = tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>();
            tempitem.moneyLabel = tempObject.transform.FindChild("MoneyObject/MoneyLabel").GetComponent<UILabel>();

            //将IICon显示在界面中
            LoadSprite(tempitem.fgSprite, item.Value.ItemIconAtlas, item.Value.ItemIcon);
            tempitem.fgSprite.gameObject.transform.localPosition = new Vector3(0, 0, 0);
			tempObject.transform.localScale = Vector3.one;
            // LoadSprite has already called MakePixelPerfect, and this forces the icon to 180 by
            // 180. Wallpapers then call MakePixelPerfect again around a centred pivot, so their
            // icons return to the sprite's own pixel size.
            tempitem.fgSprite.SetDimensions(180, 180);
            if (currentGoods == GoodsType.GT_WallPaper)
            {
                tempitem.fgSprite.pivot = UIWidget.Pivot.Center;
                tempitem.fgSprite.MakePixelPerfect();
            }
            tempitem.moneyLabel.text = item.Value.Gold.ToString();

            goodsItemList.Add(tempitem);

            count++;
        }
    }

    /// <summary>
    /// Same layout as CreateAllGoods, but for ItemPackage suits, whose keys and gold values are
    /// strings. Gold is compared with int.Parse and keys are checked against favoredList with
    /// uint.Parse, so a non-numeric value throws FormatException.
    /// </summary>
    private void CreateAllEquipSuit()
    {
        Dictionary<string, ItemPackage> tempDic = ItemPackage.DicItemPackage;

        int count = 1;

        List<KeyValuePair<string, ItemPackage>> tempList = new List<KeyValuePair<string, ItemPackage>>();
        foreach (KeyValuePair<string, ItemPackage> item in tempDic)
        {
            if (item.Value.sex == NotNeedSex)
            {
                continue;
            }
            tempList.Add(item);
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            for (int j = 0; j < tempList.Count - i - 1; j++)
            {
                if (int.Parse(tempList[j].Value.gold) > int.Parse(tempList[j + 1].Value.gold))
                {
                    KeyValuePair<string, ItemPackage> temp = tempList[j];
                    tempList[j] = tempList[j + 1];
                    tempList[j + 1] = temp;
                }
            }
        }

        foreach (var item in UserInfo.GetUserInfo.favoredList)
        {
            // favoredList holds uint ids, so each one is turned into a string to match the package
            // keys; for example 105 is looked up as "105".
            bool added = AddSaleObj(item.ToString(), tempList, shopScrollView.transform, count);
            if (added)
                count++;
        }
        foreach (KeyValuePair<string, ItemPackage> item in tempList)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                continue;
            }
            GameObject tempObject = Instantiate(tempShopItem) as GameObject;

            tempObject.transform.parent = shopScrollView.transform;
            tempObject.name = item.Key.ToString();
            tempObject.transform.localScale = Vector3.one;
            tempObject.transform.localEulerAngles = Vector3.zero;
            tempObject.transform.localPosition = GetExpItem(count);
           
            if ((count - 1) % 3 == 0)
            {
                tempObject.transform.FindChild("Sprite").gameObject.SetActive(true);
            }
            tempObject.SetActive(true);
            GoodsItem tempitem = new GoodsItem();

            tempitem.root = tempObject;
            tempitem.bgSprite = tempObject.transform.FindChild("BGSprite").GetComponent<UISprite>();
            tempitem.fgSprite = tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>();
            tempitem.moneyLabel = tempObject.transform.FindChild("MoneyObject/MoneyLabel").GetComponent<UILabel>();

            //将IICon显示在界面中
            LoadSprite(tempitem.fgSprite, item.Value.PackAgeIconAtlas, item.Value.PackAgeIcon);
            tempitem.fgSprite.gameObject.transform.localPosition = new Vector3(0, 0, 0);
			tempObject.transform.localScale = Vector3.one;
            tempitem.fgSprite.SetDimensions(180, 180);
            // The suit's gold string is shown exactly as stored, without the numeric conversion
            // used for sorting.
            tempitem.moneyLabel.text = item.Value.gold;

            goodsItemList.Add(tempitem);

            count++;
        }
    }
	
	/// <summary>
	/// 创建全地图
	/// </summary>
	private void CreateAllMap()
	{
        
	}

    #endregion

    #region DeleteItems
    /// <summary>
    /// 销毁所有物品
    /// </summary>
    private void DeleteAllGoods()
    {
        //删除该Map下的所有子节点
        for (int i = shopScrollView.transform.childCount - 1; i >= 0; i--)
        {

            // Children are destroyed from the last index down. DestroyImmediate removes each child
            // from the hierarchy at once, so counting upward would shift the next child into the
            // index just visited and skip it.
            Transform tran = shopScrollView.transform.GetChild(i);
            NGUITools.DestroyImmediate(tran.gameObject);
        }

        shopScrollView.scrollWheelFactor = 0;

        goodsItemList.Clear();

    }
    #endregion

    #region TypeClick
    /// <summary>
    /// Parameterless form for WindowManager's shared back callback. OnClickBack1 does the same but
    /// takes the GameObject parameter that UIEventListener.onClick expects.
    /// </summary>
    public void OnClickBack()
    {
        Debug.Log("点击了返回");
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }

    public void OnClickBack1(GameObject go)
    {
        Debug.Log("点击了返回");
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }

    /// <summary>
    /// Leaves a category panel. It restores the top-level back handlers, hides every category
    /// panel, and then reopens mainMenuPanel, which SetTheScrollUnDisplay also hides.
    /// </summary>
    public void OnClickBackFromSecond()
    {
        WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;
        UIEventListener.Get(backButton).onClick = OnClickBack1;
        SetTheScrollUnDisplay();

        if (!mainMenuPanel.activeSelf)
        {
            mainMenuPanel.SetActive(true);
        }
    }

    /// <summary>
    /// UIEventListener form of OnClickBackFromSecond. ChangeGoodsType installs the two as a pair,
    /// so they must keep doing the same thing.
    /// </summary>
    public void OnClickBackFromSecond1(GameObject go)
    {
        WindowManager.sInstance.tempButtonOnClickFunction = OnClickBack;
        UIEventListener.Get(backButton).onClick = OnClickBack1;
        SetTheScrollUnDisplay();

        if (!mainMenuPanel.activeSelf)
        {
            mainMenuPanel.SetActive(true);
        }
    }


    /// <summary>
    /// Every item category handler follows this order: reset the sex filter from the selected role,
    /// set the state and the category, then call UpdateState, which rebuilds the listing. Setting
    /// currentGoods after UpdateState would build the previous category instead.
    /// </summary>
    public void OnClickSkin()
    {
        ResetNeedSex(false);
        Debug.Log("选择了肤色");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Skin;

        UpdateState();
    }

    /// <summary>
    /// Passing true shows the sex toggle so SetSexChoose can switch the hair list, as it can for
    /// clothes, pants and shoes. The face handlers pass false and hide the toggle.
    /// </summary>
    public void OnClickHair()
    {
        ResetNeedSex(true);
        Debug.Log("选择了发型");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Hair;

        UpdateState();
    }

    public void OnClickEye()
    {
        ResetNeedSex(false);
        Debug.Log("选择了眼睛");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Eye;

        UpdateState();
    }

    public void OnClickGlasses()
    {
        ResetNeedSex(false);
        Debug.Log("选择了眼镜");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Glasses;

        UpdateState();
    }

    public void OnClickEyebrows()
    {
        ResetNeedSex(false);
        Debug.Log("选择了眉毛");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Eyebrows;

        UpdateState();
    }

    public void OnClickNose()
    {
        ResetNeedSex(false);
        Debug.Log("选择了鼻子");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Nose;

        UpdateState();
    }

    public void OnClickMouth()
    {
        ResetNeedSex(false);
        Debug.Log("选择了嘴巴");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Mouth;

        UpdateState();
    }

    public void OnClickFeatures()
    {
        ResetNeedSex(false);
        Debug.Log("选择了特征");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Features;

        UpdateState();
    }

    public void OnClickClothes()
    {
        ResetNeedSex(true);
        Debug.Log("选择了上衣");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Clothes;

        UpdateState();
    }

    public void OnClickPants()
    {
        ResetNeedSex(true);
        Debug.Log("选择了裤子");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Pants;

        UpdateState();
    }

    public void OnClickShoes()
    {
        ResetNeedSex(true);
        Debug.Log("选择了鞋子");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Shoes;

        UpdateState();
    }

    /// <summary>
    /// With GT_Money the details rebuild only shows moneyScrollView.
    /// </summary>
    public void OnClickMoney()
    {
        ResetNeedSex(false);
        Debug.Log("选择了金币");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Money;

        UpdateState();
    }

    /// <summary>
    /// CreateAllGoods returns at once for GT_Expression, so this only switches to the details
    /// layout. Expression tiles are built through ChangeGoodsType and SetExpriessionInfo.
    /// </summary>
    public void OnClickExpression()
    {
        ResetNeedSex(false);
        Debug.Log("选择了表情");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_Expression;

        UpdateState();
    }

    /// <summary>
    /// Unlike the other handlers, this one leaves currentSWState unchanged and calls
    /// CreateAllEquipSuit directly. It adds suit tiles to shopScrollView without the DeleteAllGoods
    /// call that UpdateMainState makes.
    /// </summary>
    public void OnClickEquipSuit()
    {
        ResetNeedSex(false);
        Debug.Log("选择了套装");

        currentGoods = GoodsType.GT_EquipSuit;
        tempShowEquipSuitPackageDic = ItemPackage.DicItemPackage;
        CreateAllEquipSuit();
    }

    public void OnClickWallPaper()
    {
        ResetNeedSex(false);
        Debug.Log("选择了墙纸");

        currentSWState = ShopWindowState.SWS_SHOPDETAILS;
        currentGoods = GoodsType.GT_WallPaper;

        UpdateState();
    }

    /// <summary>
    /// Returns to the main layout; UpdateState then removes the tiles and restores the top-level
    /// back callback.
    /// </summary>
    public void OnClickContentBack()
    {
        currentSWState = ShopWindowState.SWS_MAIN;

        UpdateState();
    }
    #endregion

    #region NumberToPoint
    /// <summary>
    /// 根据物品索引获得物品坐标
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private Vector3 GetExpItem(int number)
    {
        // Maps a 1-based slot to a three-column grid: remainder 1 is the left column at x -285,
        // remainder 2 the middle at -90, and remainder 0 the right at 105. Rows step down by 255.
        // Example: 4 gives (-285, -255), and 6 gives (105, -255) because 6 / 3 - 1 is 1.
        Vector3 theShopPosition;
        theShopPosition = new Vector3();
        if (number % 3 == 0)
        {
            theShopPosition.x = 105;
            theShopPosition.y = (number / 3 - 1) * -255;
        }
        else if (number % 3 == 1)
        {
            theShopPosition.x = -285;
            theShopPosition.y = (number / 3) * -255;
        }
        else if (number % 3 == 2)
        {
            theShopPosition.x = -90;
            theShopPosition.y = (number / 3) * -255;
        }
        return theShopPosition;
    }
    #endregion

    #region BuyAndActiveRole
    /// <summary>
    /// 打开预览界面
    /// </summary>
    /// <param name="control"></param>
    public void OnClickBuy(GameObject control)
    {
        // Wallpapers preview as a full texture loaded from Resources under the item's icon name,
        // priced from the wallpaper dictionary. Every other shopScrollView good is dressed onto a
        // preview role by ActiveRole.
        ShowParentObj.SetActive(true);
        BuyItem = control;

        if (currentGoods == ShopWindow.GoodsType.GT_WallPaper)
        {
            IItem item = ItemConfig.SDBackGroudItemDic[uint.Parse(control.name)];

            UITexture texture = ShowParentObj.gameObject.transform.FindChild("Panel/GameObject/Texture").gameObject.GetComponent<UITexture>();

            texture.mainTexture = Resources.Load("Texture/BackgroundTexture/" + item.ItemIcon, typeof(Texture2D)) as Texture2D;
            texture.gameObject.SetActive(true);
            tempSetButton.SetMoney(item.Gold.ToString(), false);
        }
        else
        {
            ActiveRole();
        }
    }

    /// <summary>
    /// 购买金币专属打开预览界面（要手机平台发送购买消息）
    /// </summary>
    /// <param name="control"></param>
    public void OnClickBuyMoney(GameObject control)
    {
        // The tile name is a 0-based index into five store products. Each case sends that
        // product's identifier through AndroidAndIOSManager, records the matching MoneyId on
        // UserInfo, and shows BuyLoadingWindow, which UpDateMoney hides. Names outside 0 to 4 do
        // nothing, and a non-numeric name makes int.Parse throw.
        WindowManager.sInstance.haveInfoWindow = false;
        switch (int.Parse(control.name))
        {
            case 0:
                AndroidAndIOSManager.sInstance.SendBuyMoneyMessage("com.brirofen.BuyOne");
                UserInfo.GetUserInfo.MoneyId = "1000000101";
                WindowManager.sInstance.Show("BuyLoadingWindow");
                break;
            case 1:
                AndroidAndIOSManager.sInstance.SendBuyMoneyMessage("com.brirofen.BuyTwo");
                UserInfo.GetUserInfo.MoneyId = "1000000102";
                WindowManager.sInstance.Show("BuyLoadingWindow");
                break;
            case 2:
                AndroidAndIOSManager.sInstance.SendBuyMoneyMessage("com.brirofen.BuyThre");
                UserInfo.GetUserInfo.MoneyId = "1000000103";
                WindowManager.sInstance.Show("BuyLoadingWindow");
                break;
            case 3:
                AndroidAndIOSManager.sInstance.SendBuyMoneyMessage("com.brirofen.BuyFour");
                UserInfo.GetUserInfo.MoneyId = "1000000104";
                WindowManager.sInstance.Show("BuyLoadingWindow");
                break;
            case 4:
                AndroidAndIOSManager.sInstance.SendBuyMoneyMessage("com.brirofen.BuyFive");
                UserInfo.GetUserInfo.MoneyId = "1000000105";
                WindowManager.sInstance.Show("BuyLoadingWindow");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 购买表情专属打开预览界面
    /// </summary>
    /// <param name="control"></param>
    public void OnClickBuyExpriession(GameObject control)
    {
        // Marks a single-expression purchase for the confirm methods and previews the expression
        // on the role through ActiveRole(0).
        isExpPackage = false;
        ShowParentObj.SetActive(true);
        BuyItem = control;
        ActiveRole(0);
    }

    /// <summary>
    /// 购买表情包专属打开预览界面
    /// </summary>
    /// <param name="control"></param>
    public void OnClickBuyExpressionPackage(GameObject control)
    {
        // IsToken false makes SetPackageDisplay page through DicAnimationPackage, and isExpPackage
        // true sends the gold confirm to the package request. InitPoint gets one page per
        // animation in the package, so each page previews one animation.
        Debug.Log("11111111111111");

        IsToken = false;
        isExpPackage = true;
        ShowParentObj.SetActive(true);
        BuyItem = control;
        tempSetPoint.gameObject.SetActive(true);
        tempSetPoint.InitPoint(AnimationPackage.DicAnimationPackage[control.name].AnimationList.Count);
        ActiveRole(2);
    }

    /// <summary>
    /// 购买泡泡工具专属打开预览界面
    /// </summary>
    /// <param name="control"></param>
    public void OnClickBuyToolsBubble(GameObject control)
    {
        // Bubble previews show up to nine small images per page, and the page count is 1 + (n - 1)
        // / 9 in integer division. For example, 20 entries give 1 + 19 / 9 = 3 pages and 9 entries
        // give 1. An empty list also gives 1, because -1 / 9 truncates to 0.
        BuyItem = control;
        ShowParentObj.SetActive(true);
        tempSetPoint.gameObject.SetActive(true);
        spritePanel9.SetActive(true);
        int ActiveCount = CameraItems.DicBubbolPackage[control.name].list.Count;
        tempSetPoint.InitPoint(1 + (ActiveCount - 1) / 9);
        List<string> tempAtlasNameList = new List<string>();
        // Only the first page is filled here; SetPackageDisplay fills the later pages.
        if (ActiveCount > 9)
        {
            ActiveCount = 9;
        }
        for (int i = 0; i < ActiveCount; i++)
        {
            tempAtlasNameList.Add(CameraItems.DicBubbolPackage[control.name].list[i].imagepath);
        }
        // All images on the page are drawn from the atlas of the package's first entry. With an
        // empty list nothing is loaded, and list[0] is never read.
        if (tempAtlasNameList.Count > 0)
        {
            tempSetPoint.SetLittleImage(CameraItems.DicBubbolPackage[control.name].list[0].atlas, tempAtlasNameList);
        }
        
        tempSetButton.SetMoney(CameraItems.DicBubbolPackage[control.name].gold, false);
    }

    /// <summary>
    /// 购买情境工具专属打开预览页面
    /// </summary>
    /// <param name="control"></param>
    public void OnClickBuyToolsExp(GameObject control)
    {
        // Same paging and first-page fill as the bubble preview, over the decoration package.
        BuyItem = control;
        ShowParentObj.SetActive(true);
        tempSetPoint.gameObject.SetActive(true);
        spritePanel9.SetActive(true);
        int ActiveCount = CameraItems.DicDecorationPackage[control.name].list.Count;
        tempSetPoint.InitPoint(1 + (ActiveCount - 1) / 9);
        List<string> tempAtlasNameList = new List<string>();
        if (ActiveCount > 9)
        {
            ActiveCount = 9;
        }

        for (int i = 0; i < ActiveCount; i++)
        {
            tempAtlasNameList.Add(CameraItems.DicDecorationPackage[control.name].list[i].imagepath);
        }

        if (tempAtlasNameList.Count > 0)
        {
            tempSetPoint.SetLittleImage(CameraItems.DicDecorationPackage[control.name].list[0].atlas, tempAtlasNameList);
        }
        tempSetButton.SetMoney(CameraItems.DicDecorationPackage[control.name].gold, false);
    }

    /// <summary>
    /// 购买背景工具专属打开预览界面
    /// </summary>
    /// <param name="control"></param>
    public void OnClickBuyToolsBackground(GameObject control)
    {
        // Entries are split by isColor: colours go through the Color overload of SetLittleImage
        // and images through the atlas overload, so one page can call both. Example: a first page
        // of 5 colours and 4 images fills both lists.
        BuyItem = control;
        ShowParentObj.SetActive(true);
        tempSetPoint.gameObject.SetActive(true);
        spritePanel9.SetActive(true);
        int ActiveCount = CameraItems.DicBackGroundPackage[control.name].list.Count;
        tempSetPoint.InitPoint(1 + (ActiveCount - 1) / 9);
        List<string> tempAtlasNameList = new List<string>();
        List<Color> tempColorNameList = new List<Color>();
        if (ActiveCount > 9)
        {
            ActiveCount = 9;
        }
        for (int i = 0; i < ActiveCount; i++)
        {
            if (CameraItems.DicBackGroundPackage[control.name].list[i].isColor)
            {
                tempColorNameList.Add(CameraItems.DicBackGroundPackage[control.name].list[i].color);
            }
            else
            {
                tempAtlasNameList.Add(CameraItems.DicBackGroundPackage[control.name].list[i].imagepath);
            }
        }
        if (tempAtlasNameList.Count > 0)
        {
            tempSetPoint.SetLittleImage(CameraItems.DicBackGroundPackage[control.name].list[0].atlas, tempAtlasNameList);
        }

        if (tempColorNameList.Count > 0)
        {
            tempSetPoint.SetLittleImage(tempColorNameList);
        }
        tempSetButton.SetMoney(CameraItems.DicBackGroundPackage[control.name].gold, false);
    }

    /// <summary>
    /// 购买明星专辑专属打开套装界面
    /// </summary>
    /// <param name="Obj"></param>
    public void OnClickBuyStarSuitEpuip(GameObject Obj)
    {
        // Star suit tiles reuse ActiveRole, whose GT_Star branch finds the entry in starInfoArray
        // by this tile's name.
        ShowParentObj.SetActive(true);
        BuyItem = Obj;

        ActiveRole();
    }

	/// <summary>
	/// 购买明星专辑专属打开物品界面
	/// </summary>
	/// <param name="Obj"></param>
    public void OnClickBuyStarExpPackage(GameObject Obj)
    {
        // Token animation packages are stored in DicTokenAnimationPackage. IsToken is set so
        // SetPackageDisplay keeps paging in that dictionary, and the preview goes through
        // ActiveRoleOther, which reads it too.
        isExpPackage = true;
        ShowParentObj.SetActive(true);
        BuyItem = Obj;
        tempSetPoint.gameObject.SetActive(true);
        tempSetPoint.InitPoint(AnimationPackage.DicTokenAnimationPackage[BuyItem.name].AnimationList.Count);

        IsToken = true;
        ActiveRoleOther(2);
    }
    #endregion

    #region ActiveRole
    /// <summary>
    /// 更换当前展示服装
    /// </summary>
    private void ActiveRole()
    {
        // Builds a new preview role and dresses it as the selected role, or with the fixed
        // defaults when no role exists. It then applies the clicked good according to currentGoods
        // and fills the price. The suit and star cases return with their own prices; the other
        // cases fall through to the pricing after the switch.
        WindowManager.sInstance.haveInfoWindow = false;

        tempShowRole = Instantiate(RolePrefab) as GameObject;
        tempShowRole.transform.parent = ShowRoleParent;

        tempShowRole.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        tempShowRole.transform.localEulerAngles = Vector3.zero;
        tempShowRole.transform.localPosition = Vector3.zero;
        tempShowRole.gameObject.SetActive(true);

        IRole tempRole = tempShowRole.GetComponent<IRole>();

        // The selected role's fields are copied one by one into a new UserRole, so the items
        // assigned to tempUserRole below are not written into the selected role's object.
        UserRole tempUserRole = new UserRole();
        UserRole ThisUserRole = new UserRole();

        // With no roles, the preview uses Sex 1 and fixed ids from the static default dictionaries
        // that UpdateAlreadyHaveList fills.
        if (RoleManager.sInstance.GetRoleList().Count == 0)
        {
            tempUserRole.Id = string.Empty;
            tempUserRole.Name = string.Empty;
            tempUserRole.Sex = 1;
            tempUserRole.FaceItem = faceItemDic[10001];
            tempUserRole.HairItem = hairItemDic[11034];
            tempUserRole.EyebrowItem = eyebrowItemDic[12034];
            tempUserRole.EyeItem = eyeItemDic[13037];
            tempUserRole.NoseItem = noseItemDic[14014];
            tempUserRole.MouthItem = mouthItemDic[15015];
            tempUserRole.FeaturesItem = featuresItemDic[16006];
            tempUserRole.GlassesItem = glassesItemDic[17001];
            tempUserRole.UpperClothesItem = upperClothesItemDic[18025];
            tempUserRole.LowerClothesItem = lowerClothesItemDic[19027];
            tempUserRole.ShoesItem = shoesItemDic[20011];
            tempUserRole.SkinColorItem = skinColorItemDic[21001];
        }
        else
        {
            ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
            tempUserRole.Id = ThisUserRole.Id;
            tempUserRole.Name = ThisUserRole.Name;
            tempUserRole.Sex = ThisUserRole.Sex;
            tempUserRole.FaceItem = ThisUserRole.FaceItem;
            tempUserRole.HairItem = ThisUserRole.HairItem;
            tempUserRole.EyebrowItem = ThisUserRole.EyebrowItem;
            tempUserRole.EyeItem = ThisUserRole.EyeItem;
            tempUserRole.NoseItem = ThisUserRole.NoseItem;
            tempUserRole.MouthItem = ThisUserRole.MouthItem;
            tempUserRole.FeaturesItem = ThisUserRole.FeaturesItem;
            tempUserRole.GlassesItem = ThisUserRole.GlassesItem;
            tempUserRole.UpperClothesItem = ThisUserRole.UpperClothesItem;
            tempUserRole.LowerClothesItem = ThisUserRole.LowerClothesItem;
            tempUserRole.ShoesItem = ThisUserRole.ShoesItem;
            tempUserRole.SkinColorItem = ThisUserRole.SkinColorItem;
        }

        // The role receives the dressed UserRole before TheRoleActive(true) shows it. The switch
        // below then changes single items on the role directly.
        tempRole.ThisUserRole = tempUserRole;
        TheRoleActive(true);

        switch (currentGoods)
        {
            case GoodsType.GT_NULL:
                break;

            // Each item case stores the clicked item, swaps only that component, then calls
            // ChangeSelected and plays the default animation. The item comes from tempShowItemDic,
            // so the key lookup throws if the tile's id is not in the dictionary of the listing
            // built last.
            case GoodsType.GT_Eye:
                tempUserRole.EyeItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeEyeComponent(tempUserRole.EyeItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Hair:
                tempUserRole.HairItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeHairComponent(tempUserRole.HairItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Eyebrows:
                tempUserRole.EyebrowItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeEyebrowsComponent(tempUserRole.EyebrowItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Nose:
                tempUserRole.NoseItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeNoseComponent(tempUserRole.NoseItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Features:
                tempUserRole.FeaturesItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeFeaturesComponent(tempUserRole.FeaturesItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Mouth:
                tempUserRole.MouthItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeMouthComponent(tempUserRole.MouthItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Glasses:
                tempUserRole.GlassesItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeGlassesComponent(tempUserRole.GlassesItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Clothes:
                tempUserRole.UpperClothesItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeUpperClothesComponent(tempUserRole.UpperClothesItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Pants:
                tempUserRole.LowerClothesItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeLowerClothesComponent(tempUserRole.LowerClothesItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Shoes:
                tempUserRole.ShoesItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeShoesComponent(tempUserRole.ShoesItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            case GoodsType.GT_Skin:
                tempUserRole.SkinColorItem = tempShowItemDic[uint.Parse(BuyItem.name)];
                tempRole.ChangeSkinColorComponent(tempUserRole.SkinColorItem);
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                break;
            // The role starts in the default animation, and MyPlay plays the expression's
            // AnimationId after four end-of-frame waits. StartCoroutine gets the method name as a
            // string, so renaming MyPlay breaks this call without any compile error.
            case GoodsType.GT_Expression:
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                tempPlayRole = tempRole;
                tempPlayAnimationId = tempShowExpressionDic[uint.Parse(BuyItem.name)].AnimationId;
                StartCoroutine("MyPlay");
                break;
            // Two-sex suits switch to the paired roles, putting ItemList on the man and FeMaleList
            // on the woman; other suits put ItemList on the single role. The second SetMoney call
            // passes gold, token and a flag that is false only when gold is the string "0".
            case GoodsType.GT_EquipSuit:
                ItemPackage tempPackage = tempShowEquipSuitPackageDic[BuyItem.name];
                if (tempPackage.haveTwoSex)
                {
                    TheRoleActive(false);
                    doubleRoleMan.ThisUserRole = RoleManager.sInstance.SetUserInfo(doubleRoleMan, doubleRoleMan.ThisUserRole, tempPackage.ItemList);
                    doubleRoleWoman.ThisUserRole = RoleManager.sInstance.SetUserInfo(doubleRoleWoman, doubleRoleWoman.ThisUserRole, tempPackage.FeMaleList);
                }
                else
                {
                    tempUserRole = RoleManager.sInstance.SetUserInfo(tempRole, tempUserRole, tempPackage.ItemList);
                }
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                tempSetButton.SetMoney(tempShowEquipSuitPackageDic[BuyItem.name].gold, false);
                tempSetButton.SetMoney(tempShowEquipSuitPackageDic[BuyItem.name].gold, tempShowEquipSuitPackageDic[BuyItem.name].token, tempShowEquipSuitPackageDic[BuyItem.name].gold == "0"?false:true);
                return;
            // Linear search of starInfoArray for the entry whose id equals the tile name. When
            // none matches, the method returns after showing the role but before any price is set.
            case GoodsType.GT_Star:

                StarGoodsItem tempItem = null;
                bool haveThis = false;
                for (int i = 0; i < starInfoArray.Count; i++)
                {
                    if (starInfoArray[i].id == BuyItem.name)
                    {
                        haveThis = true;
                        tempItem = starInfoArray[i];
                        break;
                    }
                }

                if (!haveThis)
                {
                    return;
                }

                if (tempItem.haveTwoSex)
                {
                    TheRoleActive(false);
                    doubleRoleMan.ThisUserRole = RoleManager.sInstance.SetUserInfo(doubleRoleMan, doubleRoleMan.ThisUserRole, tempItem.ItemList);
                    doubleRoleWoman.ThisUserRole = RoleManager.sInstance.SetUserInfo(doubleRoleWoman, doubleRoleWoman.ThisUserRole, tempItem.FeMaleList);
                }
                else
                {
                    tempUserRole = RoleManager.sInstance.SetUserInfo(tempRole, tempUserRole, tempItem.ItemList);
                }
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                tempSetButton.SetMoney(tempItem.gold,tempItem.token, tempItem.gold == "0"?false:true);
                return;
            default:
                break;
        }

        // Reached by the item cases, GT_NULL and types not listed. Expressions are priced from
        // ActionAnimationConfig, and everything else from ItemConfig.SDitemDic by the tile name.
        if (currentGoods == GoodsType.GT_Expression)
        {
            IActionAnimation tempExpression = ActionAnimationConfig.GetActionAnimation(uint.Parse(BuyItem.name));
            tempSetButton.SetMoney(tempExpression.Gold.ToString(), false);
        }
        else
        {
            IItem item = ItemConfig.SDitemDic[uint.Parse(BuyItem.name)];
            tempSetButton.SetMoney(item.Gold.ToString(), false);
        }
    }

    /// <summary>
    /// 根据类型打开购买界面
    /// </summary>
    /// <param name="type">0表情，1物品，2表情包</param>
    private void ActiveRole(int type)
    {
        // Variant used by the expression handlers. The role setup is the same; then type 0
        // previews a single expression, type 1 prices an item, and type 2 previews the first
        // animation of a DicAnimationPackage entry. Unlike ActiveRole(), it never switches to the
        // paired roles.
        WindowManager.sInstance.haveInfoWindow = false;

        tempShowRole = Instantiate(RolePrefab) as GameObject;
        tempShowRole.transform.parent = ShowRoleParent;

        tempShowRole.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        tempShowRole.transform.localEulerAngles = Vector3.zero;
        tempShowRole.transform.localPosition = Vector3.zero;
        tempShowRole.gameObject.SetActive(true);

        IRole tempRole = tempShowRole.GetComponent<IRole>();

        UserRole tempUserRole = new UserRole();
        UserRole ThisUserRole = new UserRole();

        if (RoleManager.sInstance.GetRoleList().Count == 0)
        {
            tempUserRole.Id = string.Empty;
            tempUserRole.Name = string.Empty;
            tempUserRole.Sex = 1;
            tempUserRole.FaceItem = faceItemDic[10001];
            tempUserRole.HairItem = hairItemDic[11034];
            tempUserRole.EyebrowItem = eyebrowItemDic[12034];
            tempUserRole.EyeItem = eyeItemDic[13037];
            tempUserRole.NoseItem = noseItemDic[14014];
            tempUserRole.MouthItem = mouthItemDic[15015];
            tempUserRole.FeaturesItem = featuresItemDic[16006];
            tempUserRole.GlassesItem = glassesItemDic[17001];
            tempUserRole.UpperClothesItem = upperClothesItemDic[18025];
            tempUserRole.LowerClothesItem = lowerClothesItemDic[19027];
            tempUserRole.ShoesItem = shoesItemDic[20011];
            tempUserRole.SkinColorItem = skinColorItemDic[21001];
        }
        else
        {
            ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
            tempUserRole.Id = ThisUserRole.Id;
            tempUserRole.Name = ThisUserRole.Name;
            tempUserRole.Sex = ThisUserRole.Sex;
            tempUserRole.FaceItem = ThisUserRole.FaceItem;
            tempUserRole.HairItem = ThisUserRole.HairItem;
            tempUserRole.EyebrowItem = ThisUserRole.EyebrowItem;
            tempUserRole.EyeItem = ThisUserRole.EyeItem;
            tempUserRole.NoseItem = ThisUserRole.NoseItem;
            tempUserRole.MouthItem = ThisUserRole.MouthItem;
            tempUserRole.FeaturesItem = ThisUserRole.FeaturesItem;
            tempUserRole.GlassesItem = ThisUserRole.GlassesItem;
            tempUserRole.UpperClothesItem = ThisUserRole.UpperClothesItem;
            tempUserRole.LowerClothesItem = ThisUserRole.LowerClothesItem;
            tempUserRole.ShoesItem = ThisUserRole.ShoesItem;
            tempUserRole.SkinColorItem = ThisUserRole.SkinColorItem;
        }

        tempRole.ThisUserRole = tempUserRole;
        TheRoleActive(true);

        switch (type)
        {
            case 0:
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                tempPlayRole = tempRole;
                tempPlayAnimationId = tempShowExpressionDic[uint.Parse(BuyItem.name)].AnimationId;
                StartCoroutine("MyPlay");
                IActionAnimation tempExpression = ActionAnimationConfig.GetActionAnimation(uint.Parse(BuyItem.name));
                tempSetButton.SetMoney(tempExpression.Gold.ToString(), false);
                break;

            case 1:
                Debug.Log(BuyItem.name + "asdasdasdqweqweqw");
                IItem item = ItemConfig.SDitemDic[uint.Parse(BuyItem.name)];
                tempSetButton.SetMoney(item.Gold.ToString(), false);
                break;

            case 2:
                // Assigning onClick replaces any handler the overlay's SureButton had, so after a
                // package preview that button always leads to SureBuy.
                UIEventListener.Get(ShowParentObj.transform.FindChild("SureButton").gameObject).onClick = SureBuy;

                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                tempPlayRole = tempRole;
                // The preview starts with animation 0. tempPlayPackageId is set here and read by
                // MyPlayPackage and later by OnBuySuccess.
                tempPlayAnimationId = AnimationPackage.DicAnimationPackage[BuyItem.name].AnimationList[0].AnimationId;
                tempPlayPackageId = AnimationPackage.DicAnimationPackage[BuyItem.name].id;
                StartCoroutine("MyPlayPackage");
                IActionAnimation tempExpression1 = ActionAnimationConfig.GetActionAnimation(uint.Parse(BuyItem.name));
                tempSetButton.SetMoney(AnimationPackage.DicAnimationPackage[BuyItem.name].gold, false);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 切换包裹预览页
    /// </summary>
    /// <param name="page"></param>
    public void SetPackageDisplay(int page)
    {
        // Moves the open preview to another page. For the three camera-tool categories it refills
        // the small images with entries page * 9 up to the next multiple of 9. For animation
        // packages it rebuilds the preview role and plays animation number page. Example: 20
        // bubble entries and page 2 show entries 18 and 19.
        WindowManager.sInstance.haveInfoWindow = false;
        if (currentGoods == GoodsType.GT_ToolsBubble)
        {
            // The page must be at least 0 and below the package's entry count. A page inside that
            // range but past the last filled page gives an empty list, which leaves the images
            // unchanged.
            if (page < 0 || page >= CameraItems.DicBubbolPackage[BuyItem.name].list.Count)
            {
                return;
            }
            List<string> tempAtlasNameList = new List<string>();
            int ActiveCount = CameraItems.DicBubbolPackage[BuyItem.name].list.Count;
            if (ActiveCount > 9 * (page + 1))
            {
                ActiveCount = 9 * (page + 1);
            }
            for (int i = page * 9; i < ActiveCount; i++)
            {
                tempAtlasNameList.Add(CameraItems.DicBubbolPackage[BuyItem.name].list[i].imagepath);
            }
            if (tempAtlasNameList.Count > 0)
            {
                tempSetPoint.SetLittleImage(CameraItems.DicBubbolPackage[BuyItem.name].list[0].atlas, tempAtlasNameList);
            }
            return;
        }
        else if (currentGoods == GoodsType.GT_ToolsExp)
        {
            if (page < 0 || page >= CameraItems.DicDecorationPackage[BuyItem.name].list.Count)
            {
                return;
            }
            List<string> tempAtlasNameList = new List<string>();
            int ActiveCount = CameraItems.DicDecorationPackage[BuyItem.name].list.Count;
            if (ActiveCount > 9 * (page + 1))
            {
                ActiveCount = 9 * (page + 1);
            }
            for (int i = page * 9; i < ActiveCount; i++)
            {
                tempAtlasNameList.Add(CameraItems.DicDecorationPackage[BuyItem.name].list[i].imagepath);
            }
            if (tempAtlasNameList.Count > 0)
            {
                tempSetPoint.SetLittleImage(CameraItems.DicDecorationPackage[BuyItem.name].list[0].atlas, tempAtlasNameList);
            }
            return;
        }
        else if (currentGoods == GoodsType.GT_ToolsBackground)
        {
            if (page < 0 || page >= CameraItems.DicBackGroundPackage[BuyItem.name].list.Count)
            {
                return;
            }
            List<string> tempAtlasNameList = new List<string>();
            List<Color> tempColorNameList = new List<Color>();

            int ActiveCount = CameraItems.DicBackGroundPackage[BuyItem.name].list.Count;
            if (ActiveCount > 9 * (page + 1))
            {
                ActiveCount = 9 * (page + 1);
            }
            for (int i = page * 9; i < ActiveCount; i++)
            {
                if (CameraItems.DicBackGroundPackage[BuyItem.name].list[i].isColor)
                {
                    tempColorNameList.Add(CameraItems.DicBackGroundPackage[BuyItem.name].list[i].color);
                }
                else
                {
                    tempAtlasNameList.Add(CameraItems.DicBackGroundPackage[BuyItem.name].list[i].imagepath);
                }
            }
            if (tempAtlasNameList.Count > 0)
            {
                tempSetPoint.SetLittleImage(CameraItems.DicBackGroundPackage[BuyItem.name].list[0].atlas, tempAtlasNameList);
            }

            if (tempColorNameList.Count > 0)
            {
                tempSetPoint.SetLittleImage(tempColorNameList);
            }
            return;
        }
        else if (IsToken)
        {
            if (page < 0 || page >= AnimationPackage.DicTokenAnimationPackage[BuyItem.name].AnimationList.Count)
                return;
        }
        else
        {
            if (page < 0 || page >= AnimationPackage.DicAnimationPackage[BuyItem.name].AnimationList.Count)
                return;
        }

        // The old role is destroyed and a new one is dressed from scratch, so each page plays on a
        // freshly built role.
        NGUITools.DestroyImmediate(tempShowRole);

        tempShowRole = Instantiate(RolePrefab) as GameObject;
        tempShowRole.transform.parent = ShowRoleParent;

        tempShowRole.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        tempShowRole.transform.localEulerAngles = Vector3.zero;
        tempShowRole.transform.localPosition = Vector3.zero;
        tempShowRole.gameObject.SetActive(true);

        IRole tempRole = tempShowRole.GetComponent<IRole>();

        UserRole tempUserRole = new UserRole();
        UserRole ThisUserRole = new UserRole();

        if (RoleManager.sInstance.GetRoleList().Count == 0)
        {
            tempUserRole.Id = string.Empty;
            tempUserRole.Name = string.Empty;
            tempUserRole.Sex = 1;
            tempUserRole.FaceItem = faceItemDic[10001];
            tempUserRole.HairItem = hairItemDic[11034];
            tempUserRole.EyebrowItem = eyebrowItemDic[12034];
            tempUserRole.EyeItem = eyeItemDic[13037];
            tempUserRole.NoseItem = noseItemDic[14014];
            tempUserRole.MouthItem = mouthItemDic[15015];
            tempUserRole.FeaturesItem = featuresItemDic[16006];
            tempUserRole.GlassesItem = glassesItemDic[17001];
            tempUserRole.UpperClothesItem = upperClothesItemDic[18025];
            tempUserRole.LowerClothesItem = lowerClothesItemDic[19027];
            tempUserRole.ShoesItem = shoesItemDic[20011];
            tempUserRole.SkinColorItem = skinColorItemDic[21001];
        }
        else
        {
            ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
            tempUserRole.Id = ThisUserRole.Id;
            tempUserRole.Name = ThisUserRole.Name;
            tempUserRole.Sex = ThisUserRole.Sex;
            tempUserRole.FaceItem = ThisUserRole.FaceItem;
            tempUserRole.HairItem = ThisUserRole.HairItem;
            tempUserRole.EyebrowItem = ThisUserRole.EyebrowItem;
            tempUserRole.EyeItem = ThisUserRole.EyeItem;
            tempUserRole.NoseItem = ThisUserRole.NoseItem;
            tempUserRole.MouthItem = ThisUserRole.MouthItem;
            tempUserRole.FeaturesItem = ThisUserRole.FeaturesItem;
            tempUserRole.GlassesItem = ThisUserRole.GlassesItem;
            tempUserRole.UpperClothesItem = ThisUserRole.UpperClothesItem;
            tempUserRole.LowerClothesItem = ThisUserRole.LowerClothesItem;
            tempUserRole.ShoesItem = ThisUserRole.ShoesItem;
            tempUserRole.SkinColorItem = ThisUserRole.SkinColorItem;
        }

        tempRole.ThisUserRole = tempUserRole;
        tempRole.ChangeSelected();
        tempRole.Play(ActionDefault.ANIMATION_MOREN);
        tempPlayRole = tempRole;
        
        // The page number indexes the package's AnimationList directly, so page 0 is the first
        // animation.
        if (IsToken)
        {
            tempPlayAnimationId = AnimationPackage.DicTokenAnimationPackage[BuyItem.name].AnimationList[page].AnimationId;
            tempPlayPackageId = AnimationPackage.DicTokenAnimationPackage[BuyItem.name].id;
        }
        else
        {
            tempPlayAnimationId = AnimationPackage.DicAnimationPackage[BuyItem.name].AnimationList[page].AnimationId;
            tempPlayPackageId = AnimationPackage.DicAnimationPackage[BuyItem.name].id;
        }
       
        // Started by name like MyPlay; it uses the tempPlayRole, tempPlayAnimationId and
        // tempPlayPackageId just set.
        StartCoroutine("MyPlayPackage");
    }
    #endregion

    #region Play&Stop
    /// <summary>
    /// Clears tempPlayPackageId at once, before the first yield, so a later OnBuySuccess for
    /// GT_Expression takes the single-expression path. After four end-of-frame waits it plays
    /// tempPlayAnimationId on tempPlayRole. It reads those fields only when it resumes, so a
    /// preview opened within those frames changes what plays.
    /// </summary>
    private IEnumerator MyPlay()
    {
        tempPlayPackageId = string.Empty;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        tempPlayRole.Play(tempPlayAnimationId);
    }

    /// <summary>
    /// Same four-frame delay, then plays the animation within its package through PlayForPackage.
    /// It leaves tempPlayPackageId set, which is how OnBuySuccess later recognises a package
    /// purchase.
    /// </summary>
    private IEnumerator MyPlayPackage()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        tempPlayRole.PlayForPackage(tempPlayPackageId, tempPlayAnimationId);
    }
    #endregion

    /// <summary>
    /// Closes the preview the same way as CancelBuy, then starts the gold purchase. The teardown
    /// comes first, so the overlay and the role are gone before OnClickConfirmBuy shows
    /// LoadingWindow.
    /// </summary>
    public void SureBuy(GameObject obj)
    {
        ShowParentObj.gameObject.transform.FindChild("Panel/GameObject/Texture").gameObject.SetActive(false);
        tempSetPoint.OverSelf();
        NGUITools.DestroyImmediate(tempShowRole);
        ShowParentObj.SetActive(false);
        spritePanel9.SetActive(false);
        // Restores single-role mode for the next preview. tempShowRole has just been destroyed, so
        // this only hides the paired-role panel.
        TheRoleActive(true);

        WindowManager.sInstance.haveInfoWindow = true;
        OnClickConfirmBuy();
    }

    /// <summary>
    /// Same teardown as SureBuy, followed by the other-currency purchase.
    /// </summary>
    public void SureOtherMoneyBuy(GameObject obj)
    {
        ShowParentObj.gameObject.transform.FindChild("Panel/GameObject/Texture").gameObject.SetActive(false);
        tempSetPoint.OverSelf();
        NGUITools.DestroyImmediate(tempShowRole);
        ShowParentObj.SetActive(false);
        spritePanel9.SetActive(false);
        TheRoleActive(true);

        WindowManager.sInstance.haveInfoWindow = true;
        OnClickConfirmOtherMoneyBuy();
    }

    /// <summary>
    /// Closes the overlay without buying and sets haveInfoWindow back to true, as the purchase
    /// results also do.
    /// </summary>
    public void CancelBuy(GameObject obj)
    {
        ShowParentObj.gameObject.transform.FindChild("Panel/GameObject/Texture").gameObject.SetActive(false);
        tempSetPoint.OverSelf();
        NGUITools.DestroyImmediate(tempShowRole);
        ShowParentObj.SetActive(false);
        spritePanel9.SetActive(false);
        TheRoleActive(true);

        WindowManager.sInstance.haveInfoWindow = true;
    }

    #region Buy
    /// <summary>
    /// 用金币购买物品
    /// </summary>
    public void OnClickConfirmBuy()
    {
        // Picks the gold purchase request from currentGoods and isExpPackage, shows LoadingWindow
        // for each request, and passes this window's gameObject to the server controller. Nothing
        // is sent while BuyItem is null, that is, before any tile has been opened.
        Debug.Log("点了一次购买物品");
        if (BuyItem != null)
        {
            if (currentGoods == GoodsType.GT_Expression)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                if (!isExpPackage)
                {
                    GetServerDataControler.GDC.BuyItemByID(gameObject, ((int)currentGoods).ToString(), BuyItem.name);
                }
                else
                {
                    GetServerDataControler.GDC.BuyAnimationPackAgeByID(gameObject, BuyItem.name);
                }
            }
            else if (currentGoods == GoodsType.GT_EquipSuit || currentGoods == GoodsType.GT_Star && ItemPackage.DicItemPackage.ContainsKey(BuyItem.name))
            {
                // && binds tighter than ||, so every GT_EquipSuit purchase takes this branch,
                // while GT_Star takes it only when its id is an ItemPackage key. A star animation
                // package falls through to the last branch.
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyItemPackAgeByID(gameObject, BuyItem.name);
            }
            else if (currentGoods == GoodsType.GT_ToolsBubble)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                // The type strings "18", "19" and "20" equal the GoodsType values of the three
                // camera-tool categories.
                GetServerDataControler.GDC.BuyCameraToolsPackAgeByID(gameObject, "18", BuyItem.name);
            }
            else if (currentGoods == GoodsType.GT_ToolsExp)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyCameraToolsPackAgeByID(gameObject, "19", BuyItem.name);
            }
            else if (currentGoods == GoodsType.GT_ToolsBackground)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyCameraToolsPackAgeByID(gameObject, "20", BuyItem.name);
            }
            else
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyItemByID(gameObject, ((int)currentGoods).ToString(), BuyItem.name);
            }
        }
    }

    public void OnClickConfirmOtherMoneyBuy()
    {
        Debug.Log("点了一次购买物品");
        if (BuyItem != null)
        {
            // Token counterpart of OnClickConfirmBuy: every request goes through BuyItemWithToken
            // with the tile name and a type string. For GT_Star, the type comes from the first
            // dictionary found to hold the id, checked in the order shown; an id found in none of
            // them sends no request.
            if (currentGoods == GoodsType.GT_Expression)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                if (!isExpPackage)
                {
                    WindowManager.sInstance.Show("LoadingWindow");
                    WindowManager.sInstance.haveInfoWindow = false;
                    GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "14");
                }
                else
                {
                    WindowManager.sInstance.Show("LoadingWindow");
                    WindowManager.sInstance.haveInfoWindow = false;
                    GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "16");
                }
            }
            else if (currentGoods == GoodsType.GT_EquipSuit)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "15");
            }
            else if (currentGoods == GoodsType.GT_ToolsBubble)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "18");
            }
            else if (currentGoods == GoodsType.GT_ToolsExp)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "19");
            }
            else if (currentGoods == GoodsType.GT_ToolsBackground)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "20");
            }
            else if (currentGoods == GoodsType.GT_Star)
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                string tempKey = BuyItem.name;
                if (AnimationPackage.DicAnimationPackage.ContainsKey(tempKey))
                {
                    GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "16");
                }
                else if (AnimationPackage.DicTokenAnimationPackage.ContainsKey(tempKey))
                {
                    GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "16");
                }
                else if (ItemPackage.DicItemPackage.ContainsKey(tempKey))
                {
                    GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, "15");
                }
            }
            else
            {
                WindowManager.sInstance.Show("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = false;
                // The type string is (int)currentGoods; for example GT_Shoes sends "12".
                GetServerDataControler.GDC.BuyItemWithToken(gameObject, BuyItem.name, ((int)currentGoods).ToString());
            }
        }
    }

    /// <summary>
    /// Moves the purchased good into the user's collection according to currentGoods, rebuilds the
    /// listing, hides LoadingWindow, refreshes both balances and shows the prompt. Item and
    /// wallpaper categories only choose an EmItemType in the switch and share the code after it;
    /// the other categories finish inside their own case and return.
    /// </summary>
    public void OnBuySuccess()
    {
        EmItemType itemType = EmItemType.IT_EYE;
        switch (currentGoods)
        {
            case GoodsType.GT_Expression:
                // An empty tempPlayPackageId, left by MyPlay, means a single expression; a package
                // id set by a package preview moves that whole package instead.
                if (tempPlayPackageId == string.Empty)
                {
                    ActionAnimationConfig.MoveItemToUser(uint.Parse(BuyItem.name));
                }
                else
                {
                    AnimationPackage.MoveToUserDic(tempPlayPackageId);
                }
                DeleteAllGoods();

                UpdateState();
                WindowManager.sInstance.Hide("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = true;
                MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
				TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
                WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
                // The expression grid is rebuilt only while its scroll panel is active.
                if (expressionScroll.gameObject.activeSelf)
                {
                    CreateAllGoods(expressionGrid, GoodsType.GT_Expression);
                }
                return;

            case GoodsType.GT_Clothes:
                itemType = EmItemType.IT_UPPERCLOTHES;
                break;
            case GoodsType.GT_Eye:
                itemType = EmItemType.IT_EYE;
                break;
            case GoodsType.GT_Eyebrows:
                itemType = EmItemType.IT_EYEBROW;
                break;
            case GoodsType.GT_Features:
                itemType = EmItemType.IT_FEATURES;
                break;
            case GoodsType.GT_Glasses:
                itemType = EmItemType.IT_GLASSES;
                break;
            case GoodsType.GT_Hair:
                itemType = EmItemType.IT_HAIR;
                break;
            case GoodsType.GT_Mouth:
                itemType = EmItemType.IT_MOUTH;
                break;
            case GoodsType.GT_Nose:
                itemType = EmItemType.IT_NOSE;
                break;
            case GoodsType.GT_Pants:
                itemType = EmItemType.IT_LOWERCLOTHES;
                break;
            case GoodsType.GT_Shoes:
                itemType = EmItemType.IT_SHOES;
                break;
            case GoodsType.GT_Skin:
                itemType = EmItemType.IT_SKINCOLOR;
                break;
						
			case GoodsType.GT_EquipSuit:
                itemType = EmItemType.IT_EquipSuit;
                // If the suit is in MyDicItemPackage after the move, its background is added
                // locally and ChangeBackground is sent for the suit's id.
                ItemPackage.MoveToUserDic(BuyItem.name);
                if (ItemPackage.MyDicItemPackage.ContainsKey(BuyItem.name))
                {
                    ItemPackage.AddBackGround(ItemPackage.MyDicItemPackage[BuyItem.name]);
                    GetServerDataControler.GDC.ChangeBackground(BuyItem.name);
                }
                DeleteAllGoods();

                UpdateState();
                WindowManager.sInstance.Hide("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = true;
                MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
                TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
                WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
                return;
            case GoodsType.GT_WallPaper:
                itemType = EmItemType.IT_BackGroud;
                break;
            case GoodsType.GT_ToolsBubble:
                CameraItems.BubbolMoveToUserDic(BuyItem.name);
                SetToolsBubbleInfo(toolsBubbleGrid);

                WindowManager.sInstance.Hide("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = true;
                MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
                TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
                WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
                return;
            case GoodsType.GT_ToolsExp:
                CameraItems.DecorationMoveToUserDic(BuyItem.name);
                SetToolsExpInfo(toolsExpGrid);

                WindowManager.sInstance.Hide("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = true;
                MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
                TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
                WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
                return;
            case GoodsType.GT_ToolsBackground:
                CameraItems.BackgroundMoveToUserDic(BuyItem.name);
                SetToolsBackgroundInfo(toolsBackgroundGrid);

                WindowManager.sInstance.Hide("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = true;
                MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
                TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
                WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
                return;
            // The id is moved as an item package first, with the same background handling as
            // suits. The loop then moves the matching star entry by its stored type, ItemPackage
            // for suits and AnimationPackage for token animation packages, before SetStarInfo
            // rebuilds the star grid.
            case GoodsType.GT_Star:
                ItemPackage.MoveToUserDic(BuyItem.name);
                if (ItemPackage.MyDicItemPackage.ContainsKey(BuyItem.name))
                {
                    ItemPackage.AddBackGround(ItemPackage.MyDicItemPackage[BuyItem.name]);
                    GetServerDataControler.GDC.ChangeBackground(BuyItem.name);
                }

                for (int i = 0; i < starInfoArray.Count; i++)
                {
                    if (starInfoArray[i].id == BuyItem.name)
                    {
                        if (starInfoArray[i].theType == GoodsType.GT_EquipSuit)
                        {
                            ItemPackage.MoveToUserDic(BuyItem.name);
                        }
                        else if (starInfoArray[i].theType == GoodsType.GT_TokenExp)
                        {
                            AnimationPackage.MoveToUserDic(BuyItem.name);
                        }
                    }
                }
                SetStarInfo(StarGrid);

                WindowManager.sInstance.Hide("LoadingWindow");
                WindowManager.sInstance.haveInfoWindow = true;
                MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
                TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
                WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
                return;
        }

        // The shared ending needs the tile name to be a key of ItemConfig.SDitemDic, since
        // uint.Parse and the indexer both throw otherwise.
        IItem item = ItemConfig.SDitemDic[uint.Parse(BuyItem.name)];
        ItemConfig.MoveItemToUserDic(itemType, item);
        DeleteAllGoods();

        UpdateState();
        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
		TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
        WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Undoes the loading state the confirm methods set and shows the prompt with a different first
    /// text key from the success prompt. The preview was already closed before the request was
    /// sent.
    /// </summary>
    public void OnBueFail()
    {
        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0031", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Ends a store purchase started in OnClickBuyMoney: it hides BuyLoadingWindow, shows the
    /// prompt and rereads both balances from UserInfo.
    /// </summary>
    public void UpDateMoney()
    {
        WindowManager.sInstance.Hide("BuyLoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
        MoneyLab.text = UserInfo.GetUserInfo.Gold.ToString();
        TokenLab.text = UserInfo.GetUserInfo.Gold_token.ToString();
        Debug.Log(UserInfo.GetUserInfo.Gold.ToString());
    }
    #endregion
    #endregion
    /// <summary>
    /// Flips the sex filter between 0 and 1, swaps the toggle's sprite to match, and rebuilds
    /// through UpdateState. The tiles are removed first because in the details state UpdateState
    /// adds new tiles without clearing the old ones.
    /// </summary>
    public void SetSexChoose()
    {
        DeleteAllGoods();

        if (NotNeedSex == 0)
        {
            ChangeSexButtonImage.spriteName = "sc_zb_boy";
            NotNeedSex = 1;
        }
        else
        {
            ChangeSexButtonImage.spriteName = "sc_zb_girl";
            NotNeedSex = 0;
        }
        UpdateState();
    }

    /// <summary>
    /// Sets the filter from the selected role. With no role, or a role with Sex 1, NotNeedSex
    /// becomes 0, so items with Sex 0 are hidden; any other Sex gives 1. haveButton decides whether
    /// the toggle is visible.
    /// </summary>
    private void ResetNeedSex(bool haveButton)
    {
        if (RoleManager.sInstance.GetRoleList().Count == 0)
        {
            ChangeSexButtonImage.spriteName = "sc_zb_girl";
            NotNeedSex = 0;
        }
        else if (RoleManager.sInstance.CurrentSelectRole.Sex == 1)
        {
            ChangeSexButtonImage.spriteName = "sc_zb_girl";
            NotNeedSex = 0;
        }
        else
        {
            ChangeSexButtonImage.spriteName = "sc_zb_boy";
            NotNeedSex = 1;
        }

        if (haveButton)
        {
            ShowImage(ChangeSexButtonImage.gameObject);
        }
        else
        {
            HideImage(ChangeSexButtonImage.gameObject);
        }
    }

    /// <summary>
    /// Calls SetActive only when the state would actually change; ShowImage below is the mirror
    /// case.
    /// </summary>
    private void HideImage(GameObject image)
    {
        if (image.activeSelf)
        {
            image.SetActive(false);
        }
    }

    private void ShowImage(GameObject image)
    {
        if (!image.activeSelf)
        {
            image.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the twelve static default-item dictionaries through ItemConfig.SetAllRandomDic, with 1
    /// as the first argument. The preview builders later index them with fixed ids.
    /// </summary>
    public void UpdateAlreadyHaveList()
    {
        ItemConfig.SetAllRandomDic(1,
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
            skinColorItemDic);

    }

    /// <summary>
    /// Opens a second-level category from a button named by its number: 0 gold, 1 clothes, 2
    /// expressions, 3 bubble tools, 4 decoration tools, 5 background tools, 6 star hall. It hides
    /// every panel, resets to the main layout, installs the second-level back handlers, then builds
    /// the chosen grid and shows its panel. A non-numeric name makes int.Parse throw.
    /// </summary>
    public void ChangeGoodsType(GameObject obj)
    {
        int type = int.Parse(obj.name);

        SetTheScrollUnDisplay();

        currentSWState = ShopWindowState.SWS_MAIN;
        UpdateState();

        WindowManager.sInstance.tempButtonOnClickFunction = OnClickBackFromSecond;
        UIEventListener.Get(backButton).onClick = OnClickBackFromSecond1;

        switch (type)
        {
            case 0:
                if (!moneyScroll.activeSelf)
                {
                    currentGoods = GoodsType.GT_Money;
                    moneyScroll.SetActive(true);
                }
                break;

            case 1:
                // currentGoods is left unchanged here; the item category handlers set it.
                if (!clothScroll.activeSelf)
                {
                    clothScroll.SetActive(true);
                }
                break;

            case 2:
                if (!expressionScroll.activeSelf)
                {
                    currentGoods = GoodsType.GT_Expression;
                    CreateAllGoods(expressionGrid, GoodsType.GT_Expression);
                    expressionScroll.SetActive(true);
                }
                break;

            case 3:
                if (!CameraBubbleScroll.activeSelf)
                {
                    currentGoods = GoodsType.GT_ToolsBubble;
                    CreateAllGoods(toolsBubbleGrid, GoodsType.GT_ToolsBubble);
                    CameraBubbleScroll.SetActive(true);
                }
                break;

            case 4:
                if (!CameraExpScroll.activeSelf)
                {
                    currentGoods = GoodsType.GT_ToolsExp;
                    CreateAllGoods(toolsExpGrid, GoodsType.GT_ToolsExp);
                    CameraExpScroll.SetActive(true);
                }
                break;

            case 5:
                if (!CameraBackgroundScroll.activeSelf)
                {
                    currentGoods = GoodsType.GT_ToolsBackground;
                    CreateAllGoods(toolsBackgroundGrid, GoodsType.GT_ToolsBackground);
                    CameraBackgroundScroll.SetActive(true);
                }
                break;

            case 6:
                if (!StarScroll.activeSelf)
                {
                    currentGoods = GoodsType.GT_Star;
                    CreateAllGoods(StarGrid, GoodsType.GT_Star);
                    StarScroll.SetActive(true);
                }
                break;

            default:
                break;
        }

    }

    /// <summary>
    /// Hides the main menu and all seven category panels. Callers that go back to the menu
    /// reactivate mainMenuPanel afterwards.
    /// </summary>
    private void SetTheScrollUnDisplay()
    {
        if (mainMenuPanel.activeSelf)
        {
            mainMenuPanel.SetActive(false);
        }
        if (moneyScroll.activeSelf)
        {
            moneyScroll.SetActive(false);
        }
        if (clothScroll.activeSelf)
        {
            clothScroll.SetActive(false);
        }
        if (expressionScroll.activeSelf)
        {
            expressionScroll.SetActive(false);
        }
        if (CameraBubbleScroll.activeSelf)
        {
            CameraBubbleScroll.SetActive(false);
        }
        if (CameraExpScroll.activeSelf)
        {
            CameraExpScroll.SetActive(false);
        }

        if (CameraBackgroundScroll.activeSelf)
        {
            CameraBackgroundScroll.SetActive(false);
        }

        if (StarScroll.activeSelf)
        {
            StarScroll.SetActive(false);
        }
    }

    /// <summary>
    /// Grid counterpart of the parameterless CreateAllGoods, dispatching to the grid builders. Only
    /// the expression case uses parentGrid; the tool and star cases use their own grid fields.
    /// </summary>
    private void CreateAllGoods(UIGrid parentGrid, GoodsType shopType)
    {
        switch (shopType)
        {

            case GoodsType.GT_Expression:
                SetExpriessionInfo(parentGrid);
                break;
            case GoodsType.GT_Money:
                moneyScrollView.gameObject.SetActive(true);
                break;
            case GoodsType.GT_ToolsBubble:
                SetToolsBubbleInfo(toolsBubbleGrid);
                break;
            case GoodsType.GT_ToolsExp:
                SetToolsExpInfo(toolsExpGrid);
                break;
            case GoodsType.GT_ToolsBackground:
                SetToolsBackgroundInfo(toolsBackgroundGrid);
                break;
            case GoodsType.GT_Star:
                currentGoods = GoodsType.GT_Star;
                SetStarInfo(StarGrid);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Searches the filtered, sorted list for theKey. If found, it places one tile at slot count
    /// with the sale child shown and the icon moved to (30, -30), and returns true so the caller
    /// advances count. Unlike the main loop, it does not resize the icon to 180 by 180.
    /// </summary>
    private bool AddSaleObj(uint theKey, List<KeyValuePair<uint, IItem>> itemDic, Transform tempView, int count)
    {
        KeyValuePair<uint, IItem> theItem;
        foreach (var item in itemDic)
        {
            if (item.Key == theKey)
            {
                theItem = item;
                GameObject tempObject = Instantiate(tempShopItem) as GameObject;
                tempObject.transform.parent = tempView;
                tempObject.name = theKey.ToString();
                tempObject.transform.localScale = Vector3.one;
                tempObject.transform.localEulerAngles = Vector3.zero;
                tempObject.transform.localPosition = GetExpItem(count);

                tempObject.SetActive(true);
                tempObject.transform.FindChild("sale").gameObject.SetActive(true);

                if ((count - 1) % 3 == 0)
                {
                    tempObject.transform.FindChild("Sprite").gameObject.SetActive(true);
                }

                GoodsItem tempitem = new GoodsItem();

                tempitem.root = tempObject;
                tempitem.bgSprite = tempObject.transform.FindChild("BGSprite").GetComponent<UISprite>();
                tempitem.fgSprite = tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>();
                tempitem.fgSprite.gameObject.transform.localPosition = new Vector3(30, -30, 0);
                tempitem.moneyLabel = tempObject.transform.FindChild("MoneyObject/MoneyLabel").GetComponent<UILabel>();

                LoadSprite(tempitem.fgSprite, theItem.Value.ItemIconAtlas, theItem.Value.ItemIcon);
                tempitem.moneyLabel.text = theItem.Value.Gold.ToString();
                goodsItemList.Add(tempitem);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Suit version of AddSaleObj. It sizes the icon like the main suit loop and leaves the sale
    /// child as the template has it.
    /// </summary>
    private bool AddSaleObj(string theKey, List<KeyValuePair<string, ItemPackage>> itemDic, Transform tempView, int count)
    {
        KeyValuePair<string, ItemPackage> theItem;
        foreach (var item in itemDic)
        {
            if (item.Key == theKey)
            {
                theItem = item;
                GameObject tempObject = Instantiate(tempShopItem) as GameObject;
                tempObject.transform.parent = tempView;
                tempObject.name = theItem.Key.ToString();
                tempObject.transform.localScale = Vector3.one;
                tempObject.transform.localEulerAngles = Vector3.zero;
                tempObject.transform.localPosition = GetExpItem(count);

                if ((count - 1) % 3 == 0)
                {
                    tempObject.transform.FindChild("Sprite").gameObject.SetActive(true);
                }
                tempObject.SetActive(true);
                GoodsItem tempitem = new GoodsItem();

                tempitem.root = tempObject;
                tempitem.bgSprite = tempObject.transform.FindChild("BGSprite").GetComponent<UISprite>();
                tempitem.fgSprite = tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>();
                tempitem.moneyLabel = tempObject.transform.FindChild("MoneyObject/MoneyLabel").GetComponent<UILabel>();

                //将IICon显示在界面中
                LoadSprite(tempitem.fgSprite, theItem.Value.PackAgeIconAtlas, theItem.Value.PackAgeIcon);
                tempitem.fgSprite.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                tempObject.transform.localScale = Vector3.one;
                tempitem.fgSprite.SetDimensions(180, 180);
                tempitem.moneyLabel.text = theItem.Value.gold;

                goodsItemList.Add(tempitem);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置表情信息
    /// </summary>
    /// <param name="parentGrid"></param>
    private void SetExpriessionInfo(UIGrid parentGrid)
    {
        // Rebuilds the expression grid. It destroys the previous rows, then gathers entries into
        // rows of three in four passes: favored packages, favored single expressions, other
        // packages, other single expressions. It then instantiates one linePrefab per row. The
        // favored passes mark their slots as on sale.
        for (int i = 0; i < expressionLineObjArray.Count; i++)
        {
            NGUITools.DestroyImmediate(expressionLineObjArray[i]);
        }
        expressionLineObjArray.Clear();

        Dictionary<uint, IActionAnimation> tempDic = ActionAnimationConfig.GetShopAnimationDic();
        tempShowExpressionDic = tempDic;

        List<LineItem> myLineItemArray = new List<LineItem>();

        // theLineItemCount starts at -1, and a new row is added whenever itemIndex % 3 is 0, so
        // the first entry opens row 0. itemIndex carries on across all four passes, so a row can
        // mix packages and single expressions. Example: 7 entries make rows 0, 1 and 2, with only
        // item1 of row 2 filled.
        int theLineItemCount = -1;
        int itemIndex = 0;
        foreach (KeyValuePair<string, AnimationPackage> pair in AnimationPackage.DicAnimationPackage)
        {

            // Package keys are parsed with uint.Parse to compare against favoredList, so a
            // non-numeric key throws FormatException.
            if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Key)))
            {
                continue;
            }
            switch (itemIndex % 3)
            {
                case 0:
                    LineItem newLine = new LineItem();
                    newLine.Init();
                    myLineItemArray.Add(newLine);
                    theLineItemCount++;
                    myLineItemArray[theLineItemCount].item1 = SetGoodsInfo(myLineItemArray[theLineItemCount].item1, pair.Value, true, true, true);
                    break;
                case 1:
                    myLineItemArray[theLineItemCount].item2 = SetGoodsInfo(myLineItemArray[theLineItemCount].item2, pair.Value, true, true, true);
                    break;
                case 2:
                    myLineItemArray[theLineItemCount].item3 = SetGoodsInfo(myLineItemArray[theLineItemCount].item3, pair.Value, true, true, true);
                    break;
                default:
                    break;
            }
            itemIndex++;
        }

        foreach (KeyValuePair<uint, IActionAnimation> pair in tempDic)
        {
            // Entries whose ExpressionId is 11111 are left out by both single-expression passes.
            if (!UserInfo.GetUserInfo.favoredList.Contains(pair.Key) || pair.Value.ExpressionId == 11111)
            {
                continue;
            }
            switch (itemIndex % 3)
            {
                case 0:
                    LineItem newLine = new LineItem();
                    newLine.Init();
                    myLineItemArray.Add(newLine);
                    theLineItemCount++;
                    myLineItemArray[theLineItemCount].item1 = SetGoodsInfo(myLineItemArray[theLineItemCount].item1, pair, true, false, true);
                    break;
                case 1:
                    myLineItemArray[theLineItemCount].item2 = SetGoodsInfo(myLineItemArray[theLineItemCount].item2, pair, true, false, true);
                    break;
                case 2:
                    myLineItemArray[theLineItemCount].item3 = SetGoodsInfo(myLineItemArray[theLineItemCount].item3, pair, true, false, true);
                    break;
                default:
                    break;
            }
            itemIndex++;
        }

        foreach (KeyValuePair<string, AnimationPackage> pair in AnimationPackage.DicAnimationPackage)
        {

            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Key)))
            {
                continue;
            }
            switch (itemIndex % 3)
            {
                case 0:
                    LineItem newLine = new LineItem();
                    newLine.Init();
                    myLineItemArray.Add(newLine);
                    theLineItemCount++;
                    myLineItemArray[theLineItemCount].item1 = SetGoodsInfo(myLineItemArray[theLineItemCount].item1, pair.Value, true, true, false);
                    break;
                case 1:
                    myLineItemArray[theLineItemCount].item2 = SetGoodsInfo(myLineItemArray[theLineItemCount].item2, pair.Value, true, true, false);
                    break;
                case 2:
                    myLineItemArray[theLineItemCount].item3 = SetGoodsInfo(myLineItemArray[theLineItemCount].item3, pair.Value, true, true, false);
                    break;
                default:
                    break;
            }
            itemIndex++;
        }

        foreach (KeyValuePair<uint, IActionAnimation> pair in tempDic)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(pair.Key) || pair.Value.ExpressionId == 11111)
            {
                continue;
            }
            switch (itemIndex % 3)
            {
                case 0:
                    LineItem newLine = new LineItem();
                    newLine.Init();
                    myLineItemArray.Add(newLine);
                    theLineItemCount++;
                    myLineItemArray[theLineItemCount].item1 = SetGoodsInfo(myLineItemArray[theLineItemCount].item1, pair, true, false, false);
                    break;
                case 1:
                    myLineItemArray[theLineItemCount].item2 = SetGoodsInfo(myLineItemArray[theLineItemCount].item2, pair, true, false, false);
                    break;
                case 2:
                    myLineItemArray[theLineItemCount].item3 = SetGoodsInfo(myLineItemArray[theLineItemCount].item3, pair, true, false, false);
                    break;
                default:
                    break;
            }
            itemIndex++;
        }

        for (int i = 0; i < myLineItemArray.Count; i++)
        {
            GameObject tempLineGameObject = Instantiate(linePrefab) as GameObject;
            tempLineGameObject.transform.parent = parentGrid.gameObject.transform;
            tempLineGameObject.name = i.ToString();
            tempLineGameObject.transform.localScale = Vector3.one;
            tempLineGameObject.transform.localEulerAngles = Vector3.zero;
            tempLineGameObject.transform.localPosition = Vector3.zero;
            tempLineGameObject.SetActive(true);
            expressionLineObjArray.Add(tempLineGameObject);

            // SetExpressionInfo renames each slot child to the good's id before using that id as a
            // lookup path, so the lookups find it under its new name. An unfilled slot keeps its
            // numeric name and is hidden.
            SetExpressionInfo(tempLineGameObject, tempLineGameObject.transform.FindChild("0").gameObject, myLineItemArray[i].item1);
            SetExpressionInfo(tempLineGameObject, tempLineGameObject.transform.FindChild("1").gameObject, myLineItemArray[i].item2);
            SetExpressionInfo(tempLineGameObject, tempLineGameObject.transform.FindChild("2").gameObject, myLineItemArray[i].item3);
            // Asks the UIGrid to lay out the rows again on its next update; each row was placed at
            // the origin.
            parentGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// 根据原始物品将显示物品类转换为本视图的中介类
    /// </summary>
    /// <param name="item"></param>
    /// <param name="pair"></param>
    /// <param name="isHave"></param>
    /// <returns></returns>
	private LineItem.goodsInfo SetGoodsInfo(LineItem.goodsInfo item, KeyValuePair<uint, IActionAnimation> pair, bool isHave, bool isPackage, bool isSale)
    {
        // Fills a slot for a single expression. The icon comes from the IExpressionAnimation found
        // by ExpressionId, and the id and price come from the pair. displayIsActive stays as Init
        // left it, so single expressions never show the isActive indicator.
        IExpressionAnimation tempExp = ExpressionAnimationConfig.GetExpressionAnimation(pair.Value.ExpressionId);
        item.isHave = isHave;
        item.isPackage = isPackage;
        item.isSale = isSale;
        item.goodsId = pair.Key.ToString();
        item.atlasName = tempExp.IconAtlas;
        item.goodsName = tempExp.IconSpriteName;
        item.goodsMoney = pair.Value.Gold.ToString();
        return item;
    }

    /// <summary>
    /// 根据原始物品将显示物品类转换为本视图的中介类
    /// </summary>
    /// <param name="item"></param>
    /// <param name="package"></param>
    /// <param name="isHave"></param>
    /// <returns></returns>
	private LineItem.goodsInfo SetGoodsInfo(LineItem.goodsInfo item, AnimationPackage package, bool isHave, bool isPackage, bool isSale)
    {
        // Package slots take their icon, id and price from the package itself and always show the
        // isActive indicator according to package.isActive.
        item.isHave = isHave;
        item.isPackage = isPackage;
        item.isSale = isSale;
        item.goodsId = package.id;
        item.atlasName = package.PackAgeIconAtlas;
        item.goodsName = package.PackAgeIcon;
        item.goodsMoney = package.gold;
        item.displayIsActive = true;
        item.isActive = package.isActive;
        return item;
    }
    
    /// <summary>
    /// 设置单个表情格子
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="childObj"></param>
    /// <param name="item"></param>
    private void SetExpressionInfo(GameObject obj, GameObject childObj, LineItem.goodsInfo item)
    {
        // Renames the slot to the good's id, then finds it by that name under the row to bind the
        // click handler, icon, price and badges. Package slots open OnClickBuyExpressionPackage
        // and single ones OnClickBuyExpriession; both later read the id back from the clicked
        // object's name. The icon is forced to iconSize, 120, after LoadSprite.
        int iconSize = 120;
        if (item.isHave)
        {
            childObj.gameObject.name = item.goodsId;
            if (item.isPackage)
            {
                UIEventListener.Get(obj.transform.FindChild(item.goodsId).gameObject).onClick = OnClickBuyExpressionPackage;
            }
            else
            {
                UIEventListener.Get(obj.transform.FindChild(item.goodsId).gameObject).onClick = OnClickBuyExpriession;
            }

            LoadSprite(obj.transform.FindChild(item.goodsId + "/FGSprite").gameObject.GetComponent<UISprite>(), item.atlasName, item.goodsName);
            obj.transform.FindChild(item.goodsId + "/BuyMoneyObject/MoneyLabel").gameObject.GetComponent<UILabel>().text = item.goodsMoney;
            obj.transform.FindChild(item.goodsId + "/FGSprite").gameObject.GetComponent<UISprite>().SetDimensions(iconSize, iconSize);
            obj.transform.FindChild(item.goodsId + "/FGSprite").localPosition = Vector3.zero;
            obj.transform.FindChild(item.goodsId + "/GoodsInfo").gameObject.SetActive(false);
            obj.transform.FindChild(item.goodsId + "/sale").gameObject.SetActive(item.isSale);

            // For an active package the indicator is hidden, and for an inactive one it is shown;
            // each branch also sets its own sprite name.
            if (item.displayIsActive)
            {
                if (item.isActive)
                {
                    obj.transform.FindChild(item.goodsId + "/isActive").GetComponent<UISprite>().spriteName = "bq_icon_gif";
                    obj.transform.FindChild(item.goodsId + "/isActive").gameObject.SetActive(false);
                }
                else
                {
                    obj.transform.FindChild(item.goodsId + "/isActive").GetComponent<UISprite>().spriteName = "bq_icon_png";
                    obj.transform.FindChild(item.goodsId + "/isActive").gameObject.SetActive(true);
                }
            }
        }
        else
        {
            childObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置泡泡包裹信息
    /// </summary>
    /// <param name="parentGrid"></param>
    private void SetToolsBubbleInfo(UIGrid parentGrid)
    {
        // Destroys the previous bubble tiles, then creates one tile per package in the order
        // MyGoodsDicSort gives, favored first.
        for (int i = 0; i < toolsBubbleObjArray.Count; i++)
        {
            NGUITools.DestroyImmediate(toolsBubbleObjArray[i]);
        }
        toolsBubbleObjArray.Clear();

        List<KeyValuePair<string, NewGoodsItem>> sorted = MyGoodsDicSort(CameraItems.DicBubbolPackage);
        foreach(var item in sorted)
        {
            CameraItems.BubblePackage package = item.Value.tempBubblePackage;
            toolsBubbleObjArray.Add(CreateToolsItem(parentGrid, package.id, package.atlas, package.icon, package.gold, GoodsType.GT_ToolsBubble));
        }
    }

    /// <summary>
    /// 设置情境工具包裹信息
    /// </summary>
    /// <param name="parentGrid"></param>
    private void SetToolsExpInfo(UIGrid parentGrid)
    {
        // Same rebuild as the bubble grid, over the decoration packages.
        for (int i = 0; i < toolsExpObjArray.Count; i++)
        {
            NGUITools.DestroyImmediate(toolsExpObjArray[i]);
        }
        toolsExpObjArray.Clear();

        List<KeyValuePair<string, NewGoodsItem>> sorted = MyGoodsDicSort(CameraItems.DicDecorationPackage);
        foreach (var item in sorted)
        {
            CameraItems.DecorationPackage package = item.Value.tempExpPackage;
            toolsExpObjArray.Add(CreateToolsItem(parentGrid, package.id, package.atlas, package.icon, package.gold, GoodsType.GT_ToolsExp));
        }
    }

    /// <summary>
    /// 设置背景package信息
    /// </summary>
    /// <param name="parentGrid"></param>
    private void SetToolsBackgroundInfo(UIGrid parentGrid)
    {
        // Same rebuild as the bubble grid, over the background packages.
        for (int i = 0; i < toolsBackgroundObjArray.Count; i++)
        {
            NGUITools.DestroyImmediate(toolsBackgroundObjArray[i]);
        }
        toolsBackgroundObjArray.Clear();

        List<KeyValuePair<string, NewGoodsItem>> sorted = MyGoodsDicSort(CameraItems.DicBackGroundPackage);
        foreach (var item in sorted)
        {
            CameraItems.BackGroundPackage package = item.Value.tempBackgroundPackage;

            toolsBackgroundObjArray.Add(CreateToolsItem(parentGrid, package.id, package.atlas, package.icon, package.gold, GoodsType.GT_ToolsBackground));
        }
    }

    /// <summary>
    /// 设置星厅信息
    /// </summary>
    /// <param name="parentGrid"></param>
    private void SetStarInfo(UIGrid parentGrid)
    {
        // Rebuilds the star grid from two sources in four passes: favored item packages, favored
        // token animation packages, then the other item packages and the other token packages.
        // Each entry becomes a starPrefab tile named by its id, wired to the suit or
        // animation-package preview by theType, and showing both prices.
        for (int i = 0; i < starInfoArray.Count; i++)
        {
            NGUITools.DestroyImmediate(starInfoArray[i].root);
        }
        starInfoArray.Clear();

        foreach (var item in ItemPackage.DicItemPackage)
        {
            if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                continue;
            }
            starInfoArray.Add(SetStarSuitEquipInfo(item.Value));
        }

        foreach (KeyValuePair<string, AnimationPackage> item in AnimationPackage.DicTokenAnimationPackage)
        {
            if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                continue;
            }
            starInfoArray.Add(SetStarSuitEquipInfo(item.Value));
        }

        foreach (var item in ItemPackage.DicItemPackage)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                continue;
            }
            starInfoArray.Add(SetStarSuitEquipInfo(item.Value));
        }

        foreach (KeyValuePair<string, AnimationPackage> item in AnimationPackage.DicTokenAnimationPackage)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                continue;
            }
            starInfoArray.Add(SetStarSuitEquipInfo(item.Value));
        }

        for (int i = 0; i < starInfoArray.Count; i++)
        {
            GameObject tempObject = Instantiate(starPrefab) as GameObject;
            tempObject.transform.parent = parentGrid.transform;
            tempObject.name = starInfoArray[i].id;
            tempObject.transform.localScale = Vector3.one;
            tempObject.transform.localEulerAngles = Vector3.zero;
            tempObject.transform.localPosition = Vector3.zero;
            tempObject.SetActive(true);

            switch (starInfoArray[i].theType)
            {
                case GoodsType.GT_TokenExp:
                    UIEventListener.Get(tempObject).onClick = OnClickBuyStarExpPackage;
                    break;
                case GoodsType.GT_EquipSuit:
                    UIEventListener.Get(tempObject).onClick = OnClickBuyStarSuitEpuip;
                    break;
                default:
                    break;
            }

            // root is stored back into the entry so the next SetStarInfo call can destroy this
            // tile.
            starInfoArray[i].root = tempObject;
            LoadSprite(tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>(), starInfoArray[i].atlas, starInfoArray[i].spriteName);

            if (starInfoArray[i].displayIsActive)
            {
                if (starInfoArray[i].isActive)
                {
                    tempObject.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_gif";
                    tempObject.transform.FindChild("isActive").gameObject.SetActive(false);
                }
                else
                {
                    tempObject.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_png";
                    tempObject.transform.FindChild("isActive").gameObject.SetActive(true);
                }
            }
            // Star icons are offset by (10, -10) and sized 250 by 250, larger than the 180 used
            // for the other tiles.
            tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>().gameObject.transform.localPosition = new Vector3(10, -10, 0);
            tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>().SetDimensions(250, 250);
            tempObject.transform.FindChild("MoneyObject/MoneyLabel").GetComponent<UILabel>().text = starInfoArray[i].gold;
            tempObject.transform.FindChild("MoneyObject/OtherMoneyLabel").GetComponent<UILabel>().text = starInfoArray[i].token;
            parentGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Copies the fields that the star grid and ActiveRole need. The item lists are shared with the
    /// package, not duplicated.
    /// </summary>
    public StarGoodsItem SetStarSuitEquipInfo(ItemPackage tempItemPackage)
    {
        return new StarGoodsItem() 
        { 
            spriteName = tempItemPackage.PackAgeIcon, 
            id = tempItemPackage.id, 
            gold = tempItemPackage.gold, 
            token = tempItemPackage.token,
            atlas = tempItemPackage.PackAgeIconAtlas, 
            theType = GoodsType.GT_EquipSuit, 
            ItemList = tempItemPackage.ItemList, 
            FeMaleList = tempItemPackage.FeMaleList, 
            Background = tempItemPackage.Background,
            haveTwoSex = tempItemPackage.haveTwoSex
        };
    }

    /// <summary>
    /// Token animation package entry: it keeps the animation list and always shows the isActive
    /// indicator.
    /// </summary>
    public StarGoodsItem SetStarSuitEquipInfo(AnimationPackage tempItemPackage)
    {
        return new StarGoodsItem() 
        { 
            spriteName = tempItemPackage.PackAgeIcon, 
            id = tempItemPackage.id,
            gold = tempItemPackage.gold,
            token = tempItemPackage.token,
            atlas = tempItemPackage.PackAgeIconAtlas, 
            theType = GoodsType.GT_TokenExp, 
            AnimationList = tempItemPackage.AnimationList,
            displayIsActive = true,
            isActive = tempItemPackage.isActive
        };
    }

    /// <summary>
    /// Creates one camera-tool tile named by the package id; the tool preview handlers use that
    /// name as their dictionary key. It binds the handler for goodsType and loads the icon from the
    /// tools atlas path. GT_Star and other types get no handler.
    /// </summary>
    private GameObject CreateToolsItem(UIGrid parentGrid, string name, string atlas, string icon, string gold, GoodsType goodsType)
    {
        GameObject tempObject = Instantiate(toolsPrefab) as GameObject;
        tempObject.transform.parent = parentGrid.transform;
        tempObject.name = name;
        tempObject.transform.localScale = Vector3.one;
        tempObject.transform.localEulerAngles = Vector3.zero;
        tempObject.transform.localPosition = Vector3.zero;
        tempObject.SetActive(true);

        switch (goodsType)
        {
            case GoodsType.GT_ToolsBubble:
                UIEventListener.Get(tempObject).onClick = OnClickBuyToolsBubble;
                break;
            case GoodsType.GT_ToolsExp:
                UIEventListener.Get(tempObject).onClick = OnClickBuyToolsExp;
                break;
            case GoodsType.GT_ToolsBackground:
                UIEventListener.Get(tempObject).onClick = OnClickBuyToolsBackground;
                break;
            case GoodsType.GT_Star:
                break;
            default:
                break;
        }

        GoodsItem tempitem = new GoodsItem();

        tempitem.root = tempObject;
        tempitem.bgSprite = tempObject.transform.FindChild("BGSprite").GetComponent<UISprite>();
        tempitem.fgSprite = tempObject.transform.FindChild("FGSprite").GetComponent<UISprite>();

        LoadToolsSprite(tempitem.fgSprite, atlas, icon);
        tempitem.fgSprite.gameObject.transform.localPosition = Vector3.zero;
        tempitem.fgSprite.SetDimensions(180, 180);
        tempObject.transform.FindChild("MoneyObject/MoneyLabel").GetComponent<UILabel>().text = gold;

        parentGrid.repositionNow = true;
        return tempObject;
    }

    /// <summary>
    /// Orders without comparing prices. It makes two passes over the dictionary, favored ids first
    /// and then the rest, each in the dictionary's enumeration order. Every wrapper is marked as
    /// package and on sale, and every key must parse as uint.
    /// </summary>
    private List<KeyValuePair<string, NewGoodsItem>> MyGoodsDicSort(Dictionary<string, CameraItems.BubblePackage> Dic)
    {
        List<KeyValuePair<string, NewGoodsItem>> sorted = new List<KeyValuePair<string, NewGoodsItem>>();
        foreach(var item in Dic)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempBubblePackage = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        foreach (var item in Dic)
        {
            if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempBubblePackage = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        return sorted;
    }

    /// <summary>
    /// Same two-pass order for decoration packages, filling tempExpPackage.
    /// </summary>
    private List<KeyValuePair<string, NewGoodsItem>> MyGoodsDicSort(Dictionary<string, CameraItems.DecorationPackage> Dic)
    {
        List<KeyValuePair<string, NewGoodsItem>> sorted = new List<KeyValuePair<string, NewGoodsItem>>();
        foreach (var item in Dic)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempExpPackage = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        foreach (var item in Dic)
        {
            if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempExpPackage = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        return sorted;
    }

    /// <summary>
    /// Same two-pass order for background packages, filling tempBackgroundPackage.
    /// </summary>
    private List<KeyValuePair<string, NewGoodsItem>> MyGoodsDicSort(Dictionary<string, CameraItems.BackGroundPackage> Dic)
    {
        List<KeyValuePair<string, NewGoodsItem>> sorted = new List<KeyValuePair<string, NewGoodsItem>>();
        foreach (var item in Dic)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempBackgroundPackage = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        foreach (var item in Dic)
        {
            if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempBackgroundPackage = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        return sorted;
    }

    /// <summary>
    /// Same two-pass order for animation packages, filling tempstarExp.
    /// </summary>
    private List<KeyValuePair<string, NewGoodsItem>> MyGoodsDicSort(Dictionary<string, AnimationPackage> Dic)
    {
        List<KeyValuePair<string, NewGoodsItem>> sorted = new List<KeyValuePair<string, NewGoodsItem>>();
        foreach (var item in Dic)
        {
            if (UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempstarExp = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        foreach (var item in Dic)
        {
            if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(item.Key)))
            {
                NewGoodsItem goods = new NewGoodsItem();
                goods.isPackage = true;
                goods.isSale = true;
                goods.isNew = false;
                goods.tempstarExp = item.Value;
                sorted.Add(new KeyValuePair<string, NewGoodsItem>(item.Key, goods));
            }
        }
        return sorted;
    }

    /// <summary>
    /// 替换Sprite图片
    /// </summary>
    /// <param name="changeObject"></param>
    /// <param name="atlasName"></param>
    /// <param name="spriteName"></param>
    public void LoadSprite(UISprite changeObject, string atlasName, string spriteName)
    {
        // If the sprite already uses an atlas with this name, only the sprite name changes, and an
        // empty sprite name is logged instead. Otherwise the atlas prefab is loaded from
        // GlobalSetting.IconAtlasResources + atlasName + "/" + atlasName, so atlas A is expected
        // at A/A under that folder. If the load or the UIAtlas lookup fails, the sprite is left as
        // it was.
        if (changeObject != null)
        {
            if (changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName))
            {
                if (string.IsNullOrEmpty(spriteName))
                {
                    Debug.LogError("Change spriteName is null !" + changeObject.name);
                }
                else
                {
                    changeObject.spriteName = spriteName;
                    changeObject.MakePixelPerfect();
                }
            }
            else if (atlasName != string.Empty)
            {
                if (changeObject.atlas == null || !changeObject.atlas.name.Equals(atlasName))
                {
                    GameObject go = null;
                    go = Resources.Load(GlobalSetting.IconAtlasResources + atlasName + "/" + atlasName, typeof(GameObject)) as GameObject;
                    if (go != null)
                    {
                        UIAtlas tempAtlas = go.GetComponent<UIAtlas>();
                        if (tempAtlas != null)
                        {
                            changeObject.atlas = tempAtlas;
                            changeObject.spriteName = spriteName;
                            changeObject.MakePixelPerfect();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as LoadSprite, except that the atlas prefab sits directly under
    /// GlobalSetting.ToolsAtlasResources, without a subfolder of the same name.
    /// </summary>
    private void LoadToolsSprite(UISprite changeObject, string atlasName, string spriteName)
    {
        if (changeObject != null)
        {
            if (changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName))
            {
                if (string.IsNullOrEmpty(spriteName))
                {
                    Debug.LogError("Change spriteName is null !" + changeObject.name);
                }
                else
                {
                    changeObject.spriteName = spriteName;
                    changeObject.MakePixelPerfect();
                }
            }
            else if (atlasName != string.Empty)
            {
                if (changeObject.atlas == null || !changeObject.atlas.name.Equals(atlasName))
                {
                    GameObject go = null;
                    go = Resources.Load(GlobalSetting.ToolsAtlasResources + atlasName, typeof(GameObject)) as GameObject;
                    if (go != null)
                    {
                        UIAtlas tempAtlas = go.GetComponent<UIAtlas>();
                        if (tempAtlas != null)
                        {
                            changeObject.atlas = tempAtlas;
                            changeObject.spriteName = spriteName;
                            changeObject.MakePixelPerfect();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 打开代币表情包预览界面
    /// </summary>
    private void ActiveRoleOther(int type)
    {
        // Token counterpart of ActiveRole(int). Type 2 reads DicTokenAnimationPackage and passes
        // gold, token and a flag that is false when gold is "0" to SetMoney. It does not call
        // TheRoleActive, so the role panels stay as the last close left them.
        WindowManager.sInstance.haveInfoWindow = false;

        tempShowRole = Instantiate(RolePrefab) as GameObject;
        tempShowRole.transform.parent = ShowRoleParent;

        tempShowRole.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        tempShowRole.transform.localEulerAngles = Vector3.zero;
        tempShowRole.transform.localPosition = Vector3.zero;
        tempShowRole.gameObject.SetActive(true);

        IRole tempRole = tempShowRole.GetComponent<IRole>();

        UserRole tempUserRole = new UserRole();
        UserRole ThisUserRole = new UserRole();

        if (RoleManager.sInstance.GetRoleList().Count == 0)
        {
            tempUserRole.Id = string.Empty;
            tempUserRole.Name = string.Empty;
            tempUserRole.Sex = 1;
            tempUserRole.FaceItem = faceItemDic[10001];
            tempUserRole.HairItem = hairItemDic[11034];
            tempUserRole.EyebrowItem = eyebrowItemDic[12034];
            tempUserRole.EyeItem = eyeItemDic[13037];
            tempUserRole.NoseItem = noseItemDic[14014];
            tempUserRole.MouthItem = mouthItemDic[15015];
            tempUserRole.FeaturesItem = featuresItemDic[16006];
            tempUserRole.GlassesItem = glassesItemDic[17001];
            tempUserRole.UpperClothesItem = upperClothesItemDic[18025];
            tempUserRole.LowerClothesItem = lowerClothesItemDic[19027];
            tempUserRole.ShoesItem = shoesItemDic[20011];
            tempUserRole.SkinColorItem = skinColorItemDic[21001];
        }
        else
        {
            ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
            tempUserRole.Id = ThisUserRole.Id;
            tempUserRole.Name = ThisUserRole.Name;
            tempUserRole.Sex = ThisUserRole.Sex;
            tempUserRole.FaceItem = ThisUserRole.FaceItem;
            tempUserRole.HairItem = ThisUserRole.HairItem;
            tempUserRole.EyebrowItem = ThisUserRole.EyebrowItem;
            tempUserRole.EyeItem = ThisUserRole.EyeItem;
            tempUserRole.NoseItem = ThisUserRole.NoseItem;
            tempUserRole.MouthItem = ThisUserRole.MouthItem;
            tempUserRole.FeaturesItem = ThisUserRole.FeaturesItem;
            tempUserRole.GlassesItem = ThisUserRole.GlassesItem;
            tempUserRole.UpperClothesItem = ThisUserRole.UpperClothesItem;
            tempUserRole.LowerClothesItem = ThisUserRole.LowerClothesItem;
            tempUserRole.ShoesItem = ThisUserRole.ShoesItem;
            tempUserRole.SkinColorItem = ThisUserRole.SkinColorItem;
        }

        tempRole.ThisUserRole = tempUserRole;

        switch (type)
        {
            case 0:
                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                tempPlayRole = tempRole;
                tempPlayAnimationId = tempShowExpressionDic[uint.Parse(BuyItem.name)].AnimationId;
                StartCoroutine("MyPlay");
                IActionAnimation tempExpression = ActionAnimationConfig.GetActionAnimation(uint.Parse(BuyItem.name));
                tempSetButton.SetMoney(tempExpression.Gold.ToString(), false);
                break;

            case 1:
                Debug.Log(BuyItem.name + "asdasdasdqweqweqw");
                IItem item = ItemConfig.SDitemDic[uint.Parse(BuyItem.name)];
                tempSetButton.SetMoney(item.Gold.ToString(), false);
                break;

            case 2:
                UIEventListener.Get(ShowParentObj.transform.FindChild("SureButton").gameObject).onClick = SureBuy;

                tempRole.ChangeSelected();
                tempRole.Play(ActionDefault.ANIMATION_MOREN);
                tempPlayRole = tempRole;
                // Starts with animation 0 of the token package. SetPackageDisplay relies on
                // IsToken, set by OnClickBuyStarExpPackage, to keep paging in this same
                // dictionary.
                tempPlayAnimationId = AnimationPackage.DicTokenAnimationPackage[BuyItem.name].AnimationList[0].AnimationId;
                tempPlayPackageId = AnimationPackage.DicTokenAnimationPackage[BuyItem.name].id;
                StartCoroutine("MyPlayPackage");
                IActionAnimation tempExpression1 = ActionAnimationConfig.GetActionAnimation(uint.Parse(BuyItem.name));
                tempSetButton.SetMoney(AnimationPackage.DicTokenAnimationPackage[BuyItem.name].gold, AnimationPackage.DicTokenAnimationPackage[BuyItem.name].token, AnimationPackage.DicTokenAnimationPackage[BuyItem.name].gold == "0" ? false : true);
                break;

            default:
                break;
        }
    }
}
