/*
 * Drives the account login screen. Start makes quitting the shared back-button handler and shows
 * both login buttons, and the Escape key also quits. TryQuicklyLogoin only sets a flag; the next
 * Update clears it, reads the stored "theUserId" start value and, when that value is non-empty,
 * shows the loading window and sends a login request. Fast login first clears that stored value,
 * then asks for confirmation through a message box that names OnClickConfirmFastLogin, which sends
 * the same login request. The third-party buttons show the loading window and hand the login to
 * ShareSDKManager.
 */
using UnityEngine;

public class CreateAccountWindow : IWindow
{
    public Transform WXButton;
    public Transform QQButton;

    private void Start()
    {
        // Replaces whatever handler WindowManager held, so the shared back action on this screen
        // quits the application.
        WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.MyOutGame);
        // Passing "1,2" activates both buttons and leaves their positions as they are.
        this.ShowTheButton("1,2");
    }

    private void MyOutGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// 检测按键
    /// 1.安卓机退出
    /// 2.一开始就登入
    /// </summary>
    private void Update()
    {
        // The flag is consumed here and not in TryQuicklyLogoin, so the login request goes out
        // from the frame loop, at most once per call to TryQuicklyLogoin.
        if (makeGo)
        {
            //防止重复调用
            makeGo = false;
            
            string startLogin = StartConfig.GetStartData("theUserId");
            Debug.Log(startLogin);

            // An empty or missing stored value skips the automatic login and leaves the buttons
            // for the player.
            if (!string.IsNullOrEmpty(startLogin))
            {
                WindowManager.sInstance.Show("LoadingWindow");
                
                GetServerDataControler.GDC.Login(UserInfo.GetUserInfo.Serial_number, string.Empty, TTYPE.qc, gameObject); 
            }
        }

        // In Unity the Android back key reports as Escape, so this check covers both the device
        // back key and a keyboard.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    //判断是否可以一开始就登陆
    private bool makeGo = false;
    public void TryQuicklyLogoin()
    {
        makeGo = true;
    }

    public void haveNewVersion()
    {
        WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0092", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public void musetUpdate()
    {
        // OnMustUpdate is passed by name with this window's gameObject, so renaming that method
        // also means changing this string.
        WindowManager.sInstance.Show("MessageBoxWindow", gameObject, "OnMustUpdate", "info_0093", "info_0017", "info_0016", "info_0065", string.Empty, string.Empty);
    }

    public void OnMustUpdate()
    {
        Application.Quit();
    }

    public void OnClickCreateAccount(GameObject control)
    {
    }

    public void OnClickFastLoginButton()
    {
        Debug.Log("点击了快速登录");

        // Clearing the stored id means a later TryQuicklyLogoin finds an empty value and skips the
        // automatic login.
        StartConfig.SetStartData("theUserId", string.Empty);

        WindowManager.sInstance.Show("MessageBoxWindow", gameObject, "OnClickConfirmFastLogin", "info_0015", "info_0017", "info_0016", "info_0065", string.Empty, string.Empty);
    }

    public void ShowTheButton(string name)
    {
        switch (name)
        {
            default:
                break;
            case "":
                break;
            case "1":
                this.OpenTheButton(this.WXButton);
                // With only the first button shown, it takes over the second button's local
                // position.
                this.WXButton.localPosition = this.QQButton.localPosition;
                break;
            case "2":
                this.OpenTheButton(this.QQButton);
                break;
            case "1,2":
                this.OpenTheButton(this.WXButton);
                this.OpenTheButton(this.QQButton);
                break;
        }
    }

    private void OpenTheButton(Transform temp)
    {
        // Leaves a button that is already active untouched; temp must not be null.
        if (!temp.gameObject.activeSelf)
        {
            temp.gameObject.SetActive(true);
        }
    }

    public void OnClickQQLogin()
    {
        Debug.Log("点击了QQ登录"); 

		WindowManager.sInstance.Show("LoadingWindow");

        ShareSDKManager.sInstance.ThirdPartyLogins(cn.sharesdk.unity3d.PlatformType.QZone);
		// Called after the login request starts, with "2" here and "1" in OnClickWeChatLogin.
		AndroidAndIOSManager.sInstance.IsQQandWX("2");
    }

    public void OnClickWeiBoLogin()
    {
        Debug.Log("点击了微博登录");

		WindowManager.sInstance.Show("LoadingWindow");

        ShareSDKManager.sInstance.ThirdPartyLogins(cn.sharesdk.unity3d.PlatformType.SinaWeibo);
    }

    public void OnClickWeChatLogin()
    {
        Debug.Log("点击了微信登录"); 

		WindowManager.sInstance.Show("LoadingWindow");

        ShareSDKManager.sInstance.ThirdPartyLogins(cn.sharesdk.unity3d.PlatformType.WeChat);
		AndroidAndIOSManager.sInstance.IsQQandWX("1");
    }

    public void OnClickConfirmFastLogin()
    {
        Debug.Log("确认快速登录");

        WindowManager.sInstance.Show("LoadingWindow");

        GetServerDataControler.GDC.Login(UserInfo.GetUserInfo.Serial_number, string.Empty, TTYPE.qc, gameObject);
    }
}
