/*
 * Shows a saved main-camera screenshot as the window background and lets the user title it, then
 * go back, retake, add another shot or share it. Start loads the PNG numbered by
 * ScreenshotManager.CameraSceneImageNumber asynchronously, restores any stored title into the
 * label, and registers BackMain as WindowManager's shared button handler. OnEnable moves the title
 * input's anchor to the upper background on squarer screens. The button handlers copy the label
 * into ScreenshotManager.CameraSceneImageTitle unless it still shows the placeholder prompt, then
 * change application state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AndroidSharePictureWindow : IWindow
{
    public GameObject BackgroundTexture;
    public GameObject downBackground; //说话窗口
    public GameObject upBackground;
    public UILabel titleLabel;  //画面标题
    public GameObject inputTitleLabel; //输入标题位置

    private void Start()
    {
        StartCoroutine(GetMainTexture());

        if (ScreenshotManager.sInstance.CameraSceneImageTitle != string.Empty && ScreenshotManager.sInstance.CameraSceneImageTitle != "请输入标题")
        {
            titleLabel.text = ScreenshotManager.sInstance.CameraSceneImageTitle;
        }

        WindowManager.sInstance.tempButtonOnClickFunction = BackMain;
    }

    private void OnEnable()
    {
        float theWidth = 0.0f;
        float theHeight = 0.0f;

        // Orders the sides as long and short so the ratio below is the same in portrait and
        // landscape.
        if (Screen.height > Screen.width)
        {
            theWidth = Screen.height;
            theHeight = Screen.width;
        }
        else
        {
            theWidth = Screen.width;
            theHeight = Screen.height;
        }

        // Short side over long side: 1280x720 gives 0.5625 and keeps the anchor, while 1024x768
        // gives 0.75 and re-parents the anchor to upBackground.
        if (theHeight/theWidth >= 0.6f)
        {
            UIAnchor upAnchor = inputTitleLabel.GetComponent<UIAnchor>();
            upAnchor.container = upBackground;
        }
    }

    //获得主摄像机截屏
    IEnumerator GetMainTexture()
    {
        // With image number 0 this reads "mianCameraShotImage0.png" under the save-shot folder, as
        // a file URL so WWW can load it.
        string filePath = "file://" + GlobalSetting.GetSaveShotPath() + "/mianCameraShotImage" + ScreenshotManager.sInstance.CameraSceneImageNumber.ToString() + ".png";
        WWW www = new WWW(filePath);
        // Suspends the coroutine until the load finishes, so the texture is only read afterwards.
        yield return www;
        BackgroundTexture.GetComponent<UITexture>().mainTexture = www.texture;
        www.Dispose();
    }

    private void Update()
    {

    }

    public void BackMain()
    {
        if (UserInfo.GetUserInfo.theSceneId == 0)
        {
            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
        }
        else if (UserInfo.GetUserInfo.theSceneId == 1)
        {
            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Expression);
        }
    }

    public void BackCamera()
    {
        if (titleLabel.text != "请输入标题")
        {
            ScreenshotManager.sInstance.CameraSceneImageTitle = titleLabel.text;
        }

        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_AndroidCutScreen);
    }

    public void AddCamera()
    {
        if (titleLabel.text != "请输入标题")
        {
            ScreenshotManager.sInstance.CameraSceneImageTitle = titleLabel.text;
        }

        // Advances the shared image number before switching state, so the next visit to this
        // window builds its path from the next index.
        ScreenshotManager.sInstance.CameraSceneImageNumber = ScreenshotManager.sInstance.CameraSceneImageNumber + 1;

        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_AndroidCutScreen);
    }
    //分享
    public void BackShare()
    {
        if (titleLabel.text != "请输入标题")
        {
            ScreenshotManager.sInstance.CameraSceneImageTitle = titleLabel.text;
        }

        // A title still equal to the placeholder, whether typed or stored, is sent as an empty
        // string.
        if (ScreenshotManager.sInstance.CameraSceneImageTitle == "请输入标题")
        {
            ScreenshotManager.sInstance.CameraSceneImageTitle = string.Empty;
        }

        // The image number goes out one-based: number 0 is shared as "1".
        AndroidAndIOSManager.sInstance.OnMainCameraShare(ScreenshotManager.sInstance.CameraSceneImageTitle, (ScreenshotManager.sInstance.CameraSceneImageNumber+1).ToString(), string.Empty, string.Empty);
    }
}
