/*
 * Configures a localized message box from keys passed to SetMessageBoxData and routes button
 * clicks back to a caller by Unity SendMessage on a stored object and method name.
 * SetMessageBoxData stores the callback pair, sets the localization keys for content, buttons and
 * title, and shows or hides the title, name and number parts depending on whether their strings
 * are empty. With an empty cancel key it also schedules two timed handlers. The IsUp flag is
 * shared by the tween handlers, HideMySelf and the setup method, which each read or flip it. Every
 * handler that finds no callback object falls back to OnClickCancel, which hides the window.
 */
using UnityEngine;

public class MessageBoxWindow : IWindow
{
	/// <summary>
	/// The static strings are keys that callers hand to SetMessageBoxData; their values are used as
	/// they stand.
	/// </summary>
	public static string TITLE_DUJIAOSOU = "ty_k_hsr";
	public static string OK_WHITE_JIXU = "dl_ks_z_continue_w";
	public static string OK_GREY_JIXU = "dl_ks_z_continue_g";
	public static string CANCEL_GREY_BACK = "dl_ks_z_back_g";
	public static string CANCEL_WHITE_BACK = "dl_ks_z_back_w";
	public static string OK_WHITE_OK = "ty_k_confirm_w";
	public static string OK_GREY_OK = "ty_k_confirm_g";
	public static string CANCEL_WHITE_CANCEL = "ty_k_cancel_w";
	public static string CANCEL_GREY_CANCEL = "ty_k_cancel_g";
	public static string CONTENT_KUAISUDENGLU = "dl_ks_k_z";
	public static string CONTENT_DELECTROLE = "gl_k_z_del";
	public static string CONTENT_ROLEDOWNLOAD = "xz_k_z_new";
	public static string CONTENT_GOODSBUY = "sc_k_z_buy";
	public static string CONTENT_LOADING = "zy_gold_b";
	public static string CONTENT_WULIANJIE = "gl_k_z_quit";
	public static string CONTENT_WNLUOBUKEYONG = "gl_k_z_quit";
	public static string CONTENT_CHONGSHI = "dl_ks_z_retry_g";
	public static string CONTENT_TUICHUDENGLU = "gl_k_z_td_u";
	public static string CONTENT_SURETUIDENG = "gl_k_z_td";
	public static string CONTENT_BUYSUCCESS = "sc_k_ttextbox2_z_buyok";
	public static string CONTENT_BUYFAILE = "sc_k_ttextbox2_z_buyfail";
	public static string CONTENT_WOZHIDAO = "ty_k_ttextbox2_z_iknow";

	public TweenPosition tempMoveTween;

	public UILabel titleNameLabel;
	public GameObject numberObject;
    public UISprite numnerSprite;
    public UILabel numberLabel;
	public UILocalize contentLabel;
	public UILocalize okLabel;
	public UILocalize canelLabel;
	public UILocalize titleLabel;

	/// <summary>
	/// Set only by SetMessageBoxData and used as the SendMessage target, so SetMessageBoxData must
	/// run before any click handler can reach the caller.
	/// </summary>
	string callbackName;
	GameObject callbackObj;
	/// <summary>
	/// Delay in seconds before the Invoke-scheduled handlers run when the box is given no cancel
	/// key.
	/// </summary>
	private float overTime = 3f;
	/// <summary>
	/// Direction for the next tempMoveTween.Play; each tween handler plays with the current value,
	/// then flips it, so two calls move the panel one way and back again.
	/// </summary>
	private bool IsUp = true;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// The callback is sent before the hide, so the receiver runs while this window is still shown.
	/// </summary>
	public void OnClickOk(GameObject control)
	{
		if(callbackObj == null)
		{
			OnClickCancel(null);
			return;
		}
		callbackObj.SendMessage(callbackName);
		WindowManager.sInstance.Hide("MessageBoxWindow");
		WindowManager.sInstance.haveInfoWindow = true;
	}

    /// <summary>
    /// Logs the callback pair and sets haveInfoWindow, but sends no message and hides nothing
    /// unless there is no callback object.
    /// </summary>
    public void OnClickWoZhiDao()
    {
        if (callbackObj == null)
        {
            OnClickCancel(null);
            return;
        }
		Debug.Log(callbackObj);
		Debug.Log(callbackName);
		WindowManager.sInstance.haveInfoWindow = true;
    }

