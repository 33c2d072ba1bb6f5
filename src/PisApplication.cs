/*
 * Sets a fixed 1080x1920 window at startup, starts the app's state manager and server address
 * lookup, and maps the back key to the window manager's back action. Its public methods open
 * prompt or reward windows by name. The prompts are given this object and a callback name to call
 * when dismissed, and a failed find sends the app back to login. An exit flag makes sure the
 * sharing service is closed on quit, and a coroutine can write the screen to a PNG file.
 */
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class PisApplication : MonoBehaviour
{
    private int touchCountNumber                            = 0;
    private bool allowQuitting;
    public int everydayTimes = 0;
    public int everyTimesMoney = 0;

    void Awake()
    {
        // Windowed at 1080x1920, since the third argument turns fullscreen off.
        Screen.SetResolution(1080, 1920, false);
    }

    // Use this for initialization
    void Start()
    {
        ApplicationStateManager.sInstance.Initialization();
        AndroidAndIOSManager.sInstance.window = this.gameObject;
        // This object is passed in, so the lookup has a target for its results.
        GetServerDataControler.GDC.GetWorkIP(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // On Android, Unity reports the hardware back key as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            WindowManager.sInstance.BackButtonOnClick();
            ++touchCountNumber;
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            // Once Home is pressed, the app keeps running while it has no focus.
            Application.runInBackground = true;
        }
    }

    //退出游戏调方法
    public void Quit()
    {
        cn.sharesdk.unity3d.ShareSDK.close();
        allowQuitting = true;
    }

    //应用程序退出调方法
    void OnApplicationQuit()
    {
        // The flag stops Quit from running a second time if it has already closed the sharing
        // service.
        if (!allowQuitting)
        {
            Quit();
        }
    }

    IEnumerator DelayedQuit()
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 would hold the quit back.
        yield return new WaitForSeconds(0.5f);
        allowQuitting = true;
        Quit();
    }

    public void DownRole()
    {
        // "OnClicDown" names the method the prompt calls on this object when dismissed, and it
        // hides the prompt.
        WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, "OnClicDown", "info_0082", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public void DownNoRole()
    {
        WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, "OnClicDown", "info_0083", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public void OnBueFail()
    {
        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        // No callback name is passed, so this prompt calls nothing back here.
        WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, string.Empty, "info_0031", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    void OnClicDown()
    {
        WindowManager.sInstance.Hide("PromptBoxWindow");
    }

    public void FindErrorToMain()
    {
        WindowManager.sInstance.Hide("PromptBoxWindow");
        // The role list is cleared before the state change, so the login state starts with no
        // roles.
        RoleManager.sInstance.ClearRoleList();
        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Login);
    }

    public void ShowIKnowGetMoney()
    {
        WindowManager.sInstance.Show("ShareMoneyWindow");
    }

    public void RenWuShareResult()
    {
        WindowManager.sInstance.Show("RenWuRewardWindow");
    }

    public void ChangeRoleFail()
    {
        WindowManager.sInstance.Hide("LoadingWindow");
        WindowManager.sInstance.haveInfoWindow = true;
        WindowManager.sInstance.Show("PromptBoxWindow", this.gameObject, "OnClicDown", "info_0023", "info_0068", string.Empty, string.Empty, string.Empty, string.Empty); 
    }


    IEnumerator ScreenShot()
    {
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        // Pixels are read only after rendering ends, so the capture holds the finished frame.
        yield return new WaitForEndOfFrame();
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        tex.Apply();
        byte[] bytes;
        bytes = tex.EncodeToPNG();
        // The PNG was encoded before this, so compression only changes the texture in memory, not
        // the file.
        tex.Compress(false);
        string path = GlobalSetting.GetSaveShotPath() + "/mainscreenshot.png";
        // FileMode.Create overwrites any earlier screenshot at this path.
        Stream fileStream = new FileStream(path, FileMode.Create);
        // The text encoding does not affect Write(byte[]), which writes the PNG bytes as they are.
        BinaryWriter writer = new BinaryWriter(fileStream, Encoding.Unicode);
        writer.Write(bytes);
        writer.Close();
        fileStream.Close();
        Destroy(tex);
    }
}
