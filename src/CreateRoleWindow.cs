/*
 * Runs the role creation screen. Start hides the name input, sets the creating role's Sex to 0,
 * makes OnClickBack the shared back handler, and shows a one-time prompt when no roles exist and
 * the "isFirstCreatRole" start value is "0". The sex buttons write Sex as 1 or 0 and swap the two
 * button sprites. OK with a non-empty name stores the name and changes to AS_ChangeRole. An empty
 * name adds a UIPlayTween to the OK button; its finish callback, InputTipsFinshed, plays it back
 * once and then removes it, with isInputShan telling the two finishes apart.
 */
using UnityEngine;

public class CreateRoleWindow : IWindow
{
    //游戏对象引用
    public GameObject inputNameObject;
    public UIInput inputName;
    public UIButton okButton;
    public UIButton maleButton;
    public UIButton femaleButton;
    public UISprite maleBGSprite;
    public UISprite femaleBGSprite;

    //是否抖动
    private bool isInputShan;

    public static uint id;

    #region 修改按钮贴图
    /// <summary>
    /// Normal-state sprite names for the two sex buttons; the names ending in 2 mark the selected
    /// sex.
    /// </summary>
    private static string MALE_NORMAL = "xj_jd_m";
    private static string FEMALE_NORMAL = "xj_jd_f";
    private static string MALE_SELECT = "xj_jd_m2";
    private static string FEMALE_SELECT = "xj_jd_f2";
    #endregion
    
    void Start()
    {
        //抖动初始化
        isInputShan = false;
        inputNameObject.SetActive(false);

        // Sex starts at 0, the same value OnClickFemale sets, but neither button sprite is
        // switched here.
        RoleManager.sInstance.CreatingRole.Sex = 0;

        WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(this.OnClickBack);

        //如果是新账号，并且之前没有创建过角色，弹出创建魔将提示框
        if (RoleManager.sInstance.GetRoleList().Count == 0 && StartConfig.GetStartData("isFirstCreatRole") == "0")
        {
            // Writing "1" before the prompt is shown keeps it from appearing again, because the
            // check needs exactly "0".
            StartConfig.SetStartData("isFirstCreatRole", "1");
            WindowManager.sInstance.Show("PromptBoxWindow", gameObject, string.Empty, "info_0094", "info_0095", string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }
    
    void Update()
    {
    }

    //选择性别男
    public void OnClickMale()
    {
        Debug.Log("点击了选择男");

        RoleManager.sInstance.CreatingRole.Sex = 1;
        maleButton.normalSprite = MALE_SELECT;
        femaleButton.normalSprite = FEMALE_NORMAL;
    }

    //选择性别女
    public void OnClickFemale()
    {
        Debug.Log("点击了选择女");

        RoleManager.sInstance.CreatingRole.Sex = 0;
        maleButton.normalSprite = MALE_NORMAL;
        femaleButton.normalSprite = FEMALE_SELECT;
    }

    //点击Ok按钮
    public void OnClickOk()
    {
        Debug.Log("点击了OK");

        // Only emptiness is checked, so a name made of spaces is accepted.
        if (inputName.value.Length > 0)
        {
            RoleManager.sInstance.CreatingRole.Name = inputName.value;

            ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_ChangeRole);
        }
        else
        {
            isInputShan = true;

            // The tween is added only when none exists, so repeated taps while it runs add
            // nothing.
            if (okButton.gameObject.GetComponent<UIPlayTween>() == null)
            {
                {
                    UIPlayTween tween = okButton.gameObject.AddComponent<UIPlayTween>();
                    tween.includeChildren = true;
                    tween.tweenGroup = 3;
                    tween.tweenTarget = inputName.gameObject;
                    tween.playDirection = AnimationOrTween.Direction.Toggle;
                    // Registering InputTipsFinshed lets the end of the first play trigger the
                    // return half of the shake.
                    EventDelegate.Add(tween.onFinished, InputTipsFinshed);
                }
            }
        }
    }

    #region 退出此界面
    //点击退回按钮
    public void OnClickBack()
    {
        Debug.Log("点击了Back");

        ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
    }
    #endregion

    #region 动画
    
    //选择性别完成
    public void SelectSexMoveFinshed()
    {
        inputNameObject.SetActive(true);
        // Selecting the input right after activating it puts focus on the name field.
        inputName.isSelected = true;
    }
    #endregion

    public void InputTipsFinshed()
    {
        // On the first finish, with the flag set, the tween plays in reverse and the flag clears.
        // The next finish reaches the else branch and destroys the tween, so a later empty OK
        // creates a fresh one.
        if (isInputShan)
        {
            UIPlayTween tween = okButton.gameObject.GetComponent<UIPlayTween>();

            if (tween != null)
            {
                tween.includeChildren = true;
                tween.tweenGroup = 3;
                tween.tweenTarget = inputName.gameObject;
                tween.playDirection = AnimationOrTween.Direction.Toggle;
                tween.Play(false);
                isInputShan = false;
            }
        }
        else
        {
            UIPlayTween tween = okButton.gameObject.GetComponent<UIPlayTween>();
            if (tween != null)
            {
                NGUITools.Destroy(tween);
            }
        }
    }
}
