/*
 * Sends the game's account, role, shop, share, quest and payment requests to a work server, and
 * turns each JSON reply into changes to user state and UI messages. Every request method builds a
 * form whose "type" value matches a case in JsonWork. It starts the upload as a coroutine on
 * CoroutineProvider.sInstance and often stores the calling window in NowWindows. JsonWork branches
 * on that same type string, updates UserInfo, config tables and application state, and uses
 * SendMessage to notify NowWindows or the PisApplication object. ChangeBaseServerIP fills
 * UserInfo.GetUserInfo.WorkServerIP from the login address's reply, and almost every later request
 * posts to that address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Get server data controler.
/// </summary>
public class GetServerDataControler
{
	/// <summary>
	/// The window to notify when the next reply arrives. It holds one value, so a second request
	/// made before the first reply arrives replaces it, and JsonWork then sends both results to the
	/// newer window.
	/// </summary>
	private GameObject NowWindows;
	/// <summary>
	/// The role passed to CreatRoleInfo. Case "7" in JsonWork writes the server-assigned id into
	/// it, so it must still hold that role when the reply is handled.
	/// </summary>
	private IRole NowRole;
	
	/// <summary>
	/// Backing field for GDC, created on first read. The constructor is public, so other instances
	/// can still be made with new.
	/// </summary>
	private static GetServerDataControler gdc;
	private static Dictionary<string,int> bw;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="GetServerDataControler"/> class.
	/// </summary>
	public GetServerDataControler ()
	{
		
	}
		
	/// <summary>
	/// Gets the G dc.
	/// </summary>
	/// <value>
	/// The G dc.
	/// </value>
	public static GetServerDataControler GDC
	{
		get
		{
			// Lazy creation on first access. Later reads return the same object, so NowWindows and
			// NowRole are shared by every caller that goes through GDC.
			if (gdc == null)
			{
				gdc = new GetServerDataControler();
			}
			return gdc;
		}
	}

	/// <summary>
	/// Gets the work IP.
	/// </summary>
	/// <param name='window'>
	/// Window.
	/// </param>
	public void GetWorkIP( GameObject window )
	{
		NowWindows = window;
		// Fetches the update URL with no form data. This method passes its window in but sends no
		// type, so what happens to the reply depends on HttpServerHelper.
		CoroutineProvider.sInstance.StartCoroutine (HttpServerHelper.HSH.Get(GetUpdateUrl()));
	}
	
	/// <summary>
	/// Gets the update URL.
	/// </summary>
	/// <returns>
	/// The update URL.
	/// </returns>
	public string GetUpdateUrl()
	{
		// Builds the query by plain concatenation, with no escaping. For example, a LoginIp of B,
		// build version 1.2 and channel 7 give "B?client_version=1.2&useragentId=7".
		string url = StartConfig.GetStartData("LoginIp")+"?client_version=";
		// Needs a GameObject named PisApplication with a CoroutineProvider on it. If either is
		// missing, this line throws before any URL is returned.
		url += GameObject.Find("PisApplication").gameObject.GetComponent<CoroutineProvider>().buildVersion;
		url += "&useragentId=" + Umeng.Analytics.ChannelId;
		return url;
	}

	/// <summary>
	/// Login the specified windows.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	public void Login(string phoneid,string username,TTYPE ttype,GameObject windows )
	{
		// Type "0" login. When no work server is known yet, the form goes to the update URL
		// through GetNew. Otherwise it is posted straight to the stored work server.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","0");
		post.Add("serial_number",phoneid);
		post.Add("username",username);
		// The TTYPE value is converted to a byte and then to decimal text. An enum value above 255
		// would throw OverflowException here.
		post.Add("platform_type",Convert.ToByte(ttype).ToString());

		Debug.Log (UserInfo.GetUserInfo.WorkServerIP);
		// The choice depends only on whether WorkServerIP is null or empty. ChangeBaseServerIP is
		// what sets it.
		if(string.IsNullOrEmpty(UserInfo.GetUserInfo.WorkServerIP))
		{
			CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.GetNew(GetUpdateUrl(),post));
		}
		else
		{
			CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
		}
	}

	
	/// <summary>
	/// Fails the get true URL and login.
	/// </summary>
	/// <param name='url'>
	/// URL.
	/// </param>
	/// <param name='postData'>
	/// Post data.
	/// </param>
	public void FailGetTrueUrlAndLogin(string url,Dictionary<string,string> postData)
	{
		// The url argument is not used. The given form is sent again to the current WorkServerIP.
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, postData));
	}
	
	/// <summary>
	/// Creates the role info.
	/// </summary>
	public void CreatRoleInfo(IRole ir,GameObject windows)
	{
		// Type "7" role creation. The face, hair, eyebrow, eye, nose and mouth items are read
		// without null checks, so all six must be set. The other slots are left out of the form
		// when null.
		NowRole = ir;
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		// The reply's new characters_id is written back into ir in JsonWork case "7". On status
		// "703", PisApplication gets ChangeRoleFail instead.
		post.Add("type","7");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("characters_name",ir.ThisUserRole.Name);
		post.Add("sex",ir.ThisUserRole.Sex.ToString());
		post.Add("material_face_id",ir.ThisUserRole.FaceItem.ItemId.ToString());
		post.Add("material_hair_id",ir.ThisUserRole.HairItem.ItemId.ToString());
		post.Add("material_eyebrow_id",ir.ThisUserRole.EyebrowItem.ItemId.ToString());
		post.Add("material_eye_id",ir.ThisUserRole.EyeItem.ItemId.ToString());
		post.Add("material_nose_id",ir.ThisUserRole.NoseItem.ItemId.ToString());
		post.Add("material_mouth_id",ir.ThisUserRole.MouthItem.ItemId.ToString());
		if( ir.ThisUserRole.FeaturesItem != null )
		{
			post.Add("material_feature_id",ir.ThisUserRole.FeaturesItem.ItemId.ToString());
		}
		if( ir.ThisUserRole.GlassesItem != null )
		{
			post.Add("material_glasses_id",ir.ThisUserRole.GlassesItem.ItemId.ToString());			
		}
		if( ir.ThisUserRole.UpperClothesItem != null )
		{
			post.Add("material_upper_clothes_id",ir.ThisUserRole.UpperClothesItem.ItemId.ToString());
		}
		if( ir.ThisUserRole.LowerClothesItem != null )
		{
			post.Add("material_lower_clothes_id",ir.ThisUserRole.LowerClothesItem.ItemId.ToString());			
		}
		if( ir.ThisUserRole.ShoesItem != null )
		{
			post.Add("material_shoes_id",ir.ThisUserRole.ShoesItem.ItemId.ToString());			
		}
		// Skin colour is optional in this request. UpdateRole below always sends it.
		if(ir.ThisUserRole.SkinColorItem!=null)
		{
		    post.Add("material_skincolor",ir.ThisUserRole.SkinColorItem.ItemId.ToString());	
		}

		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));

	}
	
	/// <summary>
	/// Gets the role info.
	/// </summary>
	public void GetRoleInfo(GameObject windows)
	{
		// Type "4" asks for the account's roles. JsonWork builds a UserRole for each entry and
		// then sends CreateRole to this window.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","4");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}

	/// <summary>
	/// Deletes the role.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public void DeleteRole(GameObject windows,string id)
	{
		// Type "5". On status "0", JsonWork sends DeleteRoleObject to this window and does nothing
		// for other statuses.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","5");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("characters_id",id);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}

	/// <summary>
	/// Changes the name.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='role'>
	/// Role.
	/// </param>
	public void ChangeName(GameObject windows,UserRole role)
	{
		// Sends type "6" with only the id and name. UpdateRole uses the same type, so JsonWork
		// tells the two replies apart by the window's name.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","6");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("characters_id",role.Id);
		post.Add("characters_name",role.Name);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}
	
	/// <summary>
	/// Type "17" with no window. JsonWork has no case for "17", so the reply is ignored there.
	/// </summary>
	public void ChangeBackground(string id)
	{
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","17");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("background_id",id);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}

	/// <summary>
	/// Gets the user role.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public void GetUserRole( GameObject windows,string id )
	{
		// Type "9" fetches another role by id. Its reply can carry a role to build, a list of
		// items that must be bought first (status "903"), or one of several failure codes.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","9");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("characters_id",id);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}

	/// <summary>
	/// Updates the role said.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='role'>
	/// Role.
	/// </param>
	public void UpdateRole( GameObject windows,UserRole role )
	{
		// Full role update under type "6". A reply to a window named ChangeRoleWindow gets
		// ChangeRoleSuccess, and any other window gets RestNameSuccess.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","6");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("characters_id",role.Id);
		post.Add("characters_name",role.Name);
		post.Add("sex",role.Sex.ToString());
		post.Add("material_face_id",role.FaceItem.ItemId.ToString());
		post.Add("material_hair_id",role.HairItem.ItemId.ToString());
		post.Add("material_eyebrow_id",role.EyebrowItem.ItemId.ToString());
		post.Add("material_eye_id",role.EyeItem.ItemId.ToString());
		post.Add("material_nose_id",role.NoseItem.ItemId.ToString());
		post.Add("material_mouth_id",role.MouthItem.ItemId.ToString());
		if( role.FeaturesItem != null )
		{
			post.Add("material_feature_id",role.FeaturesItem.ItemId.ToString());			
		}
		// Unlike CreatRoleInfo, skin colour has no null check here, so role.SkinColorItem must be
		// set.
		post.Add("material_skincolor",role.SkinColorItem.ItemId.ToString());
		if( role.GlassesItem != null )
		{
			post.Add("material_glasses_id",role.GlassesItem.ItemId.ToString());			
		}
		if( role.UpperClothesItem != null )
		{
			post.Add("material_upper_clothes_id",role.UpperClothesItem.ItemId.ToString());
		}
		if( role.LowerClothesItem != null )
		{
			post.Add("material_lower_clothes_id",role.LowerClothesItem.ItemId.ToString());			
		}
		if( role.ShoesItem != null )
		{
			post.Add("material_shoes_id",role.ShoesItem.ItemId.ToString());			
		}
		
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}




	/// <summary>
	/// Gets the share gold.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='ui'>
	/// Ui.
	/// </param>
	/// <param name='animationid'>
	/// Animationid.
	/// </param>
	public void GetShareGold(GameObject windows, UserInfo ui, string animationid, TTYPE t)
	{
	}
	
	
	/// <summary>
	/// Buies the item by I.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='iteminfo'>
	/// Iteminfo.
	/// </param>
	public void BuyItemByIDForDownload(GameObject windows,string iteminfo)
	{
		// Type "12" buys the items that a type "9" reply reported as missing. The characters_id
		// comes from UserInfo, not from a parameter. On success, JsonWork adds the items in
		// buyitemForDownload to the user's lists and builds the role.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","12");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("material_ids",iteminfo);
		post.Add("characters_id",UserInfo.GetUserInfo.userroleidForDownload);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));

	}
	
	/// <summary>
	/// Shares the get money.
	/// </summary>
	public void ShareGetMoney(string platformInfo)
	{
		// Type "10". Character id, source and animation id are read from
		// ScreenshotManager.sInstance, so a share must already be set up there.
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","10");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("characters_id",ScreenshotManager.sInstance.share_role_id);
		post.Add("share_source",ScreenshotManager.sInstance.share_source);
		post.Add("share_platform",platformInfo);
		post.Add("animation_id",ScreenshotManager.sInstance.share_animation_id);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));		
		Debug.Log ("gggggggggggg");
	}
	
	/// <summary>
	/// Apps the store result.
	/// </summary>
	/// <param name='result'>
	/// Result.
	/// </param>
	public void AppStroeResult(string result, GameObject windows,string MoneyId)
	{
		// Type "13" posts the payment receipt text as receiptData. It passes false as Post's third
		// argument, as do the two Alipay queries below.
		NowWindows = windows;

		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add("type","13");
		post.Add("receiptData",result);
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add ("pay_property_id", MoneyId);
        CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post,false));
	}



    /// <summary>
    /// Type "22" asks for the result of one Alipay order. On success, JsonWork updates gold,
    /// removes the trade from StartConfig's list and sends UpDateMoney. Status "2201" only hides
    /// BuyLoadingWindow.
    /// </summary>
    public void AlipayResultRequest(GameObject windows, string id)
    {
        NowWindows = windows;
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("type", "22");
        post.Add("authorize_id", UserInfo.GetUserInfo.Authorize_id);
        post.Add("alipayid", id);
        CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post, false));
    }

        

     /// <summary>
    /// 支付宝到主界面结果查询
    /// </summary>
    /// <param name="windows"></param>
    /// <param name="id"></param>
    public void AlipayResultRequestInMainWindow(GameObject windows, string id)
    {

        // An empty or null id returns before NowWindows is touched, so any earlier window stays
        // registered.
        if(string.IsNullOrEmpty(id))
        {
            return;
        }

        NowWindows = windows;
        Dictionary<string, string> post = new Dictionary<string, string>();
        // Type "23". JsonWork updates gold and removes the trade for any status, but only sends
        // UpdataAlipay to the window when the status is "0".
        post.Add("type", "23");
        post.Add("authorize_id", UserInfo.GetUserInfo.Authorize_id);
        post.Add("alipayid", id);
        CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post, false));
    }

	/// <summary>
	/// Buies the item by I.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='goodstype'>
	/// Goodstype.
	/// </param>
	/// <param name='itemid'>
	/// Itemid.
	/// </param>
	public void BuyItemByID(GameObject windows,string goodstype,string itemid )
	{
		// Type "11" purchase. Status "0" updates gold and sends OnBuySuccess to this window.
		// Statuses 1101–1103 all send OnBueFail to PisApplication.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","11");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("material_type",goodstype);
		post.Add("material_id",itemid);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}
	
	/// <summary>
	/// Sends exactly the same type "11" form as BuyItemByID, so its reply goes through the same
	/// JsonWork case.
	/// </summary>
	public void BuyCameraToolsPackAgeByID(GameObject windows,string goodstype,string itemid )
	{
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","11");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("material_type",goodstype);
		post.Add("material_id",itemid);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}
	
	/// <summary>
	/// 购买自定义套装
	/// </summary>
	/// <param name="windows"></param>
	/// <param name="packageid"></param>
	public void BuyItemPackAgeByID(GameObject windows,string packageid )
	{
		// Type "14". It shares a JsonWork case with type "15", so both update gold and report
		// OnBuySuccess or OnBueFail in the same way.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","14");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("material_id",packageid);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
		
	}
	
	/// <summary>
	/// 购买动作套装
	/// </summary>
	/// <param name="windows"></param>
	/// <param name="packageid"></param>
	public void BuyAnimationPackAgeByID(GameObject windows,string packageid )
	{
		// Type "15" sends the package id under the key material_id, as type "14" does.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","15");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("material_id",packageid);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}

	
	/// <summary>
	/// Messions the complete.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='questtype'>
	/// Questtype.
	/// </param>
	public void MessionComplete(GameObject windows,string questtype)
	{
		// Type "18". On success, the reply sets both currencies. Quest type "5" then stops there,
		// and any other type is marked finished in the daily quest list, after which
		// RenWuShareResult goes to PisApplication.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","18");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("task_token_type",questtype);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}
	
	/// <summary>
	/// Buies the item with golden.
	/// </summary>
	/// <param name='windows'>
	/// Windows.
	/// </param>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	public void BuyItemWithToken(GameObject windows,string id,string type)
	{
		// Type "19". On success it updates only Gold_token, not Gold, then sends OnBuySuccess.
		// Statuses 1101–1103 send OnBueFail.
		NowWindows = windows;
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","19");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		post.Add("material_id",id);
		post.Add("material_type",type);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}
	
	/// <summary>
	/// 每日任务的
	/// </summary>
	public void QuestInformation()
	{
		// Type "21" with no window. Its reply rebuilds UserInfo.GetUserInfo.DQ and then switches
		// the application to AS_Main. The non-guest login path relies on this to reach the main
		// state.
		Dictionary<string,string> post = new Dictionary<string, string>();
		post.Add("type","21");
		post.Add("authorize_id",UserInfo.GetUserInfo.Authorize_id);
		CoroutineProvider.sInstance.StartCoroutine(HttpServerHelper.HSH.Post(UserInfo.GetUserInfo.WorkServerIP, post));
	}
	
	
	#region 分析的一堆阿

	/// <summary>
	/// Errors the work.
	/// </summary>
	/// <param name='error'>
	/// Error.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	public void ErrorWork(string error,string type)
	{
		// Hides any loading and prompt windows before opening a new prompt, so only one prompt is
		// shown.
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.haveInfoWindow = true;
		WindowManager.sInstance.Hide("PromptBoxWindow");
		// The literal "OurSeverDead" opens a plain PromptBoxWindow. Any other error text opens
		// PromptBoxWindowFunction with the FindErrorToMain action. The type argument is not read.
		if (error == "OurSeverDead")
		{
			WindowManager.sInstance.Show("PromptBoxWindow", GameObject.Find("PisApplication"), string.Empty, "info_0091", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);

		}
		else
		{
			WindowManager.sInstance.Show("PromptBoxWindowFunction", GameObject.Find("PisApplication"), "FindErrorToMain", "info_0025", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
		}
	}

	
	/// <summary>
	/// Jsons the work.
	/// </summary>
	/// <param name='info'>
	/// Info.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	public void JsonWork(string info,string type)
	{		
		// The reply must decode to a Hashtable. For a non-object reply ht is null, and every case
		// below throws when it reads statusCode. Hashtable returns null for a missing key, so the
		// != null checks below handle absent optional fields.
		Hashtable ht = MiniJSON.jsonDecode(info) as Hashtable;
		Hashtable hashData = null;
		switch (type)
		{
		case "0":
			// A failed login returns with no UI message. The keys read afterwards without checks
			// (authorize_id, platform_type, gold_piece) must be present.
			if (ht["statusCode"].ToString() != "0")
			{
				return;
			}
			hashData = ht["data"] as Hashtable;
			UserInfo.GetUserInfo.Authorize_id = hashData["authorize_id"].ToString();
			// Enum.Parse accepts either a TTYPE name or its number as text, so "0" and the
			// matching name give the same value.
			UserInfo.GetUserInfo.tp = (TTYPE)System.Enum.Parse(typeof(TTYPE),hashData["platform_type"].ToString());
			UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());
			if(hashData["gold_token"]!=null)
            {
				UserInfo.GetUserInfo.Gold_token = int.Parse(hashData["gold_token"].ToString());
			}
			
			if( hashData["favored"] != null )
			{
				favored(hashData["favored"].ToString());
			}
			
			if( hashData["propertys"] != null )
			{
				MoveItemToUserList(hashData["propertys"].ToString());
			}
			if( hashData["freeMaterils"] != null )
			{
				MoveItemToUserList(hashData["freeMaterils"].ToString());
			}
			if( hashData["background_id"] != null )
			{
				StartConfig.TheMainBackground = hashData["background_id"].ToString();
			} 
			
			// Guest accounts skip the daily quest request. On the first guest login the flag is
			// changed from "0" to "1" and the role creator opens. Later logins go straight to the
			// main state.
			if( UserInfo.GetUserInfo.tp == TTYPE.GUEST)
			{
				if(StartConfig.GetStartData("isFirstLogin")=="0")
				{
					StartConfig.SetStartData("isFirstLogin","1");
					ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_NewRole);

				}
				else
				{
					ApplicationStateManager.sInstance.ChangeState( ApplicationState.AS_Main );
				}
				UserInfo.GetUserInfo.Quest1Complated = true;
			}
			else
			{
				// Non-guest login does not change state here. QuestInformation's reply (case "21")
				// does. A sign_status of "0" means today's sign-in reward is still pending, so
				// Quest1Complated is set to false.
				UserInfo.GetUserInfo.LoginDays = hashData["continuous_sign"].ToString();
				GDC.QuestInformation();
				if(hashData["sign_status"].ToString()=="0")
				{
					UserInfo.GetUserInfo.sign_rewards = hashData["sign_rewards"].ToString();
					UserInfo.GetUserInfo.Quest1Complated = false;
				}
				else
				{
					UserInfo.GetUserInfo.Quest1Complated = true;
				}
				StartConfig.SetStartData("theUserId",UserInfo.GetUserInfo.Authorize_id);
			}
			break;
		case "4":
			//解析角色信息
			if(ht["statusCode"].ToString()=="0")
			{
				// When data is missing or not a list, no roles are added but CreateRole is still
				// sent. Each element must be a Hashtable, or the foreach cast throws.
				ArrayList roleList = ht["data"] as ArrayList;
				if(roleList == null)
				{
					NowWindows.SendMessage("CreateRole");
					return;
				}
				foreach( Hashtable h in roleList )
				{
					CreatNewUserRole(h);
				}
				NowWindows.SendMessage("CreateRole");
			}
			break;
		case "5":
			Debug.Log (ht["statusCode"].ToString());
			if(ht["statusCode"].ToString()=="0")
			{
				NowWindows.SendMessage("DeleteRoleObject");
			}
			break;
		case "6":
			if(ht["statusCode"].ToString()=="0")
			{
				// Type "6" is used by both ChangeName and UpdateRole. The window's GameObject name
				// chooses which success message is sent.
				if(NowWindows.name=="ChangeRoleWindow")
				{
					NowWindows.SendMessage("ChangeRoleSuccess");
				}
				else
				{
					NowWindows.SendMessage("RestNameSuccess");
				}
			}
			break;
		case "7":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;
				// Writes into NowRole, which CreatRoleInfo must have set for this same request.
				NowRole.ThisUserRole.Id = hashData["characters_id"].ToString();
				NowWindows.SendMessage("AddNewRoleSuccess");
			}
			else if(ht["statusCode"].ToString()=="703")
			{
				if(GameObject.Find("PisApplication")!=null)
				GameObject.Find("PisApplication").SendMessage("ChangeRoleFail");
			}
			//获得服务器返回的角色id
			break;

		case "9":
			if(ht["statusCode"].ToString()=="0")
			{
				// Builds the fetched role, which also becomes
				// UserInfo.GetUserInfo.DownLoadUserRole, before telling the window it has loaded.
				hashData = ht["data"] as Hashtable;	
				CreatNewUserRole(hashData);
				NowWindows.SendMessage("OnDownLoadedRole");
			}
			else if(ht["statusCode"].ToString()=="901")
			{
				if(GameObject.Find ("PisApplication")!=null)
				GameObject.Find("PisApplication").SendMessage("DownRole");
			}
			else if(ht["statusCode"].ToString()=="902")
			{
				if(GameObject.Find ("PisApplication")!=null)
				GameObject.Find("PisApplication").SendMessage("DownNoRole");
			}
			else if(ht["statusCode"].ToString()=="903")
			{
				// Status "903" keeps the missing item list for BuyItemByIDForDownload and its case
				// "12" reply. total_price is passed as the message argument.
				hashData = ht["data"] as Hashtable;	
				UserInfo.GetUserInfo.buyitemForDownload = hashData["material_ids"].ToString();
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());
				NowWindows.SendMessage("OnNeedBuyItem",hashData["total_price"].ToString());
			}
			else if(ht["statusCode"].ToString()=="703")
			{
				if(GameObject.Find ("PisApplication")!=null)
				GameObject.Find("PisApplication").SendMessage("ChangeRoleFail");
			}
			break;
		case "10":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;	
				// Gold is updated only when the reply includes gold_piece. The three counters and
				// isreward are parsed without checks and must be present.
				if(hashData.ContainsKey("gold_piece"))
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());	
				
				int had = int.Parse(hashData["had_shared"].ToString());
				int remain = int.Parse(hashData["remain_share"].ToString());
				int money = int.Parse(hashData["share_rewards"].ToString());
				bool isReward = bool.Parse(hashData["isreward"].ToString());
				if(isReward)
				{
					if(GameObject.Find("PisApplication")!=null)
					{
						// The daily share limit is what has been done plus what remains. For
						// example, had 2 and remain 3 store 5 in everydayTimes.
						GameObject.Find("PisApplication").GetComponent<PisApplication>().everydayTimes = had+remain;
						GameObject.Find("PisApplication").GetComponent<PisApplication>().everyTimesMoney = money;
					}
				}
			}
			break;
		
		case "11":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;	
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());	
				NowWindows.SendMessage("OnBuySuccess");
			}			
			else if(ht["statusCode"].ToString()=="1101")
			{
				// These Find calls have no null check, unlike those in cases "7" and "9".
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			else if(ht["statusCode"].ToString()=="1102")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			else if(ht["statusCode"].ToString()=="1103")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			break;
		case "12":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;	
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());	
								
				// Reads the item list saved by the earlier status "903" reply, so that reply must
				// come first. This data table is also passed to CreatNewUserRole, so it must hold
				// every role key.
				MoveItemToUserList(UserInfo.GetUserInfo.buyitemForDownload);
				CreatNewUserRole(hashData);
				NowWindows.SendMessage("OnDownLoadedRole");
			}	
			break;
		
		case "13":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;	
				// On status "0", the new gold total comes from the reply, not from adding to the
				// local value. Statuses 21002–21008 only write to the log.
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());			
				Debug.Log (hashData["gold_piece"].ToString());
				NowWindows.SendMessage("UpDateMoney");
                Debug.Log("金币购买成功");
       
			}	
            else if (ht["statusCode"].ToString() == "21002")
            {
                Debug.Log("'receipt-data属性中的数据是有误或丢失");
            }
            else if (ht["statusCode"].ToString() == "21003")
            {
                Debug.Log("收据不能验证");
            }
            else if (ht["statusCode"].ToString() == "21004")
            {
                Debug.Log("您所提供的共享密钥和您的帐户上的文件共享密钥不匹配");
            }
            else if (ht["statusCode"].ToString() == "21005")
            {
                Debug.Log("接受不服务器不可用");
            }
            else if (ht["statusCode"].ToString() == "21006")
            {
                Debug.Log("收据有效但订阅过期");
            }
            else if (ht["statusCode"].ToString() == "21007")
            {
                Debug.Log("这个收据是测试环境,但它被发送到生产环境验证。将其发送到测试环境");
            }
            else if (ht["statusCode"].ToString() == "21008")
            {
                Debug.Log("这个收据是生产环境,但是它被发送到测试环境验证。将其发送到生产环境中");
            }
			break;
		case "14":
		case "15":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;	
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());	
				NowWindows.SendMessage("OnBuySuccess");
			}			
			else if(ht["statusCode"].ToString()=="1101")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			else if(ht["statusCode"].ToString()=="1102")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			else if(ht["statusCode"].ToString()=="1103")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			break;
			
		case "18":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;
				string questType = hashData["task_token_type"].ToString();
				UserInfo.GetUserInfo.Gold_token = int.Parse(hashData["gold_token"].ToString());
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());
				// Quest type "5" returns after updating the currencies, so it is never marked
				// finished and no RenWuShareResult is sent.
				if(questType=="5")
				{
					return;
				}
				else
				{
					UserInfo.GetUserInfo.DQ.FinishQuest(questType);
					GameObject.Find("PisApplication").SendMessage("RenWuShareResult");
				}
			}
			else
			{
			}
			break;
		case "19":
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;	
				UserInfo.GetUserInfo.Gold_token = int.Parse(hashData["gold_token"].ToString());	
				NowWindows.SendMessage("OnBuySuccess");
			}			
			else if(ht["statusCode"].ToString()=="1101")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			else if(ht["statusCode"].ToString()=="1102")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			else if(ht["statusCode"].ToString()=="1103")
			{
				GameObject.Find("PisApplication").SendMessage("OnBueFail");
			}
			
			break;
			
		case "21":	
			if(ht["statusCode"].ToString()=="0")
			{
				hashData = ht["data"] as Hashtable;		
				ArrayList rewardlist = hashData["task_reward"] as ArrayList;
				// Replaces the daily quest object, so earlier progress is dropped. Each quest
				// starts with haveDone false, and then Initialization applies task_completed.
				UserInfo.GetUserInfo.DQ = new DailyQuest();
				foreach(Hashtable h in rewardlist)
				{
					Quest qt = new Quest();
					qt.id = h["task_type"].ToString();
					qt.gold = h["reward_gold"].ToString();
					qt.token = h["reward_token"].ToString();
					qt.introduction = h["reward_desc"].ToString();
					qt.haveDone = false;
					UserInfo.GetUserInfo.DQ.QuestList.Add(qt);
				}
				UserInfo.GetUserInfo.DQ.Initialization(hashData["task_completed"].ToString());
				// sign_reward is split on commas. For example, "10,20,30" gives three entries.
				UserInfo.GetUserInfo.DQ.sign_reward = hashData["sign_reward"].ToString().Split(new char[]{','});
				ApplicationStateManager.sInstance.ChangeState( ApplicationState.AS_Main );
			}
			break;
		case "22":
					if(ht["statusCode"].ToString()=="0")
					{
						hashData = ht["data"] as Hashtable;	
						// Gold is replaced from the reply, and the finished trade is removed from
						// StartConfig's Alipay list before the window is told.
						UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());
						Debug.Log ("22"+hashData["gold_piece"].ToString());
						StartConfig.AlipayArrayRemove(hashData["tradesucess"].ToString());
						NowWindows.SendMessage("UpDateMoney");

					}
					else if(ht["statusCode"].ToString()=="2201")//支付订单未完成
					{
						WindowManager.sInstance.Hide("BuyLoadingWindow");
					}

			break;
			//主界面查询支付宝结果
		case "23":
			if(ht["statusCode"].ToString() == "0")
			{
				hashData = ht["data"] as Hashtable;
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());
				Debug.Log ("23"+hashData["gold_piece"].ToString());
				StartConfig.AlipayArrayRemove(hashData["tradesucess"].ToString());
				NowWindows.SendMessage("UpdataAlipay");

			}
			else
			{

				// For any status other than "0", the reply must still carry data with gold_piece
				// and tradesucess, or this branch throws.
				hashData = ht["data"] as Hashtable;
				UserInfo.GetUserInfo.Gold = int.Parse(hashData["gold_piece"].ToString());
				Debug.Log (hashData["gold_piece"].ToString());
				StartConfig.AlipayArrayRemove(hashData["tradesucess"].ToString());
			}
			break;
			
		default:
			break;
		}
	}
	#endregion 
	
	
	/// <summary>
	/// 改变服务URL
	/// </summary>
	/// <param name="info"></param>
	public void ChangeBaseServerIP(string info)
	{
		// The status is read from the key "statuCode". Any other value, or a missing data table,
		// leaves WorkServerIP unchanged.
		Hashtable ht = MiniJSON.jsonDecode(info) as Hashtable;
		if(ht["statuCode"].ToString()=="0")
		{
			Hashtable h = ht["data"] as Hashtable;
				
			UserInfo.GetUserInfo.WorkServerIP = h["serverUrl"].ToString();
			// update_install is parsed as a byte and then made a bool. "0" gives false and any
			// value from 1 to 255 gives true. Text that is not a number throws.
			UserInfo.GetUserInfo.ifMustUpdate = Convert.ToBoolean(byte.Parse(h["update_install"].ToString()));
			// A forced update sends musetUpdate and returns before haveNewVersion is set and
			// before the quick login is tried. Without CreateAccountWindow, the method goes on to
			// the lines below.
			if(UserInfo.GetUserInfo.ifMustUpdate && GameObject.Find("CreateAccountWindow")!=null)
			{
				GameObject.Find("CreateAccountWindow").SendMessage("musetUpdate");
				return;
			}
            UserInfo.GetUserInfo.haveNewVersion = Convert.ToBoolean(byte.Parse(h["isneed_update"].ToString()));
			if(GameObject.Find("CreateAccountWindow")!=null)
				GameObject.Find("CreateAccountWindow").SendMessage("TryQuicklyLogoin");
		}
	}
	
	/// <summary>
	/// Every listed key must be present, or ToString on the null value throws. An empty string for
	/// an optional slot leaves that slot null. Face and eyebrow use their own lookups, and the
	/// other slots use GetItem. Each call adds the role to RoleManager and overwrites
	/// DownLoadUserRole, so after a list is parsed it holds the last role.
	/// </summary>
	public static void CreatNewUserRole(Hashtable h)
	{
		UserRole role = new UserRole();
		role.Id = h["characters_id"].ToString();
		role.Name = h["characters_name"].ToString();
		role.Sex = Convert.ToByte(h["sex"].ToString());
		role.FaceItem = ItemConfig.GetFaceItem(Convert.ToUInt32(h["material_face_id"].ToString()));
		role.HairItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_hair_id"].ToString()));
		role.EyebrowItem = ItemConfig.GetEyebrowItem(Convert.ToUInt32(h["material_eyebrow_id"].ToString()));
		role.EyeItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_eye_id"].ToString()));
		role.NoseItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_nose_id"].ToString()));
		role.MouthItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_mouth_id"].ToString()));
		if(!string.IsNullOrEmpty(h["material_feature_id"].ToString()))
			role.FeaturesItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_feature_id"].ToString()));
		if(!string.IsNullOrEmpty(h["material_glasses_id"].ToString()))
			role.GlassesItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_glasses_id"].ToString()));
		if(!string.IsNullOrEmpty(h["material_upper_clothes_id"].ToString()))
			role.UpperClothesItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_upper_clothes_id"].ToString()));
		if(!string.IsNullOrEmpty(h["material_lower_clothes_id"].ToString()))
			role.LowerClothesItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_lower_clothes_id"].ToString()));
		if(!string.IsNullOrEmpty(h["material_shoes_id"].ToString()))
			role.ShoesItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_shoes_id"].ToString()));
		role.SkinColorItem = ItemConfig.GetItem(Convert.ToUInt32(h["material_skincolor"].ToString()));
		RoleManager.sInstance.AddRole(role);
		UserInfo.GetUserInfo.DownLoadUserRole = role;
	}
	
	
	
	/// <summary>
	/// Adds owned items from the login or purchase replies to the matching user collections, chosen
	/// by the kind prefix of each entry.
	/// </summary>
	private void MoveItemToUserList(string info)
	{
		if(string.IsNullOrEmpty(info))
		{
			return;
		}
		// Entries are comma-separated "kind_id" pairs. For example, "14_203,3_57" gives action
		// animation 203 and then item 57 of kind 3. An entry without an underscore throws at
		// fields[1].
		string [] itemlist = info.Split(',');
		foreach( string s in itemlist)
		{
			string [] fields = s.Split('_');
			uint itemId = uint.Parse(fields[1]);
			//item is anction or item is pack//动作或者套装
			if(fields[0] == "14")
			{
				ActionAnimationConfig.MoveItemToUser(itemId);
			}
			else if(fields[0] == "15")
			{
				// Codes 15 and 16 go to the package dictionaries by id text. Codes 18–20 go to the
				// camera bubble, decoration and background stores.
				ItemPackage.MoveToUserDic(itemId.ToString());
			}
			else if(fields[0] == "16")
			{
				AnimationPackage.MoveToUserDic(itemId.ToString());
			}
			//item is bubble item or decoration or backgroundItem
			else if(fields[0] == "18")
			{
				CameraItems.BubbolMoveToUserDic(itemId.ToString());
			}
			else if(fields[0] == "19")
			{
				CameraItems.DecorationMoveToUserDic(itemId.ToString());
			}
			else if(fields[0] == "20")
			{
				CameraItems.BackgroundMoveToUserDic(itemId.ToString());
			}
			//item is normal item
			else
			{
				// Any other prefix, including "17", is cast to EmItemType without a range check.
				// Ids missing from SDitemDic are skipped without any error.
				EmItemType et = (EmItemType)(int.Parse(fields[0]));
				if(ItemConfig.SDitemDic.ContainsKey(itemId))
				{
					IItem ii = ItemConfig.SDitemDic[itemId];
					ItemConfig.MoveItemToUserDic(et,ii);
				} 
			}
		}
	}
	
	
	//获取收藏的物品列表
	private void favored(string info)
	{ 
		// Entries are "id_kind_gold", an order different from MoveItemToUserList. For example,
		// "203_14_50" marks action animation 203 as a favourite priced 50. Empty input returns
		// before the list is cleared, so existing favourites stay.
		if( string.IsNullOrEmpty(info) ) return;
		string[] itemList = info.Split(',');
		UserInfo.GetUserInfo.favoredList.Clear();
		foreach( string s in itemList )
		{	
			string[] fields = s.Split('_');
			// The id is added to favoredList before the kind is checked, so ids of unknown kinds
			// are still listed. An entry with fewer than three parts throws on fields[2] after its
			// id is added.
			uint itemId = uint.Parse( fields[0] );
			UserInfo.GetUserInfo.favoredList.Add( itemId );
			uint gold = uint.Parse( fields[2] );
			//favored item is animation
			if( fields[1] == "14")
			{
				IActionAnimation ai = ActionAnimationConfig.GetActionAnimation(itemId);
				ai.Gold = gold.ToString();
			}
			//favored item is packagetion
			else if( fields[1] == "15")
			{
				// Both package lookups use the indexer directly, so an id missing from either
				// dictionary throws KeyNotFoundException.
				ItemPackage ip = ItemPackage.DicItemPackage[itemId.ToString()];
				ip.gold = gold.ToString();
					
			}
			//favored item is animation packagetion
			else if( fields[1] == "16")
			{
				AnimationPackage ap = AnimationPackage.DicAnimationPackage[itemId.ToString()];
				ap.gold = gold.ToString();
			}
			//favored item is normal item
			else if( ItemConfig.SDitemDic.ContainsKey(itemId) )
			{
				// Only items found in SDitemDic get the price. Other unknown ids stay in
				// favoredList with no price set.
				ItemConfig.GetSDItem(itemId).Gold = gold;
			}
		}
	}
	
}