    /// <summary>
    /// Plays the tween before checking the callback, so the panel moves even when the box then
    /// closes through OnClickCancel.
    /// </summary>
    public void OnClickWoZhiDaoFunction()
    {
        tempMoveTween.Play(IsUp);
		IsUp = !IsUp;
        if (callbackObj == null)
        {
            OnClickCancel(null);
            return;
        }
        Debug.Log(callbackObj);
        Debug.Log(callbackName);
        callbackObj.SendMessage(callbackName);
        WindowManager.sInstance.haveInfoWindow = true;
    }

    /// <summary>
    /// Same tween toggle as OnClickWoZhiDaoFunction, without sending the callback.
    /// </summary>
    public void OnClickYinDao()
    {
        tempMoveTween.Play(IsUp);
		IsUp = !IsUp;
        if (callbackObj == null)
        {
            OnClickCancel(null);
            return;
        }
        Debug.Log(callbackObj);
        Debug.Log(callbackName);
    }

    /// <summary>
    /// Acts only while IsUp is true, so after an odd number of tween toggles it does nothing; the
    /// callback is sent only when a method name was set.
    /// </summary>
    public void HideMySelf()
    {
		if(IsUp)
		{
	        WindowManager.sInstance.Hide("PromptBoxWindow");
	        WindowManager.sInstance.haveInfoWindow = true;
	        if (callbackObj == null)
	        {
	            OnClickCancel(null);
	            return;
	        }
	        if (string.IsNullOrEmpty(callbackName) == false)
	        {
	            WindowManager.sInstance.Hide("PromptBoxWindowFunction");
	            callbackObj.SendMessage(callbackName);
	        }
        }
    }

    /// <summary>
    /// Cancels the timed handlers that SetMessageBoxData may have scheduled so they cannot toggle
    /// the tween later, then resets IsUp and plays the tween in reverse.
    /// </summary>
    public void OnClickHideDown()
    {
        CancelInvoke("OnClickWoZhiDao");
        CancelInvoke("OnClickYinDao");
        IsUp = true;
        tempMoveTween.Play(false);
    }

    public void HideDown()
    {
        WindowManager.sInstance.Hide("PromptBoxWindow");
    }

    public void HideOtherDown()
    {
        WindowManager.sInstance.Hide("PromptBoxWindowFunction");
    }
	
	/// <summary>
	/// Also the fallback for handlers that find no callback object; control is not read, so they
	/// pass null.
	/// </summary>
	public void OnClickCancel(GameObject control)
	{
		Debug.Log("关闭了MessageBoxWindow");
		WindowManager.sInstance.Hide("MessageBoxWindow");
		WindowManager.sInstance.haveInfoWindow = true;
	}
	
	public void OnClickCancelTryOnClothes(GameObject control)
	{
        Debug.Log("wwwww");
		WindowManager.sInstance.Hide("TryOnClothesWindow");
		WindowManager.sInstance.haveInfoWindow = true;
	}

    public void HideShareMoneyWindow()
    {
        WindowManager.sInstance.Hide("ShareMoneyWindow");
    }
	
	/// <summary>
	/// Empty checks compare with string.Empty, so a null argument counts as non-empty and shows its
	/// part. Example: cancel "" and number "5" schedules both timed handlers for 3 seconds later
	/// and shows the number object with "5".
	/// </summary>
	public void SetMessageBoxData(string content, GameObject callback, string functionName, string ok, string cancel,string titleSpriteName,string titleName, string number)
	{
		// The number object's state set here is replaced by the number check below, so the lasting
		// effect of these two lines is the flip of IsUp.
		numberObject.SetActive(IsUp);
		IsUp = !IsUp;
		titleNameLabel.gameObject.SetActive(false);
		callbackObj = callback;
		callbackName = functionName;
		contentLabel.key = content;
		contentLabel.OnLocalize();
		okLabel.key = ok;
		canelLabel.key = cancel;
		okLabel.OnLocalize();
		canelLabel.OnLocalize();
		titleLabel.key = titleSpriteName;
		titleLabel.OnLocalize();
		// Each Invoke runs once after overTime seconds unless OnClickHideDown cancels it first.
		if(cancel == string.Empty)
		{
			Invoke("OnClickWoZhiDao",overTime);
			Invoke("OnClickYinDao",overTime);
		}
		if(titleSpriteName == string.Empty)
		{
			titleLabel.gameObject.SetActive(false);
		}
		else
		{
			titleLabel.gameObject.SetActive(true);
		}
		if(titleName == string.Empty)
		{
			titleNameLabel.gameObject.SetActive(false);
		}
		else
		{
			titleNameLabel.gameObject.SetActive(true);
			titleNameLabel.text = titleName;
		}
		if(number == string.Empty)
		{
			numberObject.SetActive(false);
		}
		else
		{
			numberObject.SetActive(true);
            numberLabel.text = number;
		}
	}
}
