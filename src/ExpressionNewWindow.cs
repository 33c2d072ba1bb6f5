/*
 * Drives an expression screen with three views: a three-column grid of owned animations and packs
 * followed by favored and locked shop items, a second grid showing the animations inside one owned
 * pack, and a detail view that plays a chosen animation on a full-body role for sharing or camera
 * use. Start loads the animation dictionaries and the role list, builds the grid and a hidden
 * purchase panel, and starts a loop that keeps the share capture rectangle current. Each tile
 * GameObject is named after its animation or pack id, and the click handlers read that name back
 * to look the item up. The fields isSecond, tempPackage, tempIAct, wholeCurrentAniId,
 * tempBuyExpriessionId and isPackage carry the current mode and selection from one handler to the
 * next. Each change of view reassigns WindowManager's back-button delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpressionNewWindow : IWindow
{
	/// <summary>
	/// The order of these steps matters. The dictionaries must be loaded before CreateAllExp reads
	/// them. SetShowExpDetailsWindow(false, null) hides the detail view and shows the main grid,
	/// but it also points the back button at OnClickRoleDetailsBack, so the assignment of
	/// OnClickBack below has to come after it.
	/// </summary>
	private void Start()
	{
		this.Clear();
		this.actionList = ActionAnimationConfig.GetExpActionDic();
		this.actionShopList = ActionAnimationConfig.GetShopAnimationDic();
		this.roleList = RoleManager.sInstance.GetRoleList();
		this.SetShowExpDetailsWindow(false, null);
		this.CreateAllExp();
		// SetCutScreenRect keeps restarting itself, so this one call keeps the capture rectangle
		// updated for as long as the component runs coroutines.
		base.StartCoroutine(this.SetCutScreenRect());
		WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.OnClickBack);
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			// The camera button stays unclickable on the Windows player. SetAllButtonEnable skips
			// it on that platform for the same reason.
			this.CameraButtonCollider.enabled = false;
		}
		this.InitDisplayPanel();
		// The flag is cleared before the prompt is scheduled, so the new-player prompt appears
		// only on the first Start that sees the flag set.
		if (CoroutineProvider.sInstance.isNewPlayer)
		{
			CoroutineProvider.sInstance.isNewPlayer = false;
			base.StartCoroutine(this.ShowNewPlayer());
		}
	}

	/// <summary>
	/// Waits four end-of-frame points before showing the prompt, so it opens only after the window
	/// has rendered a few frames. The two trailing empty strings and the info keys are passed
	/// through to PromptBoxWindow unchanged.
	/// </summary>
	private IEnumerator ShowNewPlayer()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		WindowManager.sInstance.haveInfoWindow = true;
		WindowManager.sInstance.Show("PromptBoxWindow", base.gameObject, string.Empty, "info_0096", "info_0097", string.Empty, string.Empty, string.Empty, string.Empty);
		yield break;
	}

	/// <summary>
	/// Builds the purchase preview panel once per window and leaves it hidden. The shop click
	/// handlers later activate it and put a preview role under DisplayRoleParent.
	/// </summary>
	private void InitDisplayPanel()
	{
		this.DisplayRolePanel = (UnityEngine.Object.Instantiate(this.DisplayRolePanelPrefab) as GameObject);
		this.DisplayRolePanel.transform.parent = this.DisplayRolePanelParent;
		this.DisplayRolePanel.transform.localScale = new Vector3(1f, 1f, 1f);
		this.DisplayRolePanel.transform.localEulerAngles = Vector3.zero;
		this.DisplayRolePanel.transform.localPosition = new Vector3(0f, 140f, 0f);
		this.DisplayRolePanel.gameObject.SetActive(false);
		// The point panel is the page indicator for pack previews. Its target object is set to
		// this window, and it stays hidden until OnClickShopExpressionPackage shows it with the
		// pack's animation count.
		this.tempSetPoint = this.DisplayRolePanel.transform.FindChild("PointPanel").GetComponent<SetPoint>();
		this.tempSetPoint.targetFunctionObj = base.gameObject;
		this.tempSetPoint.gameObject.SetActive(false);
		this.DisplayRoleParent = this.DisplayRolePanel.transform.FindChild("Panel/GameObject");
		this.tempSetButton = this.DisplayRolePanel.GetComponent<DisplayWidgetSetButton>();
		// The buttons start out wired to the single-item handlers. OnClickShopExpression and
		// OnClickShopExpressionPackage rewire them on each click, so the panel always buys
		// whatever kind of item was last opened.
		this.tempSetButton.OnClickSureBuyMoney1 = new UIEventListener.VoidDelegate(this.SureBuy);
		this.tempSetButton.OnClickSureBuyMoney2 = new UIEventListener.VoidDelegate(this.SureBuy);
		this.tempSetButton.OnClickSureBuyOtherMoeny2 = new UIEventListener.VoidDelegate(this.SureOtherMoneyBuy);
		this.tempSetButton.OnClickCancel = new UIEventListener.VoidDelegate(this.CancelBuy);
	}

	/// <summary>
	/// Waits for the end of the frame so the two marker sprites have their final positions, then
	/// converts them to screen space. Example: a bottom-left marker at (100, 200) and a top-right
	/// marker at (500, 800) give an origin of (100, 200), a width of 400 and a height of 600.
	/// </summary>
	private IEnumerator SetCutScreenRect()
	{
		yield return new WaitForEndOfFrame();
		Vector2 bottomLeft = Camera.main.WorldToScreenPoint(this.RectSpriteBL.transform.position);
		Vector2 topRight = Camera.main.WorldToScreenPoint(this.RectSpriteTR.transform.position);
		ScreenshotManager.sInstance.ExpressionShareScreenBeginPoint = Camera.main.WorldToScreenPoint(this.RectSpriteBL.transform.position);
		ScreenshotManager.sInstance.ExpressionShareScreenW = topRight.x - bottomLeft.x;
		ScreenshotManager.sInstance.ExpressionShareScreenH = topRight.y - bottomLeft.y;
		yield return new WaitForSeconds(0.3f);
		// Instead of looping, the coroutine starts a fresh copy of itself after the 0.3 s wait and
		// then ends. This re-measures the rectangle every 0.3 s, so it follows layout or
		// resolution changes.
		base.StartCoroutine(this.SetCutScreenRect());
		yield break;
	}

	/// <summary>
	/// Rebuilds the two preview roles on the share-choice panel for the current role, destroying
	/// any previous pair first. The left role plays tempIAct only up to its PauseFrames and then
	/// stops, which leaves a still pose. The right role plays the whole animation. Neither role
	/// plays unless ShareChoosePanel is already active, which is why OnClickShare activates the
	/// panel before calling this.
	/// </summary>
	private void MyPlayAnimation()
	{
		if (this.tempRoleL != null)
		{
			UnityEngine.Object.Destroy(this.tempRoleL);
		}
		if (this.tempRoleR != null)
		{
			UnityEngine.Object.Destroy(this.tempRoleR);
		}
		this.tempRoleL = (UnityEngine.Object.Instantiate(this.tempWholeRole) as GameObject);
		this.tempRoleL.transform.parent = this.ShareRoleParentL.transform;
		this.tempRoleL.transform.localScale = new Vector3(1f, 1f, 1f);
		this.tempRoleL.transform.localEulerAngles = Vector3.zero;
		this.tempRoleL.transform.localPosition = Vector3.zero;
		this.tempRoleL.gameObject.SetActive(true);
		// The colliders are turned off so clicks on the preview roles go through to the
		// share-choice buttons instead.
		this.tempRoleL.GetComponent<BoxCollider>().enabled = false;
		this.ShareButtonRoleL = this.tempRoleL.GetComponent<IRole>();
		this.ShareButtonRoleL.ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
		this.ShareButtonRoleL.ChangeSelected();
		if (this.ShareButtonRoleL != null && this.ShareChoosePanel.activeSelf)
		{
			this.ShareButtonRoleL.Play(this.tempIAct, this.tempIAct.PauseFrames);
			this.ShareButtonRoleL.Stop();
		}
		this.tempRoleR = (UnityEngine.Object.Instantiate(this.tempWholeRole) as GameObject);
		this.tempRoleR.transform.parent = this.ShareRoleParentR.transform;
		this.tempRoleR.transform.localScale = new Vector3(1f, 1f, 1f);
		this.tempRoleR.transform.localEulerAngles = Vector3.zero;
		this.tempRoleR.transform.localPosition = Vector3.zero;
		this.tempRoleR.gameObject.SetActive(true);
		this.tempRoleR.GetComponent<BoxCollider>().enabled = false;
		this.ShareButtonRoleR = this.tempRoleR.GetComponent<IRole>();
		this.ShareButtonRoleR.ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
		this.ShareButtonRoleR.ChangeSelected();
		if (this.ShareButtonRoleR != null && this.ShareChoosePanel.activeSelf)
		{
			this.ShareButtonRoleR.Play(this.tempIAct);
		}
	}

	/// <summary>
	/// Same left/right split as MyPlayAnimation, but by animation id. It dereferences
	/// ShareButtonRoleL and ShareButtonRoleR without checking them, so MyPlayAnimation must have
	/// created them first.
	/// </summary>
	private void PlayTheAnimation()
	{
		this.ShareButtonRoleR.Play(this.wholeCurrentAniId);
		this.ShareButtonRoleL.Play(this.wholeCurrentAniId, ActionAnimationConfig.GetActionAnimation(this.wholeCurrentAniId).PauseFrames);
		this.ShareButtonRoleL.Stop();
	}

	/// <summary>
	/// Clears effect sprites on whichever share previews exist and closes the share-choice panel.
	/// It is safe to call before any preview has been built.
	/// </summary>
	private void MyStopAnimation()
	{
		if (this.ShareButtonRoleR != null)
		{
			this.ShareButtonRoleR.HideAllEffectSprite();
		}
		if (this.ShareButtonRoleL != null)
		{
			this.ShareButtonRoleL.HideAllEffectSprite();
		}
		this.ShareChoosePanel.SetActive(false);
	}

	private void Clear()
	{
		this.expItemList.Clear();
	}

	/// <summary>
	/// Rebuilds the main grid in a fixed order: owned packs, owned actions, then favored gold
	/// packs, favored token packs and favored shop actions, then the remaining gold packs, token
	/// packs and shop actions. One slot counter runs through every section, so each tile gets the
	/// next grid cell (see GetExpItem). Owned tiles open their content when clicked. Every shop
	/// tile shows LockSprite and opens the purchase panel instead.
	/// </summary>
	public void CreateAllExp()
	{
		this.isSecond = false;
		// Only tiles listed in tempExpList are destroyed here. The second grid's tiles are left
		// alone, and expItemList is not cleared.
		this.DeleteAllExp(true);
		int slot = 1;
		foreach (KeyValuePair<string, AnimationPackage> pair in AnimationPackage.MyDicAnimationPackage)
		{
			AnimationPackage animationPackage = pair.Value;
			GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
			tile.name = animationPackage.id;
			tile.transform.parent = this.centerExpScorllView.transform;
			tile.transform.localScale = Vector3.one;
			tile.transform.localEulerAngles = Vector3.zero;
			tile.transform.localPosition = this.GetExpItem(slot);
			slot++;
			tile.SetActive(true);
			tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickExpressionPackage);
			this.tempExpList.Add(tile);
			// A pack's isActive flag picks the name of the "isActive" child sprite, and the child
			// is shown only when isActive is false.
			if (animationPackage.isActive)
			{
				tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_gif";
				tile.transform.FindChild("isActive").gameObject.SetActive(false);
			}
			else
			{
				tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_png";
				tile.transform.FindChild("isActive").gameObject.SetActive(true);
			}
			ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
			expItem.root = tile;
			expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
			expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
			expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
			this.expItemList.Add(expItem);
			if (animationPackage != null)
			{
				this.LoadSprite(expItem.fgSprite, animationPackage.PackAgeIconAtlas, animationPackage.PackAgeIcon);
				expItem.fgSprite.SetDimensions(160, 160);
				expItem.fgSprite.transform.localPosition = new Vector3(10f, -10f, 0f);
			}
		}
		foreach (KeyValuePair<uint, IActionAnimation> pair in this.actionList)
		{
			// Actions whose ExpressionId equals 11111 get no tile. The same test filters the shop
			// actions further down.
			if (pair.Value.ExpressionId != 11111u)
			{
				IActionAnimation actionAnimation = pair.Value;
				GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
				tile.name = actionAnimation.AnimationId.ToString();
				tile.transform.parent = this.centerExpScorllView.transform;
				tile.transform.localScale = Vector3.one;
				tile.transform.localEulerAngles = Vector3.zero;
				tile.transform.localPosition = this.GetExpItem(slot);
				slot++;
				tile.SetActive(true);
				tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickExpression);
				this.tempExpList.Add(tile);
				ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
				expItem.root = tile;
				expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
				expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
				expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
				this.expItemList.Add(expItem);
				if (actionAnimation != null)
				{
					IExpressionAnimation expressionAnimation = ExpressionAnimationConfig.GetExpressionAnimation(actionAnimation.ExpressionId);
					if (expressionAnimation != null)
					{
						this.LoadSprite(expItem.fgSprite, expressionAnimation.IconAtlas, expressionAnimation.IconSpriteName);
						expItem.fgSprite.SetDimensions(160, 160);
						expItem.fgSprite.transform.localPosition = new Vector3(10f, -10f, 0f);
					}
				}
			}
		}
		// favoredList is walked once per source dictionary. The helpers return true only when they
		// created a tile, so an id missing from a dictionary uses no slot. An id can get a tile in
		// each dictionary that contains it.
		foreach (uint theKey in UserInfo.GetUserInfo.favoredList)
		{
			if (this.AddSaleObjPackage(theKey, AnimationPackage.DicAnimationPackage, this.centerExpScorllView.transform, slot))
			{
				slot++;
			}
		}
		foreach (uint theKey in UserInfo.GetUserInfo.favoredList)
		{
			if (this.AddSaleObjPackage(theKey, AnimationPackage.DicTokenAnimationPackage, this.centerExpScorllView.transform, slot))
			{
				slot++;
			}
		}
		foreach (uint theKey in UserInfo.GetUserInfo.favoredList)
		{
			if (this.AddSaleObj(theKey, this.actionShopList, this.centerExpScorllView.transform, slot))
			{
				slot++;
			}
		}
		foreach (KeyValuePair<string, AnimationPackage> pair in AnimationPackage.DicAnimationPackage)
		{
			// uint.Parse throws if a pack key is not a decimal number. Favored packs are skipped
			// here because the favored pass above already placed them, with the sale marker.
			if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Key)))
			{
				AnimationPackage animationPackage = pair.Value;
				GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
				tile.name = animationPackage.id;
				tile.transform.parent = this.centerExpScorllView.transform;
				tile.transform.localScale = Vector3.one;
				tile.transform.localEulerAngles = Vector3.zero;
				tile.transform.localPosition = this.GetExpItem(slot);
				slot++;
				tile.SetActive(true);
				tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickShopExpressionPackage);
				tile.transform.FindChild("LockSprite").gameObject.SetActive(true);
				this.tempExpList.Add(tile);
				if (animationPackage.isActive)
				{
					tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_gif";
					tile.transform.FindChild("isActive").gameObject.SetActive(false);
				}
				else
				{
					tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_png";
					tile.transform.FindChild("isActive").gameObject.SetActive(true);
				}
				ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
				expItem.root = tile;
				expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
				expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
				expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
				this.expItemList.Add(expItem);
				if (animationPackage != null)
				{
					this.LoadSprite(expItem.fgSprite, animationPackage.PackAgeIconAtlas, animationPackage.PackAgeIcon);
					expItem.fgSprite.SetDimensions(160, 160);
					expItem.fgSprite.transform.localPosition = new Vector3(10f, -10f, 0f);
				}
			}
		}
		foreach (KeyValuePair<string, AnimationPackage> pair in AnimationPackage.DicTokenAnimationPackage)
		{
			if (!UserInfo.GetUserInfo.favoredList.Contains(uint.Parse(pair.Key)))
			{
				AnimationPackage animationPackage = pair.Value;
				GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
				tile.name = animationPackage.id;
				tile.transform.parent = this.centerExpScorllView.transform;
				tile.transform.localScale = Vector3.one;
				tile.transform.localEulerAngles = Vector3.zero;
				tile.transform.localPosition = this.GetExpItem(slot);
				slot++;
				tile.SetActive(true);
				tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickShopExpressionPackage);
				tile.transform.FindChild("LockSprite").gameObject.SetActive(true);
				this.tempExpList.Add(tile);
				if (animationPackage.isActive)
				{
					tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_gif";
					tile.transform.FindChild("isActive").gameObject.SetActive(false);
				}
				else
				{
					tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_png";
					tile.transform.FindChild("isActive").gameObject.SetActive(true);
				}
				ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
				expItem.root = tile;
				expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
				expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
				expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
				this.expItemList.Add(expItem);
				if (animationPackage != null)
				{
					this.LoadSprite(expItem.fgSprite, animationPackage.PackAgeIconAtlas, animationPackage.PackAgeIcon);
					expItem.fgSprite.SetDimensions(160, 160);
					expItem.fgSprite.transform.localPosition = new Vector3(10f, -10f, 0f);
				}
			}
		}
		foreach (KeyValuePair<uint, IActionAnimation> pair in this.actionShopList)
		{
			// Favored shop actions are excluded the same way, and the 11111 expression id filter
			// applies here too.
			if (!UserInfo.GetUserInfo.favoredList.Contains(pair.Key) && pair.Value.ExpressionId != 11111u)
			{
				IActionAnimation actionAnimation = pair.Value;
				GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
				tile.name = actionAnimation.AnimationId.ToString();
				tile.transform.parent = this.centerExpScorllView.transform;
				tile.transform.localScale = Vector3.one;
				tile.transform.localEulerAngles = Vector3.zero;
				tile.transform.localPosition = this.GetExpItem(slot);
				slot++;
				tile.SetActive(true);
				tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickShopExpression);
				tile.transform.FindChild("LockSprite").gameObject.SetActive(true);
				this.tempExpList.Add(tile);
				ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
				expItem.root = tile;
				expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
				expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
				expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
				this.expItemList.Add(expItem);
				if (actionAnimation != null)
				{
					IExpressionAnimation expressionAnimation = ExpressionAnimationConfig.GetExpressionAnimation(actionAnimation.ExpressionId);
					if (expressionAnimation != null)
					{
						this.LoadSprite(expItem.fgSprite, expressionAnimation.IconAtlas, expressionAnimation.IconSpriteName);
						expItem.fgSprite.SetDimensions(160, 160);
						expItem.fgSprite.transform.localPosition = new Vector3(10f, -10f, 0f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the second grid with the animations of one owned pack and keeps that pack in
	/// tempPackage for the detail view, sharing and the camera. The dictionary indexer throws
	/// KeyNotFoundException if packageId is not an owned pack. Its tiles go into tempSecondExpList,
	/// and clicking one goes to OnClickExpression. Because isSecond is now true,
	/// SetShowExpDetailsWindow looks the id up inside tempPackage.
	/// </summary>
	public void CreateSecondExp(string packageId)
	{
		this.isSecond = true;
		this.DeleteAllExp(false);
		int slot = 1;
		this.tempPackage = AnimationPackage.MyDicAnimationPackage[packageId];
		foreach (IActionAnimation actionAnimation in this.tempPackage.AnimationList)
		{
			GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
			tile.name = actionAnimation.AnimationId.ToString();
			tile.transform.parent = this.secondExpScorllView.transform;
			tile.transform.localScale = Vector3.one;
			tile.transform.localEulerAngles = Vector3.zero;
			tile.transform.localPosition = this.GetExpItem(slot);
			slot++;
			tile.SetActive(true);
			tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickExpression);
			this.tempSecondExpList.Add(tile);
			ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
			expItem.root = tile;
			expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
			expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
			expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
			this.expItemList.Add(expItem);
			if (actionAnimation != null)
			{
				IExpressionAnimation expressionAnimation = ExpressionAnimationConfig.GetExpressionAnimation(actionAnimation.ExpressionId);
				if (expressionAnimation != null)
				{
					this.LoadSprite(expItem.fgSprite, expressionAnimation.IconAtlas, expressionAnimation.IconSpriteName);
				}
			}
		}
	}

	/// <summary>
	/// Adds one favored shop action tile at grid slot count, showing both the lock and sale
	/// markers. It returns false and creates nothing when theKey is not in itemDic. The tile is
	/// always parented to the main scroll view, whatever tempView is passed.
	/// </summary>
	private bool AddSaleObj(uint theKey, Dictionary<uint, IActionAnimation> itemDic, Transform tempView, int count)
	{
		if (!itemDic.ContainsKey(theKey))
		{
			return false;
		}
		IActionAnimation actionAnimation = itemDic[theKey];
		GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
		tile.name = actionAnimation.AnimationId.ToString();
		tile.transform.parent = this.centerExpScorllView.transform;
		tile.transform.localScale = Vector3.one;
		tile.transform.localEulerAngles = Vector3.zero;
		tile.transform.localPosition = this.GetExpItem(count);
		tile.SetActive(true);
		tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickShopExpression);
		tile.transform.FindChild("LockSprite").gameObject.SetActive(true);
		tile.transform.FindChild("sale").gameObject.SetActive(true);
		tile.transform.FindChild("sale").gameObject.GetComponent<UISprite>().MakePixelPerfect();
		this.tempExpList.Add(tile);
		ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
		expItem.root = tile;
		expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
		expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
		expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
		this.expItemList.Add(expItem);
		if (actionAnimation != null)
		{
			IExpressionAnimation expressionAnimation = ExpressionAnimationConfig.GetExpressionAnimation(actionAnimation.ExpressionId);
			if (expressionAnimation != null)
			{
				this.LoadSprite(expItem.fgSprite, expressionAnimation.IconAtlas, expressionAnimation.IconSpriteName);
				expItem.fgSprite.SetDimensions(160, 160);
				expItem.fgSprite.transform.localPosition = new Vector3(10f, -10f, 0f);
			}
		}
		return true;
	}

	/// <summary>
	/// Same as AddSaleObj, but for packs, whose dictionaries are keyed by the id's decimal string.
	/// For example, theKey 42 is looked up as "42".
	/// </summary>
	private bool AddSaleObjPackage(uint theKey, Dictionary<string, AnimationPackage> itemDic, Transform tempView, int count)
	{
		string key = theKey.ToString();
		if (!itemDic.ContainsKey(key))
		{
			return false;
		}
		AnimationPackage animationPackage = itemDic[key];
		GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
		tile.name = animationPackage.id;
		tile.transform.parent = this.centerExpScorllView.transform;
		tile.transform.localScale = Vector3.one;
		tile.transform.localEulerAngles = Vector3.zero;
		tile.transform.localPosition = this.GetExpItem(count);
		tile.SetActive(true);
		tile.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnClickShopExpressionPackage);
		tile.transform.FindChild("LockSprite").gameObject.SetActive(true);
		tile.transform.FindChild("sale").gameObject.SetActive(true);
		tile.transform.FindChild("sale").gameObject.GetComponent<UISprite>().MakePixelPerfect();
		this.tempExpList.Add(tile);
		if (animationPackage.isActive)
		{
			tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_gif";
			tile.transform.FindChild("isActive").gameObject.SetActive(false);
		}
		else
		{
			tile.transform.FindChild("isActive").gameObject.GetComponent<UISprite>().spriteName = "bq_icon_png";
			tile.transform.FindChild("isActive").gameObject.SetActive(true);
		}
		ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
		expItem.root = tile;
		expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
		expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
		expItem.type = ExpressionNewWindow.ExpItemType.EIT_EXP;
		this.expItemList.Add(expItem);
		if (animationPackage != null)
		{
			this.LoadSprite(expItem.fgSprite, animationPackage.PackAgeIconAtlas, animationPackage.PackAgeIcon);
			expItem.fgSprite.SetDimensions(160, 160);
			expItem.fgSprite.transform.localPosition = new Vector3(10f, -10f, 0f);
		}
		return true;
	}

	/// <summary>
	/// DestroyImmediate removes the old tiles at once rather than at the end of the frame, so the
	/// rebuild that follows never shares the scroll view with the tiles it replaces.
	/// </summary>
	private void DeleteAllExp(bool isMain)
	{
		if (isMain)
		{
			foreach (GameObject obj in this.tempExpList)
			{
				NGUITools.DestroyImmediate(obj);
			}
			this.tempExpList.Clear();
		}
		else
		{
			foreach (GameObject obj in this.tempSecondExpList)
			{
				NGUITools.DestroyImmediate(obj);
			}
			this.tempSecondExpList.Clear();
		}
	}

	/// <summary>
	/// Builds a single tile named "shop" in grid slot 1 with type EIT_SHOP. The tile is not added
	/// to tempExpList, so DeleteAllExp never destroys it. OnClickExpression treats a control named
	/// "shop" as a jump to the shop state.
	/// </summary>
	public void CreatShopItem()
	{
		GameObject tile = UnityEngine.Object.Instantiate(this.tempExpItemObject) as GameObject;
		tile.transform.parent = this.centerExpScorllView.transform;
		tile.transform.localScale = Vector3.one;
		tile.transform.localEulerAngles = Vector3.zero;
		tile.transform.localPosition = this.GetExpItem(1);
		tile.SetActive(true);
		tile.name = "shop";
		ExpressionNewWindow.ExpItem expItem = new ExpressionNewWindow.ExpItem();
		expItem.root = tile;
		expItem.bgSprite = tile.transform.FindChild("BGSprite").GetComponent<UISprite>();
		expItem.fgSprite = tile.transform.FindChild("FGSprite").GetComponent<UISprite>();
		expItem.fgSprite.width = 140;
		expItem.fgSprite.height = 124;
		expItem.fgSprite.gameObject.transform.localPosition = new Vector3(20f, -30f, 0f);
		expItem.type = ExpressionNewWindow.ExpItemType.EIT_SHOP;
		this.expItemList.Add(expItem);
	}

	/// <summary>
	/// Maps a 1-based slot number to a position in a three-column grid with rows 200 units apart,
	/// going downward. Slot 1 gives (-294, 0), slot 2 gives (-90, 0) and slot 3 gives (114, 0).
	/// Slot 4 starts the next row at (-294, -200). Multiples of 3 use number / 3 - 1 for the row,
	/// so slot 6 stays on the second row at (114, -200).
	/// </summary>
	private Vector3 GetExpItem(int number)
	{
		Vector3 position = Vector3.zero;
		if (number % 3 == 0)
		{
			position.x = 114f;
			position.y = (float)(number / 3 - 1) * -200f;
		}
		else if (number % 3 == 1)
		{
			position.x = -294f;
			position.y = (float)(number / 3) * -200f;
		}
		else if (number % 3 == 2)
		{
			position.x = -90f;
			position.y = (float)(number / 3) * -200f;
		}
		return position;
	}

	/// <summary>
	/// Any other control is treated as an owned animation. The collider buttons are re-enabled
	/// before the detail view opens, because a share call may have left them disabled.
	/// </summary>
	public void OnClickExpression(GameObject control)
	{
		if (control.name == "shop" || control.transform.parent.name == "Shop")
		{
			ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Shop);
			return;
		}
		this.SetAllButtonEnable();
		this.SetShowExpDetailsWindow(true, control);
	}

	/// <summary>
	/// The second grid is built from the clicked tile's name, which is the pack id. The back button
	/// is pointed at OnClickSecondBack, so back returns to the main grid rather than leaving the
	/// screen.
	/// </summary>
	public void OnClickExpressionPackage(GameObject control)
	{
		this.mainObject.SetActive(false);
		this.secondObject.SetActive(true);
		this.CreateSecondExp(control.name);
		WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.OnClickSecondBack);
	}

	/// <summary>
	/// Rebuilds the whole main grid rather than just showing it again, so any ownership changed
	/// while the pack view was open shows up in the grid.
	/// </summary>
	public void OnClickSecondBack()
	{
		this.mainObject.SetActive(true);
		this.secondObject.SetActive(false);
		this.CreateAllExp();
		WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.OnClickBack);
	}

	/// <summary>
	/// Opens the purchase panel for one shop action. It creates a preview role copied field by
	/// field from the selected role into a new UserRole, so the preview gets its own UserRole
	/// object. With no roles, the preview gets a blank UserRole. The preview plays the default
	/// animation at once, and the chosen one follows after a short delay.
	/// </summary>
	public void OnClickShopExpression(GameObject control)
	{
		this.DisplayMoney(true);
		this.tempSetButton.OnClickSureBuyMoney1 = new UIEventListener.VoidDelegate(this.SureBuy);
		this.tempSetButton.OnClickSureBuyMoney2 = new UIEventListener.VoidDelegate(this.SureBuy);
		this.tempSetButton.OnClickSureBuyOtherMoeny2 = new UIEventListener.VoidDelegate(this.SureOtherMoneyBuy);
		this.tempShowRole = (UnityEngine.Object.Instantiate(this.DisplayRolePrefab) as GameObject);
		this.tempShowRole.transform.parent = this.DisplayRoleParent;
		this.tempShowRole.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		this.tempShowRole.transform.localEulerAngles = Vector3.zero;
		this.tempShowRole.transform.localPosition = Vector3.zero;
		this.tempShowRole.gameObject.SetActive(true);
		IRole previewRole = this.tempShowRole.GetComponent<IRole>();
		UserRole userRole = new UserRole();
		UserRole selectedRole = new UserRole();
		// The tile name is both the purchase id and, parsed below as uint, the animation id. A
		// name that is not a number throws from uint.Parse.
		this.tempBuyExpriessionId = control.name;
		if (RoleManager.sInstance.GetRoleList().Count != 0)
		{
			selectedRole = RoleManager.sInstance.CurrentSelectRole;
			userRole.Id = selectedRole.Id;
			userRole.Name = selectedRole.Name;
			userRole.Sex = selectedRole.Sex;
			userRole.FaceItem = selectedRole.FaceItem;
			userRole.HairItem = selectedRole.HairItem;
			userRole.EyebrowItem = selectedRole.EyebrowItem;
			userRole.EyeItem = selectedRole.EyeItem;
			userRole.NoseItem = selectedRole.NoseItem;
			userRole.MouthItem = selectedRole.MouthItem;
			userRole.FeaturesItem = selectedRole.FeaturesItem;
			userRole.GlassesItem = selectedRole.GlassesItem;
			userRole.UpperClothesItem = selectedRole.UpperClothesItem;
			userRole.LowerClothesItem = selectedRole.LowerClothesItem;
			userRole.ShoesItem = selectedRole.ShoesItem;
			userRole.SkinColorItem = selectedRole.SkinColorItem;
		}
		previewRole.ThisUserRole = userRole;
		previewRole.ChangeSelected();
		previewRole.Play(ActionDefault.ANIMATION_MOREN);
		// Started on CoroutineProvider rather than on this window, so the delayed play belongs to
		// the provider's lifetime.
		CoroutineProvider.sInstance.StartCoroutine(this.MyPlay(previewRole, uint.Parse(control.name)));
		this.tempSetButton.SetMoney(ActionAnimationConfig.GetActionAnimation(uint.Parse(control.name)).Gold.ToString(), false);
		this.DisplayRolePanel.SetActive(true);
	}

	/// <summary>
	/// Looks the pack up first among gold packs and then among token packs. If it is in neither, it
	/// returns right after the balance panel has been shown. A token pack sets isTokenPackage, which
	/// selects the two-price display.
	/// </summary>
	public void OnClickShopExpressionPackage(GameObject control)
	{
		this.DisplayMoney(true);
		bool isTokenPackage = false;
		if (AnimationPackage.DicAnimationPackage.ContainsKey(control.name))
		{
			this.tempPackage = AnimationPackage.DicAnimationPackage[control.name];
		}
		else
		{
			if (!AnimationPackage.DicTokenAnimationPackage.ContainsKey(control.name))
			{
				return;
			}
			isTokenPackage = true;
			this.tempPackage = AnimationPackage.DicTokenAnimationPackage[control.name];
		}
		this.tempSetPoint.gameObject.SetActive(true);
		// InitPoint gets the pack's animation count, one point per page that SetPackageDisplay can
		// show.
		this.tempSetPoint.InitPoint(this.tempPackage.AnimationList.Count);
		this.tempSetButton.OnClickSureBuyMoney1 = new UIEventListener.VoidDelegate(this.SureBuyPackage);
		this.tempSetButton.OnClickSureBuyMoney2 = new UIEventListener.VoidDelegate(this.SureBuyPackage);
		this.tempSetButton.OnClickSureBuyOtherMoeny2 = new UIEventListener.VoidDelegate(this.SureOtherMoneyBuyPackage);
		this.tempShowRole = (UnityEngine.Object.Instantiate(this.DisplayRolePrefab) as GameObject);
		this.tempShowRole.transform.parent = this.DisplayRoleParent;
		this.tempShowRole.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		this.tempShowRole.transform.localEulerAngles = Vector3.zero;
		this.tempShowRole.transform.localPosition = Vector3.zero;
		this.tempShowRole.gameObject.SetActive(true);
		IRole previewRole = this.tempShowRole.GetComponent<IRole>();
		UserRole userRole = new UserRole();
		UserRole selectedRole = new UserRole();
		this.tempBuyExpriessionId = control.name;
		if (RoleManager.sInstance.GetRoleList().Count != 0)
		{
			selectedRole = RoleManager.sInstance.CurrentSelectRole;
			userRole.Id = selectedRole.Id;
			userRole.Name = selectedRole.Name;
			userRole.Sex = selectedRole.Sex;
			userRole.FaceItem = selectedRole.FaceItem;
			userRole.HairItem = selectedRole.HairItem;
			userRole.EyebrowItem = selectedRole.EyebrowItem;
			userRole.EyeItem = selectedRole.EyeItem;
			userRole.NoseItem = selectedRole.NoseItem;
			userRole.MouthItem = selectedRole.MouthItem;
			userRole.FeaturesItem = selectedRole.FeaturesItem;
			userRole.GlassesItem = selectedRole.GlassesItem;
			userRole.UpperClothesItem = selectedRole.UpperClothesItem;
			userRole.LowerClothesItem = selectedRole.LowerClothesItem;
			userRole.ShoesItem = selectedRole.ShoesItem;
			userRole.SkinColorItem = selectedRole.SkinColorItem;
		}
		previewRole.ThisUserRole = userRole;
		previewRole.ChangeSelected();
		previewRole.Play(ActionDefault.ANIMATION_MOREN);
		// The pack preview starts on the first animation, so AnimationList must hold at least one
		// entry.
		CoroutineProvider.sInstance.StartCoroutine(this.MyPlay(previewRole, this.tempPackage.id, this.tempPackage.AnimationList[0].AnimationId));
		if (isTokenPackage)
		{
			// Token packs show both prices. The third argument is true only when the pack's gold
			// price string is anything other than "0".
			this.tempSetButton.SetMoney(this.tempPackage.gold, this.tempPackage.token, this.tempPackage.gold != "0");
		}
		else
		{
			this.tempSetButton.SetMoney(this.tempPackage.gold, false);
		}
		this.DisplayRolePanel.SetActive(true);
	}

	/// <summary>
	/// Waits three end-of-frame points after the preview has started its default animation, then
	/// switches to the requested one. This gives the freshly instantiated role a few frames before
	/// the change.
	/// </summary>
	private IEnumerator MyPlay(IRole role, uint animationId)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		role.Play(animationId);
		yield break;
	}

	/// <summary>
	/// Pack version of MyPlay: the same three-frame delay, then the role plays the animation
	/// through PlayForPackage with the pack id.
	/// </summary>
	private IEnumerator MyPlay(IRole role, string packageId, uint animationId)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		role.PlayForPackage(packageId, animationId);
		yield break;
	}

	/// <summary>
	/// Shows the pack animation at pageIndex. An index outside 0 to AnimationList.Count - 1 is
	/// ignored. The old preview is destroyed immediately, and a new one is built the same way as in
	/// OnClickShopExpressionPackage, so the previous animation's state is not carried over.
	/// </summary>
	public void SetPackageDisplay(int pageIndex)
	{
		if (pageIndex < 0 || pageIndex >= this.tempPackage.AnimationList.Count)
		{
			return;
		}
		NGUITools.DestroyImmediate(this.tempShowRole);
		this.tempShowRole = (UnityEngine.Object.Instantiate(this.DisplayRolePrefab) as GameObject);
		this.tempShowRole.transform.parent = this.DisplayRoleParent;
		this.tempShowRole.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		this.tempShowRole.transform.localEulerAngles = Vector3.zero;
		this.tempShowRole.transform.localPosition = Vector3.zero;
		this.tempShowRole.gameObject.SetActive(true);
		IRole previewRole = this.tempShowRole.GetComponent<IRole>();
		UserRole userRole = new UserRole();
		UserRole selectedRole = new UserRole();
		if (RoleManager.sInstance.GetRoleList().Count != 0)
		{
			selectedRole = RoleManager.sInstance.CurrentSelectRole;
			userRole.Id = selectedRole.Id;
			userRole.Name = selectedRole.Name;
			userRole.Sex = selectedRole.Sex;
			userRole.FaceItem = selectedRole.FaceItem;
			userRole.HairItem = selectedRole.HairItem;
			userRole.EyebrowItem = selectedRole.EyebrowItem;
			userRole.EyeItem = selectedRole.EyeItem;
			userRole.NoseItem = selectedRole.NoseItem;
			userRole.MouthItem = selectedRole.MouthItem;
			userRole.FeaturesItem = selectedRole.FeaturesItem;
			userRole.GlassesItem = selectedRole.GlassesItem;
			userRole.UpperClothesItem = selectedRole.UpperClothesItem;
			userRole.LowerClothesItem = selectedRole.LowerClothesItem;
			userRole.ShoesItem = selectedRole.ShoesItem;
			userRole.SkinColorItem = selectedRole.SkinColorItem;
		}
		previewRole.ThisUserRole = userRole;
		previewRole.ChangeSelected();
		previewRole.Play(ActionDefault.ANIMATION_MOREN);
		CoroutineProvider.sInstance.StartCoroutine(this.MyPlay(previewRole, this.tempPackage.id, this.tempPackage.AnimationList[pageIndex].AnimationId));
	}

	/// <summary>
	/// Each of the four Sure handlers closes the purchase panel and its preview the same way. They
	/// differ only in the isPackage value, which OnBuySuccess reads later to choose the dictionary,
	/// and in which request they send.
	/// </summary>
	public void SureBuy(GameObject go)
	{
		this.isPackage = false;
		this.DisplayMoney(false);
		this.tempSetPoint.OverSelf();
		NGUITools.Destroy(this.tempShowRole);
		this.DisplayRolePanel.SetActive(false);
		// The flag is set true here and then set false again by the confirm call, after the
		// loading window has been shown.
		WindowManager.sInstance.haveInfoWindow = true;
		this.OnClickConfirmBuy();
	}

	public void SureBuyPackage(GameObject go)
	{
		this.isPackage = true;
		this.DisplayMoney(false);
		this.tempSetPoint.OverSelf();
		NGUITools.Destroy(this.tempShowRole);
		this.DisplayRolePanel.SetActive(false);
		WindowManager.sInstance.haveInfoWindow = true;
		this.OnClickConfirmBuyPackage();
	}

	public void SureOtherMoneyBuy(GameObject go)
	{
		this.isPackage = false;
		this.DisplayMoney(false);
		this.tempSetPoint.OverSelf();
		NGUITools.Destroy(this.tempShowRole);
		this.DisplayRolePanel.SetActive(false);
		WindowManager.sInstance.haveInfoWindow = true;
		this.OnClickConfirmOtherMoneyBuy();
	}

	public void SureOtherMoneyBuyPackage(GameObject go)
	{
		this.isPackage = true;
		this.DisplayMoney(false);
		this.tempSetPoint.OverSelf();
		NGUITools.Destroy(this.tempShowRole);
		this.DisplayRolePanel.SetActive(false);
		WindowManager.sInstance.haveInfoWindow = true;
		this.OnClickConfirmOtherMoneyBuyPackage();
	}

	/// <summary>
	/// Closes the panel and destroys the preview without sending any request. isPackage and
	/// tempBuyExpriessionId keep their last values.
	/// </summary>
	public void CancelBuy(GameObject go)
	{
		this.DisplayMoney(false);
		this.tempSetPoint.OverSelf();
		NGUITools.Destroy(this.tempShowRole);
		this.DisplayRolePanel.SetActive(false);
		WindowManager.sInstance.haveInfoWindow = true;
	}

	public void OnClickConfirmBuy()
	{
		Debug.Log("点了一次购买物品");
		WindowManager.sInstance.Show("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = false;
		// Sends the item purchase, passing the expression goods type as a decimal string and the
		// stored tile id. The reply is not handled in this method.
		GetServerDataControler.GDC.BuyItemByID(base.gameObject, ((int)ShopWindow.GoodsType.GT_Expression).ToString(), this.tempBuyExpriessionId);
	}

	public void OnClickConfirmOtherMoneyBuy()
	{
		Debug.Log("点了一次购买物品");
		WindowManager.sInstance.Show("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = false;
		// Token purchase of a single action. The argument order differs from BuyItemByID: the id
		// comes before the goods type.
		GetServerDataControler.GDC.BuyItemWithToken(base.gameObject, this.tempBuyExpriessionId, ((int)ShopWindow.GoodsType.GT_Expression).ToString());
	}

	public void OnClickConfirmBuyPackage()
	{
		Debug.Log("点了一次购买动画包");
		WindowManager.sInstance.Show("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = false;
		GetServerDataControler.GDC.BuyAnimationPackAgeByID(base.gameObject, this.tempBuyExpriessionId);
	}

	public void OnClickConfirmOtherMoneyBuyPackage()
	{
		Debug.Log("点了一次购买动画包");
		WindowManager.sInstance.Show("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = false;
		// Token purchase of a pack uses the same token call as single items, but with the pack
		// goods type.
		GetServerDataControler.GDC.BuyItemWithToken(base.gameObject, this.tempBuyExpriessionId, ((int)ShopWindow.GoodsType.GT_Pekage).ToString());
	}

	/// <summary>
	/// Uses isPackage to move the bought id into the user's packs or the user's actions. It then
	/// rebuilds the main grid from the dictionaries so the grid reflects the move, and shows a
	/// prompt. The action id is parsed with uint.Parse, so a single-item purchase needs a numeric
	/// id.
	/// </summary>
	public void OnBuySuccess()
	{
		if (this.isPackage)
		{
			AnimationPackage.MoveToUserDic(this.tempBuyExpriessionId);
		}
		else
		{
			ActionAnimationConfig.MoveItemToUser(uint.Parse(this.tempBuyExpriessionId));
		}
		this.CreateAllExp();
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = true;
		WindowManager.sInstance.Show("PromptBoxWindow", base.gameObject, string.Empty, "info_0032", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
	}

	public void OnBueFail()
	{
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = true;
		WindowManager.sInstance.Show("PromptBoxWindow", base.gameObject, string.Empty, "info_0031", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// Runs after the role has been paged. It updates the name label and rebuilds the full-body
	/// role and the share previews for the newly selected role.
	/// </summary>
	private void ChangeRole()
	{
		this.roleNameLabel.text = this.currentShowRole.Name;
		this.OnToggleRoleDetails();
	}

	/// <summary>
	/// Shows or hides the detail view. In either case it points the back button at
	/// OnClickRoleDetailsBack, stops the share previews and cancels any pending
	/// InvokePlayLoopShareAni. Showing creates new whole-body and half-body roles from their
	/// templates. Hiding returns to whichever grid isSecond names and destroys both roles.
	/// </summary>
	public void SetShowExpDetailsWindow(bool isShow, GameObject control)
	{
		WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.OnClickRoleDetailsBack);
		this.MyStopAnimation();
		base.CancelInvoke("InvokePlayLoopShareAni");
		if (isShow)
		{
			this.mainObject.SetActive(false);
			this.secondObject.SetActive(false);
			this.shareObject.SetActive(true);
			this.wholeRole = (UnityEngine.Object.Instantiate(this.tempWholeRole) as GameObject);
			this.wholeRole.transform.parent = this.wholeBodyRoleObject.transform;
			this.wholeRole.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
			this.wholeRole.transform.localEulerAngles = Vector3.zero;
			this.wholeRole.transform.localPosition = Vector3.zero;
			this.wholeRole.gameObject.SetActive(true);
			this.halfRole = (UnityEngine.Object.Instantiate(this.temphalfRole) as GameObject);
			this.halfRole.transform.parent = this.halfBodyRoleObject.transform;
			this.halfRole.transform.localScale = new Vector3(2f, 2f, 1f);
			this.halfRole.transform.localEulerAngles = Vector3.zero;
			this.halfRole.transform.localPosition = Vector3.zero;
			this.halfRole.gameObject.SetActive(true);
			this.halfBodyRole = this.halfRole.GetComponent<IRole>();
			this.wholeBodyRole = this.wholeRole.GetComponent<IRole>();
			if (control != null)
			{
				// Convert.ToUInt32 throws if the tile name is not numeric, so only animation tiles
				// can reach this branch.
				uint theActionId = Convert.ToUInt32(control.name);
				this.tempIAct = null;
				if (this.isSecond)
				{
					bool notInPackage = true;
					foreach (IActionAnimation actionAnimation in this.tempPackage.AnimationList)
					{
						if (actionAnimation.AnimationId == theActionId)
						{
							this.tempIAct = actionAnimation;
							notInPackage = false;
							break;
						}
					}
					// In pack mode an id that is not in the open pack returns early. The detail
					// view stays shown, with roles created but nothing played.
					if (notInPackage)
					{
						return;
					}
				}
				else
				{
					this.tempIAct = ActionAnimationConfig.GetActionAnimation(theActionId);
				}
				// The id is stored even when no animation was found. Sharing and the camera read
				// wholeCurrentAniId rather than tempIAct.
				this.wholeCurrentAniId = Convert.ToUInt32(control.name);
				if (this.tempIAct != null)
				{
					this.currentShowRole = RoleManager.sInstance.CurrentSelectRole;
					this.roleNameLabel.text = RoleManager.sInstance.CurrentSelectRole.Name;
					if (this.wholeBodyRole != null)
					{
						this.halfBodyRoleObject.SetActive(false);
						this.wholeBodyRoleObject.SetActive(true);
						this.wholeBodyRole.ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
						this.wholeBodyRole.ChangeSelected();
						if (this.wholeBodyRole != null)
						{
							this.wholeBodyRole.Play(this.tempIAct);
						}
					}
				}
			}
		}
		else
		{
			if (this.isSecond)
			{
				this.secondObject.SetActive(true);
			}
			else
			{
				this.mainObject.SetActive(true);
			}
			this.halfBodyRoleObject.SetActive(false);
			this.wholeBodyRoleObject.SetActive(true);
			NGUITools.DestroyImmediate(this.wholeRole);
			NGUITools.DestroyImmediate(this.halfRole);
			this.shareObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the back button and replays tempIAct on the full-body role. Which branch runs depends
	/// on currentShowTab and the half-body role, but both branches play on wholeBodyRole.
	/// </summary>
	private void InvokePlayLoopShareAni()
	{
		this.backButton.SetActive(true);
		if (this.currentShowTab == this.wholeBodySprite.gameObject)
		{
			if (this.wholeBodyRole != null)
			{
				this.wholeBodyRole.Play(this.tempIAct);
			}
		}
		else if (this.halfBodyRole != null)
		{
			this.wholeBodyRole.Play(this.tempIAct);
		}
	}

	/// <summary>
	/// The second MyStopAnimation call inside SetShowExpDetailsWindow does nothing more. The back
	/// button is reassigned after SetShowExpDetailsWindow because that method points it back at
	/// this handler.
	/// </summary>
	public void OnClickRoleDetailsBack()
	{
		this.MyStopAnimation();
		this.SetShowExpDetailsWindow(false, null);
		if (this.isSecond)
		{
			WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.OnClickSecondBack);
		}
		else
		{
			WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.OnClickBack);
		}
	}

	public void OnClickLeftPage()
	{
		Debug.Log("点击了一次左翻页");
		this.UpdateCurrentShowRole(ExpressionNewWindow.PageDir.PD_LEFT);
	}

	public void OnClickRightPage()
	{
		Debug.Log("点击了一次右翻页");
		this.UpdateCurrentShowRole(ExpressionNewWindow.PageDir.PD_RIGHT);
	}

	/// <summary>
	/// Steps through roleList, using == to find currentShowRole. PD_LEFT moves to the next role and
	/// PD_RIGHT to the previous one, wrapping at both ends. For example, with three roles and the
	/// current one at index 2, PD_LEFT selects index 0. If the current role is not in the list,
	/// nothing changes. A match also updates RoleManager's CurrentSelectRole and rebuilds the
	/// display.
	/// </summary>
	private void UpdateCurrentShowRole(ExpressionNewWindow.PageDir pd)
	{
		if (pd == ExpressionNewWindow.PageDir.PD_LEFT)
		{
			for (int i = 0; i < this.roleList.Count; i++)
			{
				if (this.currentShowRole == this.roleList[i])
				{
					if (i == this.roleList.Count - 1)
					{
						this.currentShowRole = this.roleList[0];
					}
					else
					{
						this.currentShowRole = this.roleList[++i];
					}
					RoleManager.sInstance.CurrentSelectRole = this.currentShowRole;
					this.ChangeRole();
					break;
				}
			}
		}
		else if (pd == ExpressionNewWindow.PageDir.PD_RIGHT)
		{
			for (int j = 0; j < this.roleList.Count; j++)
			{
				if (this.currentShowRole == this.roleList[j])
				{
					if (j == 0)
					{
						this.currentShowRole = this.roleList[this.roleList.Count - 1];
					}
					else
					{
						this.currentShowRole = this.roleList[--j];
					}
					RoleManager.sInstance.CurrentSelectRole = this.currentShowRole;
					this.ChangeRole();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Inside an open pack whose isActive is false, the choice panel is skipped and a single-image
	/// share starts directly. In every other case the choice panel opens with its two previews.
	/// </summary>
	public void OnClickShare()
	{
		Debug.Log("点击了分享");
		bool offerChoice = true;
		if (this.isSecond && this.tempPackage != null && !this.tempPackage.isActive)
		{
			offerChoice = false;
		}
		if (offerChoice)
		{
			this.ShareChoosePanel.SetActive(true);
			this.MyPlayAnimation();
		}
		else
		{
			this.ShareAPNG();
		}
	}

	/// <summary>
	/// Disables every button and shows the wait label, then hands the role and animation id to
	/// ScreenshotManager for a single-image capture. In pack mode it also passes the resolved
	/// tempIAct. The share metadata fields are filled after the capture call returns.
	/// </summary>
	public void ShareAPNG()
	{
		this.SetAllButtonDisable();
		UserInfo.GetUserInfo.ActionAnimationId = this.wholeCurrentAniId;
		ScreenshotManager.sInstance.SetRole(this.wholeBodyRole);
		ScreenshotManager.sInstance.SetAnimationId(this.wholeCurrentAniId);
		if (this.isSecond)
		{
			ScreenshotManager.sInstance.AnimationScreenShotOneImage(base.gameObject, this.tempIAct);
		}
		else
		{
			ScreenshotManager.sInstance.AnimationScreenShotOneImage(base.gameObject);
		}
		ScreenshotManager.sInstance.share_role_id = RoleManager.sInstance.CurrentSelectRole.Id;
		ScreenshotManager.sInstance.share_source = "1";
		ScreenshotManager.sInstance.share_animation_id = UserInfo.GetUserInfo.ActionAnimationId.ToString();
	}

	/// <summary>
	/// Same sequence as ShareAPNG, but it calls the multi-frame AnimationScreenShot instead of the
	/// single-image capture.
	/// </summary>
	public void ShareAGIF()
	{
		this.SetAllButtonDisable();
		UserInfo.GetUserInfo.ActionAnimationId = this.wholeCurrentAniId;
		ScreenshotManager.sInstance.SetRole(this.wholeBodyRole);
		ScreenshotManager.sInstance.SetAnimationId(this.wholeCurrentAniId);
		if (this.isSecond)
		{
			ScreenshotManager.sInstance.AnimationScreenShot(base.gameObject, this.tempIAct);
		}
		else
		{
			ScreenshotManager.sInstance.AnimationScreenShot(base.gameObject);
		}
		ScreenshotManager.sInstance.share_role_id = RoleManager.sInstance.CurrentSelectRole.Id;
		ScreenshotManager.sInstance.share_source = "1";
		ScreenshotManager.sInstance.share_animation_id = UserInfo.GetUserInfo.ActionAnimationId.ToString();
	}

	/// <summary>
	/// Restores the buttons that SetAllButtonDisable turned off, except that the camera button
	/// stays off on the Windows player. HalfButtonCollider is not touched by either method.
	/// </summary>
	public void SetAllButtonEnable()
	{
		this.BackButtonCollider.enabled = true;
		if (Application.platform != RuntimePlatform.WindowsPlayer)
		{
			this.CameraButtonCollider.enabled = true;
		}
		this.AllButtonCollider.enabled = true;
		this.ShareButtonCollider.enabled = true;
		this.LeftRoleButtonCollider.enabled = true;
		this.RightRoleButtonCollider.enabled = true;
		this.WaitInfoLable.SetActive(false);
	}

	public void SetAllButtonDisable()
	{
		this.ShareChoosePanel.SetActive(false);
		this.BackButtonCollider.enabled = false;
		this.CameraButtonCollider.enabled = false;
		this.AllButtonCollider.enabled = false;
		this.ShareButtonCollider.enabled = false;
		this.LeftRoleButtonCollider.enabled = false;
		this.RightRoleButtonCollider.enabled = false;
		this.WaitInfoLable.SetActive(true);
	}

	/// <summary>
	/// Only runs on the listed platforms. It records the scene, the animation and, if the animation
	/// belongs to a pack, that pack's id, and then switches the application state to the cut-screen
	/// state.
	/// </summary>
	public void OnClickCamera()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			ScreenshotManager.sInstance.BeforeCameraSceneClean();
			UserInfo.GetUserInfo.theSceneId = 1u;
			UserInfo.GetUserInfo.ActionAnimationId = this.wholeCurrentAniId;
			bool isPlayPackageAnimation = false;
			// Records whether the current animation belongs to an owned pack or a token pack, and
			// which one. Inside a pack only the open pack matches, so another pack with the same
			// animation id does not overwrite ActionPackageId.
			foreach (KeyValuePair<string, AnimationPackage> pair in AnimationPackage.MyDicAnimationPackage)
			{
				// The break leaves only the inner loop. Outside pack mode every owned pack is
				// checked, so if several contain the animation, the last one enumerated sets
				// ActionPackageId.
				foreach (IActionAnimation actionAnimation in pair.Value.AnimationList)
				{
					if (actionAnimation.AnimationId == this.wholeCurrentAniId && (!this.isSecond || pair.Value == this.tempPackage))
					{
						isPlayPackageAnimation = true;
						UserInfo.GetUserInfo.ActionPackageId = uint.Parse(pair.Value.id);
						break;
					}
				}
			}
			// Token packs are checked only when no owned pack matched. Here too the last matching
			// pack wins. If nothing matches, ActionPackageId keeps its previous value and the flag
			// is false.
			if (!isPlayPackageAnimation)
			{
				foreach (KeyValuePair<string, AnimationPackage> pair in AnimationPackage.DicTokenAnimationPackage)
				{
					foreach (IActionAnimation actionAnimation in pair.Value.AnimationList)
					{
						if (actionAnimation.AnimationId == this.wholeCurrentAniId)
						{
							isPlayPackageAnimation = true;
							UserInfo.GetUserInfo.ActionPackageId = uint.Parse(pair.Value.id);
							break;
						}
					}
				}
			}
			UserInfo.GetUserInfo.isPlayPackageAnimation = isPlayPackageAnimation;
			ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_AndroidCutScreen);
		}
	}

	/// <summary>
	/// Shows the background sprites, switches the visible role panel to soft clipping and then
	/// activates the expression camera.
	/// </summary>
	private void InvokeGoCamera()
	{
		this.backgroundSprite.gameObject.SetActive(true);
		this.pageBackground.gameObject.SetActive(true);
		if (this.halfBodyRoleObject.activeSelf)
		{
			(this.halfBodyRoleObject.GetComponent("UIPanel") as UIPanel).clipping = UIDrawCall.Clipping.SoftClip;
		}
		else
		{
			(this.wholeBodyRoleObject.GetComponent("UIPanel") as UIPanel).clipping = UIDrawCall.Clipping.SoftClip;
		}
		PhoneCameraManager.sInstance.ActivateExpressionCamera();
	}

	public void OnClickBack()
	{
		Debug.Log("点击了返回");
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old role is still there for the rest of
	/// this frame while the new one is built for CurrentSelectRole. The share previews are rebuilt
	/// afterward, but they only play if the choice panel is open.
	/// </summary>
	public void OnToggleRoleDetails()
	{
		if (this.wholeRole != null)
		{
			UnityEngine.Object.Destroy(this.wholeRole);
		}
		this.wholeBodySprite.spriteName = "bq_b_qall";
		this.wholeRole = (UnityEngine.Object.Instantiate(this.tempWholeRole) as GameObject);
		this.wholeRole.transform.parent = this.wholeBodyRoleObject.transform;
		this.wholeRole.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
		this.wholeRole.transform.localEulerAngles = Vector3.zero;
		this.wholeRole.transform.localPosition = Vector3.zero;
		this.wholeRole.gameObject.SetActive(true);
		this.wholeBodyRole = this.wholeRole.GetComponent<IRole>();
		this.wholeBodyRoleObject.SetActive(true);
		this.halfBodyRoleObject.SetActive(false);
		this.wholeBodyRole.ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
		this.wholeBodyRole.ChangeSelected();
		if (this.wholeBodyRole != null)
		{
			this.wholeBodyRole.Play(this.tempIAct);
		}
		this.MyPlayAnimation();
	}

	/// <summary>
	/// Sets a sprite on changeObject, loading its atlas only when needed. If the current atlas
	/// already has the requested name, only the sprite name changes, and an empty sprite name is
	/// logged as an error instead. If not, it loads a prefab from Resources at IconAtlasResources +
	/// atlasName + "/" + atlasName; atlasName "Foo" gives the prefix followed by "Foo/Foo". The
	/// sprite is assigned only if that prefab has a UIAtlas, so a failed load leaves the sprite
	/// unchanged.
	/// </summary>
	public void LoadSprite(UISprite changeObject, string atlasName, string spriteName)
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
					GameObject atlasObject = Resources.Load(GlobalSetting.IconAtlasResources + atlasName + "/" + atlasName, typeof(GameObject)) as GameObject;
					if (atlasObject != null)
					{
						UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
						if (atlas != null)
						{
							changeObject.atlas = atlas;
							changeObject.spriteName = spriteName;
							changeObject.MakePixelPerfect();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// While a purchase panel is open, the title is replaced by the user's current gold and token
	/// balances, read when the panel opens. Hiding brings the title back and hides the balance
	/// group, which is the labels' parent object.
	/// </summary>
	private void DisplayMoney(bool isDisplay)
	{
		if (isDisplay)
		{
			this.titleLabel.gameObject.SetActive(false);
			this.moneyLabel.text = UserInfo.GetUserInfo.Gold.ToString();
			this.tokenLabel.text = UserInfo.GetUserInfo.Gold_token.ToString();
			this.moneyLabel.gameObject.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			this.titleLabel.gameObject.SetActive(true);
			this.moneyLabel.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Template for every grid tile. Each copy is expected to have BGSprite, FGSprite, isActive,
	/// LockSprite and sale children, which the builders look up by name.
	/// </summary>
	public GameObject tempExpItemObject;

	public UILabel roleNameLabel;

	public GameObject mainObject;

	public GameObject shareObject;

	public GameObject secondObject;

	public UIScrollView centerExpScorllView;

	public UIScrollView secondExpScorllView;

	public GameObject wholeBodyRoleObject;

	public GameObject halfBodyRoleObject;

	public UISprite wholeBodySprite;

	public UISprite halfBodySprite;

	public UITexture backgroundSprite;

	public UISprite pageBackground;

	public GameObject tempWholeRole;

	public GameObject temphalfRole;

	public GameObject backButton;

	public GameObject ShareChoosePanel;

	private IRole ShareButtonRoleL;

	private IRole ShareButtonRoleR;

	public GameObject tempShareRole;

	public GameObject ShareRoleParentL;

	public GameObject ShareRoleParentR;

	public GameObject RectSpriteTR;

	public GameObject RectSpriteBL;

	public GameObject WhiteSprite;

	public GameObject backgroundImage;

	public UIPanel ContentPanel;

	private IRole halfBodyRole;

	private IRole wholeBodyRole;

	private GameObject halfRole;

	private GameObject wholeRole;

	/// <summary>
	/// Loaded once in Start. UpdateCurrentShowRole pages through it.
	/// </summary>
	private List<UserRole> roleList;

	public BoxCollider BackButtonCollider;

	public BoxCollider CameraButtonCollider;

	public BoxCollider AllButtonCollider;

	public BoxCollider HalfButtonCollider;

	public BoxCollider ShareButtonCollider;

	public BoxCollider LeftRoleButtonCollider;

	public BoxCollider RightRoleButtonCollider;

	public GameObject DisplayRolePrefab;

	public Transform DisplayRoleParent;

	public GameObject DisplayRolePanelPrefab;

	public Transform DisplayRolePanelParent;

	public GameObject WaitInfoLable;

	public GameObject titleLabel;

	public UILabel moneyLabel;

	public UILabel tokenLabel;

	/// <summary>
	/// The role shown in the detail view. Paging uses it to find its place in roleList.
	/// </summary>
	private UserRole currentShowRole;

	/// <summary>
	/// The purchase preview panel created in InitDisplayPanel. It is shown by the shop click
	/// handlers and hidden by the Sure and Cancel handlers.
	/// </summary>
	private GameObject DisplayRolePanel;

	/// <summary>
	/// The preview role inside the purchase panel. It is replaced on every shop click and every
	/// page change, and destroyed when the panel closes.
	/// </summary>
	private GameObject tempShowRole;

	/// <summary>
	/// The clicked shop tile's name, which is the action or pack id sent in the purchase and used
	/// by OnBuySuccess.
	/// </summary>
	private string tempBuyExpriessionId;

	private SetPoint tempSetPoint;

	/// <summary>
	/// The pack being previewed for purchase or opened in the second grid. Both uses write to this
	/// one field.
	/// </summary>
	private AnimationPackage tempPackage;

	/// <summary>
	/// Set by the Sure handlers. OnBuySuccess reads it to decide whether the bought id is a pack or
	/// a single action.
	/// </summary>
	private bool isPackage;

	/// <summary>
	/// True while the second grid of an owned pack is the current mode. CreateAllExp clears it and
	/// CreateSecondExp sets it.
	/// </summary>
	private bool isSecond;

	/// <summary>
	/// The animation resolved for the detail view, or null if the lookup failed. It is also played
	/// by the share previews and by the role rebuild after paging.
	/// </summary>
	private IActionAnimation tempIAct;

	private GameObject tempRoleL;

	private GameObject tempRoleR;

	private DisplayWidgetSetButton tempSetButton;

	private bool isStaticExpriession;

	/// <summary>
	/// Animation id of the clicked detail tile. Sharing and the camera state read it.
	/// </summary>
	private uint wholeCurrentAniId;

	private GameObject currentShowTab;

	/// <summary>
	/// One entry per tile built, in creation order. It is only cleared in Start, so rebuilds keep
	/// appending to it.
	/// </summary>
	private List<ExpressionNewWindow.ExpItem> expItemList = new List<ExpressionNewWindow.ExpItem>();

	/// <summary>
	/// Actions returned by ActionAnimationConfig.GetExpActionDic, shown as unlocked tiles.
	/// </summary>
	private Dictionary<uint, IActionAnimation> actionList = new Dictionary<uint, IActionAnimation>();

	/// <summary>
	/// Actions returned by ActionAnimationConfig.GetShopAnimationDic, shown as locked tiles that
	/// open the purchase panel.
	/// </summary>
	private Dictionary<uint, IActionAnimation> actionShopList = new Dictionary<uint, IActionAnimation>();

	/// <summary>
	/// Main-grid tiles that DeleteAllExp(true) destroys. The tiles of the second grid are tracked
	/// separately in the list below.
	/// </summary>
	private List<GameObject> tempExpList = new List<GameObject>();

	private List<GameObject> tempSecondExpList = new List<GameObject>();

	/// <summary>
	/// The builders mark every grid tile, packs included, as EIT_EXP. Only the tile made by
	/// CreatShopItem is EIT_SHOP.
	/// </summary>
	public enum ExpItemType
	{
		EIT_SHOP,
		EIT_EXP,
		EIT_EXPPACKAGE
	}

	/// <summary>
	/// Holds the references for one tile: its root object plus its background and foreground
	/// sprites, looked up once when the tile is built.
	/// </summary>
	public class ExpItem
	{
		public GameObject root;

		public UISprite bgSprite;

		public UISprite fgSprite;

		public ExpressionNewWindow.ExpItemType type;
	}

	/// <summary>
	/// PD_LEFT moves to the next role in roleList and PD_RIGHT to the previous one, wrapping at the
	/// ends.
	/// </summary>
	public enum PageDir
	{
		PD_LEFT,
		PD_RIGHT
	}
}
