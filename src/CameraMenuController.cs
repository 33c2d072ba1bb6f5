/*
 * Builds and runs a scrolling NGUI menu of packs (bubbles, decorations or backgrounds), each shown
 * as a title cell with a grid of goods icons. A SetGoodsInfoList overload first clears the menu
 * and fills goodsInfoList with one CameraMenu per pack: owned packs first, then favored shop
 * packs, then the other shop packs, each shop group sorted by gold. InitMenu must run after that
 * to create the cells and stack them vertically. Three lists stay parallel by index:
 * goodsInfoList, MenuObjList and MenuGoodsList, and every click handler finds its pack through the
 * cell's index in MenuObjList. Clicks on bought cells expand or collapse them, while clicks on
 * goods or unbought packs go out through the public delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using static CameraItems;

/// <summary>
/// Needs MenuCellPrefab to have children named Grid, icon, name and NowState, and GoodsPrefab to
/// carry a UISprite. The public delegates are invoked without null checks, so SetAllButton,
/// SetTheClose, OnClickGoods and OnClickBuyMenu must be assigned before the menu is built or
/// clicked.
/// </summary>
public class CameraMenuController : MonoBehaviour 
{
	public GameObject MenuCellPrefab;
	public GameObject GoodsPrefab;

	/// <summary>
	/// Parent of every cell and of the two background buttons; its own parent must carry the
	/// UIScrollView that SetGoodsInfoList resets.
	/// </summary>
	public UIGrid MenuParent;

	/// <summary>
	/// Set to the pack whose cell or goods was clicked while unbought, just before OnClickBuyMenu
	/// fires, so the handler can read which pack is meant.
	/// </summary>
	public CameraMenu parentsUsedMenuInfo;
	/// <summary>
	/// True only after the background overload of SetGoodsInfoList. It makes InitMenu add the close
	/// and choose-image buttons and push every cell down 100 units to clear them.
	/// </summary>
	private bool isBackground;

	private GameObject closeBackgroundButton;
	private GameObject chooseImageButton;

	/// <summary>
	/// One entry per pack in display order; entry i matches MenuObjList[i] and MenuGoodsList[i].
	/// TheClean empties it.
	/// </summary>
	public List<CameraMenu> goodsInfoList = new List<CameraMenu>();

	/// <summary>
	/// Cell objects in the same order as goodsInfoList. IndexOf on this list is how each click
	/// handler recovers a pack index.
	/// </summary>
	private List<GameObject> MenuObjList = new List<GameObject>(); 

	/// <summary>
	/// For each pack, the goods objects currently in its grid: up to four while collapsed, and all
	/// of them while expanded.
	/// </summary>
	private List<List<GameObject>> MenuGoodsList = new List<List<GameObject>>(); 

	public delegate void ClickGoodsEvent(string parentId,  string selfId);
	public delegate void ClickMenuBuyEvent(GameObject obj);
	public delegate void SetBoxCollider(bool canUse);
	public delegate void SetClose();
	/// <summary>
	/// Receives the cell name (the pack id) and the goods name (the goods id) when goods of an
	/// expanded bought pack are clicked.
	/// </summary>
	public ClickGoodsEvent OnClickGoods;
	/// <summary>
	/// Receives the clicked cell or goods object of an unbought pack, after parentsUsedMenuInfo has
	/// been set.
	/// </summary>
	public ClickMenuBuyEvent OnClickBuyMenu;
	public UIEventListener.VoidDelegate CloseBackground;
	public UIEventListener.VoidDelegate ChooseImageToBackground; 
	/// <summary>
	/// Called with false when the menu is built and with true when it closes.
	/// </summary>
	public SetBoxCollider SetAllButton;
	public SetClose SetTheClose;

	// Use this for initialization
	void Start () { }
	// Update is called once per frame
	void Update () { }

	/// <summary>
	/// Everything is destroyed and the data cleared before hiding, so a later InitMenu shows
	/// nothing until SetGoodsInfoList runs again. SetTheClose fires last, after the object is
	/// inactive.
	/// </summary>
	public void TheClose()
	{
		TheClean();
		SetAllButton(true);
		gameObject.SetActive(false);
		SetTheClose();
	}

	/// <summary>
	/// Creates the cells for goodsInfoList, which SetGoodsInfoList must already have filled, and
	/// positions them by hand through AllMove. SetAllButton(false) here is undone by TheClose.
	/// </summary>
	public void InitMenu()
	{
		SetAllButton(false);
		if(isBackground)
		{
			// Two buttons side by side at y -40, made from GoodsPrefab but re-skinned and sized
			// 245x60. Their clicks go straight to the CloseBackground and ChooseImageToBackground
			// delegates.
			closeBackgroundButton = Instantiate(GoodsPrefab) as GameObject;
			closeBackgroundButton.transform.parent = MenuParent.gameObject.transform;
			closeBackgroundButton.name = "CloseBackground";
			closeBackgroundButton.transform.localScale = Vector3.one;
			closeBackgroundButton.transform.localEulerAngles = Vector3.zero;
			closeBackgroundButton.transform.localPosition = new Vector3 (- 125, - 40, 0);
			UIEventListener.Get(closeBackgroundButton).onClick = CloseBackground;
			closeBackgroundButton.GetComponent<UISprite>().spriteName = "pz_k_bg_x";
			
			chooseImageButton = Instantiate(GoodsPrefab) as GameObject;
			chooseImageButton.transform.parent = MenuParent.gameObject.transform;
			chooseImageButton.name = "ChooseImageToBackground";
			chooseImageButton.transform.localScale = Vector3.one;
			chooseImageButton.transform.localEulerAngles = Vector3.zero;
			chooseImageButton.transform.localPosition = new Vector3 ( 125, - 40, 0);
			UIEventListener.Get(chooseImageButton).onClick = ChooseImageToBackground;
			chooseImageButton.GetComponent<UISprite>().spriteName = "pz_k_bg_images";
			
			closeBackgroundButton.GetComponent<UISprite>().SetDimensions(245, 60);
			chooseImageButton.GetComponent<UISprite>().SetDimensions(245, 60);
		}
		
		// Only the first pack is built expanded with all its goods; the others show up to four
		// previews. The index string becomes the pack's MenuGoodsList slot.
		for(int i = 0; i < goodsInfoList.Count; i ++)
		{
			if(i == 0){
				AddMenuCell(i.ToString(), goodsInfoList[i], true);
			}
			else{
				AddMenuCell(i.ToString(), goodsInfoList[i], false);
			}
		}
		
		// Moves every cell, the first included, down 100 to make room for the two buttons.
		if(isBackground)
			AllMove(0, 100);

		// AllMove is cumulative, so calling it from i+1 for each cell stacks the cells 180 apart.
		// The first pack is open, so the cells after it move an extra 120 for each additional row
		// of four goods. Example with three packs and 10 goods in the first: (10-1)/4 = 2 extra
		// rows, so cell 1 lands at -420 and cell 2 at -600, each 100 lower again when isBackground
		// is set.
		for(int i = 0; i < goodsInfoList.Count; i ++)
		{
			if(i == 0)
			{
				if(goodsInfoList[0].goodsInfo.Count <= 4)
					AllMove(i + 1, 180);
				else
					AllMove(i + 1, 180 + 120*((goodsInfoList[0].goodsInfo.Count - 1)/4));

			}
			else{
				AllMove(i + 1, 180);
			}
		}
	}

	/// <summary>
	/// Rebuilds goodsInfoList for bubble packs. Owned packs come first in dictionary order and are
	/// marked bought. Shop packs whose numeric id is in the user's favored list come next, then the
	/// remaining shop packs, each group sorted by ascending gold. uint.Parse throws on an id that
	/// is not an unsigned integer. No objects are created here; InitMenu must be called afterwards.
	/// </summary>
	public void SetGoodsInfoList(Dictionary<string, BubblePackage> myDic, Dictionary<string, BubblePackage> shopDic)
	{
		TheClean();
		// The scroll view sits on the grid's parent, and resetting it returns the list to its
		// start before the rebuild.
		MenuParent.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
		isBackground = false;

		List<BubblePackage> myPackageList = new List<BubblePackage>();
		List<BubblePackage> shopPackageHaveFavoredList = new List<BubblePackage>();
		List<BubblePackage> shopPackageDontHaveFavoredList = new List<BubblePackage>();

		foreach (KeyValuePair<string, BubblePackage>  pair in myDic) 
		{ 
			myPackageList.Add(pair.Value);
		}
			
		foreach (KeyValuePair<string, BubblePackage> pair in shopDic) 
		{ 
			// Shop packs are split by favored status over two passes, so each pack lands in
			// exactly one of the two lists.
			if( UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Value.id)))
				shopPackageHaveFavoredList.Add(pair.Value);
		}

		foreach (KeyValuePair<string, BubblePackage>  pair in shopDic) 
		{
			if(!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Value.id)))
				shopPackageDontHaveFavoredList.Add(pair.Value);
		}

		// Used only as a swap slot by MySort; its contents are overwritten before they are read.
		BubblePackage tempPackage =  new BubblePackage();

		shopPackageHaveFavoredList = MySort(shopPackageHaveFavoredList, tempPackage);

		shopPackageDontHaveFavoredList = MySort(shopPackageDontHaveFavoredList, tempPackage);

		AddGoodsInfo(myPackageList, true);
		AddGoodsInfo(shopPackageHaveFavoredList, false);
		AddGoodsInfo(shopPackageDontHaveFavoredList, false);
	}

	/// <summary>
	/// Same steps as the bubble overload, for decoration packs.
	/// </summary>
	public void SetGoodsInfoList(Dictionary<string, DecorationPackage> myDic, Dictionary<string, DecorationPackage> shopDic)
	{
		TheClean();
		MenuParent.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
		isBackground = false;

		List<DecorationPackage> myPackageList = new List<DecorationPackage>();
		List<DecorationPackage> shopPackageHaveFavoredList = new List<DecorationPackage>();
		List<DecorationPackage> shopPackageDontHaveFavoredList = new List<DecorationPackage>();

		foreach (KeyValuePair<string, DecorationPackage>  pair in myDic) 
		{ 
			myPackageList.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, DecorationPackage> pair in shopDic) 
		{ 
			if( UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Value.id)))
				shopPackageHaveFavoredList.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, DecorationPackage>  pair in shopDic) 
		{
			if(!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Value.id)))
				shopPackageDontHaveFavoredList.Add(pair.Value);
		}
		
		DecorationPackage tempPackage =  new DecorationPackage();
		
		shopPackageHaveFavoredList = MySort(shopPackageHaveFavoredList, tempPackage);

		shopPackageDontHaveFavoredList = MySort(shopPackageDontHaveFavoredList, tempPackage);
		
		AddGoodsInfo(myPackageList, true);
		AddGoodsInfo(shopPackageHaveFavoredList, false);
		AddGoodsInfo(shopPackageDontHaveFavoredList, false);
	}

	/// <summary>
	/// Same steps for background packs, but sets isBackground so InitMenu adds the two extra
	/// buttons.
	/// </summary>
	public void SetGoodsInfoList(Dictionary<string, BackGroundPackage> myDic, Dictionary<string, BackGroundPackage> shopDic)
	{
		TheClean();
		MenuParent.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();

		isBackground = true;

		List<BackGroundPackage> myPackageList = new List<BackGroundPackage>();
		List<BackGroundPackage> shopPackageHaveFavoredList = new List<BackGroundPackage>();
		List<BackGroundPackage> shopPackageDontHaveFavoredList = new List<BackGroundPackage>();

		foreach (KeyValuePair<string, BackGroundPackage>  pair in myDic) 
		{ 
			myPackageList.Add(pair.Value);
		}
			
		foreach (KeyValuePair<string, BackGroundPackage> pair in shopDic) 
		{ 
			if( UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Value.id)))
				shopPackageHaveFavoredList.Add(pair.Value);
		}

		foreach (KeyValuePair<string, BackGroundPackage>  pair in shopDic) 
		{
			if(!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Value.id)))
				shopPackageDontHaveFavoredList.Add(pair.Value);
		}
		
		BackGroundPackage tempPackage =  new BackGroundPackage();
		
		shopPackageHaveFavoredList = MySort(shopPackageHaveFavoredList, tempPackage);
		
		shopPackageDontHaveFavoredList = MySort(shopPackageDontHaveFavoredList, tempPackage);
		
		AddGoodsInfo(myPackageList, true);
		AddGoodsInfo(shopPackageHaveFavoredList, false);
		AddGoodsInfo(shopPackageDontHaveFavoredList, false);

	}

	/// <summary>
	/// Adds the menu cell.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	private void AddMenuCell(string name, CameraMenu temp)
	{
		// Builds one cell that is always collapsed. A bought pack gets OpenMenu and up to four
		// preview goods, while an unbought pack gets the buy handler and no goods. name must be
		// the pack's index as a string, because it selects the MenuGoodsList slot.
		GameObject obj = Instantiate(MenuCellPrefab) as GameObject;
		obj.transform.parent = MenuParent.gameObject.transform;
		obj.name = temp.id;
		obj.transform.localScale = Vector3.one;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;
		MenuObjList.Add(obj);
		// menuCell must be set before SetSpriteAndLabel looks up the icon, name and NowState
		// children. The SetTitle calls at the end rely on those lookups.
		temp.menuCell = obj;
		temp.SetSpriteAndLabel();

		if(temp.isBuy)
		{
			UIEventListener.Get(obj).onClick = OpenMenu;
			temp.titleNowState = CameraMenu.CameraMenuState.Close;

			int previewCount = 4;
			if(temp.goodsInfo.Count < previewCount)
			{
				previewCount = temp.goodsInfo.Count;
			}
			
			for(int i = 0; i < previewCount; i ++)
			{
				AddGoods(i, obj.transform.FindChild("Grid").GetComponent<UIGrid>(), temp, MenuGoodsList[int.Parse(name)]);
			}

		}else{
			UIEventListener.Get(obj).onClick = OnClickBuyMenuCell;
			temp.titleNowState = CameraMenu.CameraMenuState.NotBuy;
		}

		temp.SetTitleName();
		temp.SetTitleSprite();
		temp.SetTitleNowState();
		temp.SetGoodsInfo();
	}

	/// <summary>
	/// Works like the two-argument form, except that isFirst builds the cell expanded. All of its
	/// goods are created, and a bought pack gets CloseMenu and the Open state. An unbought first
	/// pack still gets all its goods, each bound to the buy handler.
	/// </summary>
	private void AddMenuCell(string name, CameraMenu temp, bool isFirst)
	{
		GameObject obj = Instantiate(MenuCellPrefab) as GameObject;
		obj.transform.parent = MenuParent.gameObject.transform;
		obj.name = temp.id;
		obj.transform.localScale = Vector3.one;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;

		MenuObjList.Add(obj);
		temp.menuCell = obj;
		temp.SetSpriteAndLabel();
		

		if(temp.isBuy)
		{
			UIEventListener.Get(obj).onClick = OpenMenu;
			temp.titleNowState = CameraMenu.CameraMenuState.Close;

		}else{
			UIEventListener.Get(obj).onClick = OnClickBuyMenuCell;
			temp.titleNowState = CameraMenu.CameraMenuState.NotBuy;
		}

		// The state must be set before AddGoods runs, because AddGoods chooses each goods click
		// handler from titleNowState.
		if(isFirst)
		{

			if(temp.isBuy)
			{
				UIEventListener.Get(obj).onClick = CloseMenu;
				temp.titleNowState = CameraMenu.CameraMenuState.Open;
				
			}else{
				UIEventListener.Get(obj).onClick = OnClickBuyMenuCell;
				temp.titleNowState = CameraMenu.CameraMenuState.NotBuy;
			}

			for(int i = 0; i < temp.goodsInfo.Count; i ++)
			{
				AddGoods(i, obj.transform.FindChild("Grid").GetComponent<UIGrid>(), temp, MenuGoodsList[int.Parse(name)]);
			}

		}else{

			// Example: 2 goods give 2 previews, and 9 goods give 4.
			int previewCount = 4;
			if(temp.goodsInfo.Count < previewCount)
			{
				previewCount = temp.goodsInfo.Count;
			}
			
			for(int i = 0; i < previewCount; i ++)
			{
				AddGoods(i, obj.transform.FindChild("Grid").GetComponent<UIGrid>(), temp, MenuGoodsList[int.Parse(name)]);
			}
			
		}


		temp.SetTitleName();
		temp.SetTitleSprite();
		temp.SetTitleNowState();
		temp.SetGoodsInfo();
	}

	/// <summary>
	/// Creates goods number goodsIndex of the pack in the cell's grid, named by its goods id so
	/// OnClickBackground can report it. The object and its sprite are appended to tempList and
	/// goodsInfoSprite, which keeps both in goodsInfo order as long as goods are added from index 0
	/// upward.
	/// </summary>
	private void AddGoods(int goodsIndex, UIGrid tempParent, CameraMenu tempCameraMenu, List<GameObject> tempList)
	{
		GameObject obj = Instantiate(GoodsPrefab) as GameObject;
		obj.transform.parent = tempParent.gameObject.transform;
		obj.name = tempCameraMenu.goodsInfo[goodsIndex].id;
		obj.transform.localScale = Vector3.one;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;

		// Color goods get their tint here; SetGoodsInfo later gives them a plain sprite to tint.
		if(tempCameraMenu.goodsInfo[goodsIndex].isColor)
			obj.GetComponent<UISprite>().color = tempCameraMenu.goodsInfo[goodsIndex].color;

		tempList.Add(obj);
		tempCameraMenu.goodsInfoSprite.Add(obj.GetComponent<UISprite>());

		// On a closed bought pack, clicking goods expands the pack; on an open one it selects the
		// goods; on an unbought pack it starts the buy flow.
		if(tempCameraMenu.isBuy){
			if(tempCameraMenu.titleNowState == CameraMenu.CameraMenuState.Close)
				UIEventListener.Get(obj).onClick = CellOpenMenu;
			else if(tempCameraMenu.titleNowState == CameraMenu.CameraMenuState.Open)
				UIEventListener.Get(obj).onClick = OnClickBackground;
		}else{
			UIEventListener.Get(obj).onClick = OnClickBuyMenuCellGoods; 
		}
		// Asks the NGUI grid to lay out its children again, so the new goods are placed in rows.
		tempParent.repositionNow = true;
	}

	/// <summary>
	/// Shifts every menu cell from index startIndex to the end down by value, or up if value is negative.
	/// Shifts add up, so opening one pack pushes every pack below it, and closing it must apply the
	/// same amount negated.
	/// </summary>
	private void AllMove(int startIndex, float value)
	{
		for(int i = startIndex; i < MenuObjList.Count; i++)
		{
			MenuObjList[i].transform.localPosition = new Vector3(MenuObjList[i].transform.localPosition.x, 
			                                                     MenuObjList[i].transform.localPosition.y -  value, 
			                                                     MenuObjList[i].transform.localPosition.z); 
		}
	}

	/// <summary>
	/// Goods sit under the cell's Grid child, so their grandparent is the cell object that OpenMenu
	/// expects.
	/// </summary>
	private void CellOpenMenu(GameObject obj)
	{
		OpenMenu(obj.transform.parent.parent.gameObject);
	}

	/// <summary>
	/// Expands a bought pack. The cell's click switches to CloseMenu and the existing previews
	/// switch from expanding to selecting. For more than four goods, goods 4 onward are created and
	/// the cells below move down 120 per extra row. Example: 10 goods add six objects and move
	/// later cells by 120*((10-1)/4) = 240.
	/// </summary>
	private void OpenMenu(GameObject obj)
	{
		int cellIndex = MenuObjList.IndexOf(obj);

		CameraMenu tempCameraMenu = goodsInfoList[cellIndex];

		tempCameraMenu.titleNowState = CameraMenu.CameraMenuState.Open;

		tempCameraMenu.SetTitleNowState();

		UIEventListener.Get(obj).onClick = CloseMenu;

		int goodsCount = tempCameraMenu.goodsInfo.Count;

		// With four or fewer goods all of them are already shown, so only the handlers change and
		// nothing moves.
		if(goodsCount <= 4)
		{
			ChangeObjTargetFunction(MenuGoodsList[cellIndex]);
			return;
		}
		else{
			for(int i = 4; i < goodsCount; i++)
			{
				ChangeObjTargetFunction(MenuGoodsList[cellIndex]);
				// titleNowState is already Open at this point, so AddGoods binds the new goods to
				// OnClickBackground.
				AddGoods(i, obj.transform.FindChild("Grid").GetComponent<UIGrid>(), tempCameraMenu, MenuGoodsList[cellIndex]);
			}
			
			AllMove(cellIndex + 1, 120*((goodsCount - 1)/4));
			
			// Loads sprites for every goods object, including the ones just added.
			tempCameraMenu.SetGoodsInfo();
		}
	}
	
	/// <summary>
	/// Reverses OpenMenu. Goods above index 3 are destroyed from the end backwards, so RemoveAt
	/// never shifts an index still to be visited. The cells below then move up by the same
	/// 120*((goodsCount-1)/4) that OpenMenu applied. MenuGoodsList and goodsInfoSprite must still
	/// line up by index for these removals to match.
	/// </summary>
	private void CloseMenu(GameObject obj)
	{
		int cellIndex = MenuObjList.IndexOf(obj);
		CameraMenu tempCameraMenu = goodsInfoList[cellIndex];

		tempCameraMenu.titleNowState = CameraMenu.CameraMenuState.Close;

		tempCameraMenu.SetTitleNowState();

		UIEventListener.Get(obj).onClick = OpenMenu;

		int goodsCount = tempCameraMenu.goodsInfo.Count;

		if(goodsCount <= 4)
		{
			ChangeObjOpenFunction(MenuGoodsList[cellIndex]);
			return;
		}

		for(int i = goodsCount - 1 ; i > 3; i --)
		{
			NGUITools.Destroy(MenuGoodsList[cellIndex][i]);
			MenuGoodsList[cellIndex].RemoveAt(i);
			tempCameraMenu.goodsInfoSprite.RemoveAt(i);
		}

		ChangeObjOpenFunction(MenuGoodsList[cellIndex]);

		AllMove(cellIndex + 1, -120*((goodsCount - 1)/4));
	}

	/// <summary>
	/// Switches a pack's goods to selection clicks.
	/// </summary>
	private void ChangeObjTargetFunction(List<GameObject> tempList)
	{
		foreach(GameObject obj in tempList)
		{
			UIEventListener.Get(obj).onClick = OnClickBackground;
		}
	}
	/// <summary>
	/// Switches a pack's goods back to expanding the pack when clicked.
	/// </summary>
	private void ChangeObjOpenFunction(List<GameObject> tempList)
	{
		foreach(GameObject obj in tempList)
		{
			UIEventListener.Get(obj).onClick = CellOpenMenu;
		}
	}

	/// <summary>
	/// Reports the cell's name, which AddMenuCell set to the pack id, and the goods name, which
	/// AddGoods set to the goods id.
	/// </summary>
	private void OnClickBackground(GameObject obj)
	{
		OnClickGoods(obj.transform.parent.parent.name,  obj.name);
	}

	/// <summary>
	/// The cell's index in MenuObjList picks the pack from goodsInfoList.
	/// </summary>
	private void OnClickBuyMenuCell(GameObject obj)
	{
		int cellIndex = MenuObjList.IndexOf(obj);

		parentsUsedMenuInfo = goodsInfoList[cellIndex];

		OnClickBuyMenu(obj);
	}

	/// <summary>
	/// Same as OnClickBuyMenuCell for clicks on goods of an unbought pack. The cell is found
	/// through the goods object's grandparent, but OnClickBuyMenu receives the goods object itself.
	/// </summary>
	private void OnClickBuyMenuCellGoods(GameObject obj)
	{
		int cellIndex = MenuObjList.IndexOf(obj.transform.parent.parent.gameObject);

		parentsUsedMenuInfo = goodsInfoList[cellIndex];

		OnClickBuyMenu(obj);
	}

	/// <summary>
	/// Destroys the background buttons, every cell and every goods object, then empties all three
	/// parallel lists. SetGoodsInfoList must therefore rebuild the data before InitMenu.
	/// </summary>
	private void TheClean()
	{
		NGUITools.Destroy(closeBackgroundButton);
		NGUITools.Destroy(chooseImageButton);

		for(int i = 0; i < MenuObjList.Count; i ++)
		{
			NGUITools.Destroy(MenuObjList[i]);
		}

		for(int i = 0; i < MenuGoodsList.Count; i ++)
		{
			for(int j = 0; j < MenuGoodsList[i].Count; j ++)
			{
				NGUITools.Destroy(MenuGoodsList[i][j]);
			}
		}

		MenuObjList.Clear();
		MenuGoodsList.Clear();
		goodsInfoList.Clear();
	}

	/// <summary>
	/// Turns each package into a CameraMenu in list order and appends a matching empty slot to
	/// MenuGoodsList, so the two lists stay index-aligned. isHave sets isBuy for the whole list.
	/// Bubble goods also copy their label background.
	/// </summary>
	private void AddGoodsInfo(List<BubblePackage> tempPackageList, bool isHave)
	{
		for(int i = 0; i < tempPackageList.Count; i ++)
		{
			BubblePackage bubblePackage = tempPackageList[i];
			CameraMenu _cameraMenu = new CameraMenu();
			_cameraMenu.Init();
			_cameraMenu.titleAtlasName = bubblePackage.atlas;
			_cameraMenu.titleSpriteName = bubblePackage.icon;
			_cameraMenu.titleName = bubblePackage.name;
			_cameraMenu.id = bubblePackage.id;
			_cameraMenu.MenuGold = bubblePackage.gold;
			_cameraMenu.isBuy = isHave;
			_cameraMenu.titleNowState = CameraMenu.CameraMenuState.Close;
			_cameraMenu.theGoodsType = CameraMenu.GoodsType.Bubble;
			for(int j = 0; j < bubblePackage.list.Count;j++)
			{
				CameraMenu.TheGoods goods = new CameraMenu.TheGoods();
				goods.id = bubblePackage.list[j].id;
				goods.name = bubblePackage.list[j].name;
				goods.atlasName = bubblePackage.list[j].atlas;
				goods.iconName = bubblePackage.list[j].imagepath;
				goods.labelBG = bubblePackage.list[j].LableBG;
				_cameraMenu.goodsInfo.Add(goods);
			}
			goodsInfoList.Add(_cameraMenu);
			MenuGoodsList.Add(new List<GameObject>());
		}
	}

	/// <summary>
	/// Same conversion for decoration packs, typed as GoodsType.Exp.
	/// </summary>
	private void AddGoodsInfo(List<DecorationPackage> tempPackageList, bool isHave)
	{
		for(int i = 0; i < tempPackageList.Count; i ++)
		{
			DecorationPackage decorationPackage = tempPackageList[i];
			CameraMenu _cameraMenu = new CameraMenu();
			_cameraMenu.Init();
			_cameraMenu.titleAtlasName = decorationPackage.atlas;
			_cameraMenu.titleSpriteName = decorationPackage.icon;
			_cameraMenu.titleName = decorationPackage.name;
			_cameraMenu.id = decorationPackage.id;
			_cameraMenu.MenuGold = decorationPackage.gold;
			_cameraMenu.isBuy = isHave;
			_cameraMenu.titleNowState = CameraMenu.CameraMenuState.Close;
			_cameraMenu.theGoodsType = CameraMenu.GoodsType.Exp;
			for(int j = 0; j < decorationPackage.list.Count;j++)
			{
				CameraMenu.TheGoods goods = new CameraMenu.TheGoods();
				goods.id = decorationPackage.list[j].id;
				goods.name = decorationPackage.list[j].name;
				goods.atlasName = decorationPackage.list[j].atlas;
				goods.iconName = decorationPackage.list[j].imagepath;
				_cameraMenu.goodsInfo.Add(goods);
			}
			goodsInfoList.Add(_cameraMenu);
			MenuGoodsList.Add(new List<GameObject>());
		}
	}

	/// <summary>
	/// Same conversion for background packs. Goods without a color get white, so the tint leaves
	/// their sprite unchanged, and each goods item's needCamera comes from its pack's isBound flag.
	/// </summary>
	private void AddGoodsInfo(List<BackGroundPackage> tempPackageList, bool isHave)
	{
		for(int i = 0; i < tempPackageList.Count; i ++)
		{
			BackGroundPackage backGroundPackage = tempPackageList[i];
			CameraMenu _cameraMenu = new CameraMenu();
			_cameraMenu.Init();
			_cameraMenu.titleAtlasName = backGroundPackage.atlas;
			_cameraMenu.titleSpriteName = backGroundPackage.icon;
			_cameraMenu.titleName = backGroundPackage.name;
			_cameraMenu.id = backGroundPackage.id;
			_cameraMenu.MenuGold = backGroundPackage.gold;
			_cameraMenu.isBuy = isHave;
			_cameraMenu.titleNowState = CameraMenu.CameraMenuState.Close;
			_cameraMenu.theGoodsType = CameraMenu.GoodsType.Background;
			for(int j = 0; j < backGroundPackage.list.Count;j++)
			{
				CameraMenu.TheGoods goods = new CameraMenu.TheGoods();
				goods.id = backGroundPackage.list[j].id;
				goods.name = backGroundPackage.list[j].name;
				goods.atlasName = backGroundPackage.list[j].atlas;
				goods.iconName = backGroundPackage.list[j].imagepath;
				goods.isColor = backGroundPackage.list[j].isColor;
				if(goods.isColor)
				{
					goods.color = backGroundPackage.list[j].color;
				}else{
					goods.color = Color.white;
				}
				goods.needCamera = backGroundPackage.isBound;
				_cameraMenu.goodsInfo.Add(goods);
			}
			goodsInfoList.Add(_cameraMenu);
			MenuGoodsList.Add(new List<GameObject>());
		}
	}


	/// <summary>
	/// Bubble sort by gold parsed as int, done in place; the same list is returned. It swaps only
	/// on strictly greater, so equal prices keep their incoming order, and a pass with no swap ends
	/// the sort. Example: gold 30, 10, 20 becomes 10, 20, 30 after one swapping pass and one clean
	/// pass. int.Parse throws on non-numeric gold.
	/// </summary>
	private List<BubblePackage> MySort(List<BubblePackage> tempList, BubblePackage tempPackage)
	{
		bool isBreak = true;
		for(int i = 0; i < tempList.Count; i ++)
		{
			isBreak = true;
			for(int j = 0; j < (tempList.Count - i - 1); j++)
			{
				if(int.Parse(tempList[j].gold) > int.Parse(tempList[j + 1].gold))
				{
					tempPackage = tempList[j];
					tempList[j] = tempList[j+1];
					tempList[j+1] = tempPackage;
					isBreak = false;
				}
			}
			if(isBreak)
				break;
		}

		return tempList;
	}

	/// <summary>
	/// Same sort for decoration packs.
	/// </summary>
	private List<DecorationPackage> MySort(List<DecorationPackage> tempList, DecorationPackage tempPackage)
	{
		bool isBreak = true;
		for(int i = 0; i < tempList.Count; i ++)
		{
			isBreak = true;
			for(int j = 0; j < (tempList.Count - i - 1); j++)
			{
				if(int.Parse(tempList[j].gold) > int.Parse(tempList[j + 1].gold))
				{
					tempPackage = tempList[j];
					tempList[j] = tempList[j+1];
					tempList[j+1] = tempPackage;
					isBreak = false;
				}
			}
			if(isBreak)
				break;
		}
		
		return tempList;
	}

	/// <summary>
	/// Same sort for background packs.
	/// </summary>
	private List<BackGroundPackage> MySort(List<BackGroundPackage> tempList, BackGroundPackage tempPackage)
	{
		bool isBreak = true;
		for(int i = 0; i < tempList.Count; i ++)
		{
			isBreak = true;
			for(int j = 0; j < (tempList.Count - i - 1); j++)
			{
				if(int.Parse(tempList[j].gold) > int.Parse(tempList[j + 1].gold))
				{
					tempPackage = tempList[j];
					tempList[j] = tempList[j+1];
					tempList[j+1] = tempPackage;
					isBreak = false;
				}
			}
			if(isBreak)
				break;
		}
		
		return tempList;
	}
}





/// <summary>
/// Data and widgets for one pack. The fields under Orig are filled by AddGoodsInfo, and the
/// Instance ones once the controller creates the cell.
/// </summary>
public class CameraMenu
{
	public enum CameraMenuState
	{
		NotBuy,
		Open,
		Close
	}
	public enum GoodsType
	{
		Bubble,
		Exp,
		Background
	}

	//Orig
	public string id;
	public string titleName;
	public string titleAtlasName;
	public string titleSpriteName;

	/// <summary>
	/// Drives both the NowState sprite and which click handlers the controller binds to the cell
	/// and its goods.
	/// </summary>
	public CameraMenuState titleNowState;

	public GoodsType theGoodsType;

	/// <summary>
	/// Price as text; MySort parses it as an int.
	/// </summary>
	public string MenuGold;

	public bool isBuy;

	//Instance
	public GameObject menuCell;
	public UISprite titleSpriteNameUISprite;
	public UILabel titleNameUILabel;
	public UISprite titleNowStateUISprite;

	/// <summary>
	/// All goods of the pack, in display order.
	/// </summary>
	public List<TheGoods> goodsInfo = new List<TheGoods>();

	/// <summary>
	/// Sprites of the goods objects that actually exist, aligned by index with the start of
	/// goodsInfo. While a pack with more than four goods is collapsed, this list is shorter than
	/// goodsInfo.
	/// </summary>
	public List<UISprite> goodsInfoSprite = new List<UISprite>();

	public struct TheGoods
	{
		public string id;
		public string name;
		public string atlasName;
		public string iconName;
		public string labelBG;
		public bool isColor;
		public Color color;
		public bool needCamera;
	}
	
	/// <summary>
	/// Empties both goods lists.
	/// </summary>
	public void Init()
	{
		goodsInfo.Clear();
		goodsInfoSprite.Clear();
	}

	/// <summary>
	/// Caches the icon, name and NowState widgets of menuCell and does nothing when menuCell is
	/// null. The SetTitle methods need these fields, so this must run after menuCell is assigned.
	/// </summary>
	public void SetSpriteAndLabel()
	{
		if(menuCell != null)
		{
			titleSpriteNameUISprite = menuCell.transform.FindChild("icon").gameObject.GetComponent<UISprite>();
			titleNameUILabel = menuCell.transform.FindChild("name").gameObject.GetComponent<UILabel>();
			titleNowStateUISprite = menuCell.transform.FindChild("NowState").gameObject.GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// Applies every display field; the controller makes the same four calls itself in a different
	/// order.
	/// </summary>
	public void SetAllInfo()
	{
		SetTitleSprite();
		SetTitleName();
		SetTitleNowState();
		SetGoodsInfo();
	}

	public void SetTitleSprite()
	{
		LoadSprite(titleSpriteNameUISprite, titleAtlasName, titleSpriteName);
		// Fixed at 30x30 after MakePixelPerfect, whatever the sprite's native size.
		titleSpriteNameUISprite.SetDimensions(30, 30);
	}
	public void SetTitleName()
	{
		titleNameUILabel.text = titleName;
	}

	/// <summary>
	/// Picks one sprite per state. Close and Open each use their own sprite at native size, while
	/// NotBuy uses a third sprite fixed at 40x40.
	/// </summary>
	public void SetTitleNowState()
	{
		if(titleNowState == CameraMenuState.Close)
		{
			titleNowStateUISprite.spriteName = "ty_k_icon_release";
			titleNowStateUISprite.MakePixelPerfect();
		}
		else if(titleNowState == CameraMenuState.Open)
		{
			titleNowStateUISprite.spriteName = "ty_k_icon_hide";
			titleNowStateUISprite.MakePixelPerfect();
		}
		else
		{
			titleNowStateUISprite.spriteName = "ty_lock";
			titleNowStateUISprite.SetDimensions(40, 40);
		}
	}

	/// <summary>
	/// Loads each existing goods sprite. Color goods use one fixed atlas sprite tinted by the color
	/// AddGoods set, and the rest use their own atlas and icon. The size is then fixed, overriding
	/// LoadSprite's pixel-perfect size: 115x110 for backgrounds and 125x120 otherwise.
	/// </summary>
	public void SetGoodsInfo()
	{
		for(int i = 0;i < goodsInfoSprite.Count; i ++)
		{
			if(goodsInfo[i].isColor)
				LoadSprite(goodsInfoSprite[i], "ToolsBackground1Atlas", "4x4");
			else
				LoadSprite(goodsInfoSprite[i], goodsInfo[i].atlasName, goodsInfo[i].iconName);

			goodsInfoSprite[i].color = goodsInfoSprite[i].color;

			if(theGoodsType == GoodsType.Background)
				goodsInfoSprite[i].SetDimensions(115, 110);
			else
				goodsInfoSprite[i].SetDimensions(125, 120);
		}
	}

	/// <summary>
	/// When the widget already uses the named atlas, only the sprite name changes, with an error
	/// logged for an empty name. Otherwise it loads a prefab from Resources at
	/// GlobalSetting.ToolsAtlasResources plus the atlas name and, if the prefab carries a UIAtlas,
	/// assigns that atlas and the sprite. Nothing happens for a null widget, an empty atlas name,
	/// or a missing prefab or atlas.
	/// </summary>
	private void LoadSprite(UISprite changeObject, string atlasName, string spriteName)
	{
		if(changeObject != null)
		{
			if(changeObject.atlas != null && changeObject.atlas.name.Equals(atlasName)) {
				if(string.IsNullOrEmpty(spriteName)) {
					Debug.LogError("Change spriteName is null !"+changeObject.name);
				}else{
					changeObject.spriteName = spriteName;
					changeObject.MakePixelPerfect();
				}
			}else if(atlasName != string.Empty) {
				if(changeObject.atlas == null || !changeObject.atlas.name.Equals(atlasName))
				{
					GameObject fromResourcesObj = null;
					fromResourcesObj = Resources.Load(GlobalSetting.ToolsAtlasResources+atlasName ,typeof(GameObject)) as GameObject;
					if(fromResourcesObj != null)
					{
						UIAtlas atlas = fromResourcesObj.GetComponent<UIAtlas>();
						if(atlas != null) {
							changeObject.atlas = atlas;
							
							changeObject.spriteName = spriteName;
							changeObject.MakePixelPerfect();
						}
					}
				}
			}
		}
	}
}
