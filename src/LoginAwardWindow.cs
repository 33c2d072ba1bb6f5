/*
 * Shows the login-award strip and moves on to the next screen on submit. Start requests role info
 * from the server. For login day n from 1 to 7, it plays the tweens of the plain objects for days
 * 1 to n-1 and of the Dong object for day n; any other LoginDays value plays nothing. OnSumit does
 * nothing until CreateRole has set the flag.
 */
using UnityEngine;

public class LoginAwardWindow : IWindow 
{
    
    
	/// <summary>
	/// Set only by CreateRole; until then OnSumit returns at once.
	/// </summary>
	private bool isGetUserRoleInfo;       //是否已经进入创建人物状态

	public GameObject OneDayDongObject;
	public GameObject OneDayObject;
	public GameObject TwoDayDongObject;
	public GameObject TwoDayObject;
	public GameObject ThreeDayDongObject;
	public GameObject ThreeDayObject;
	public GameObject FourDayDongObject;
	public GameObject FourDayObject;
	public GameObject FiveDayDongObject;
	public GameObject FiveDayObject;
	public GameObject SixDayDongObject;
	public GameObject SixDayObject;
	public GameObject SevenDayDongObject;
	public GameObject SevenDayObject;
	public UISprite SevenSprite;
	public UILabel SevenMoney;
	public GameObject Sevenlab;     //七天礼包标示

    

	/// <summary>
	/// UI上点击按钮确定创建角色时的回调
	/// </summary>
	public void OnSumit()
	{
		if(!isGetUserRoleInfo)
		{
			return;
		}
		
        // Only a user with no roles whose isFirstLogin is still "0" goes to role creation, and the
        // flag is set to "1" before the state changes; everyone else goes to the main state.
        if (RoleManager.sInstance.GetRoleList().Count == 0 && StartConfig.GetStartData("isFirstLogin") == "0")
		{
			StartConfig.SetStartData("isFirstLogin","1");
			ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_NewRole);
		}
		else
		{
			ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_Main);
			
		}
	}

    public void CreateRole()
    {
        isGetUserRoleInfo = true;
    }

	void Start()
    {
        //发协议
        GetServerDataControler.GDC.GetRoleInfo(base.gameObject);

		string loginDays = UserInfo.GetUserInfo.LoginDays;
		if(loginDays == "1")
		{
			PlayAni(OneDayDongObject);
		}
		else
		if(loginDays == "2")
		{
			PlayAni(OneDayObject);
			PlayAni(TwoDayDongObject);
		}
		else
		if(loginDays == "3")
		{
			PlayAni(OneDayObject);
			PlayAni(TwoDayObject);
			PlayAni(ThreeDayDongObject);
		}		
		else
		if(loginDays == "4")
		{
			PlayAni(OneDayObject);
			PlayAni(TwoDayObject);
			PlayAni(ThreeDayObject);
			PlayAni(FourDayDongObject);
		}		else
		if(loginDays == "5")
		{
			PlayAni(OneDayObject);
			PlayAni(TwoDayObject);
			PlayAni(ThreeDayObject);
			PlayAni(FourDayObject);
			PlayAni(FiveDayDongObject);

		}		else
		if(loginDays == "6")
		{
			PlayAni(OneDayObject);
			PlayAni(TwoDayObject);
			PlayAni(ThreeDayObject);
			PlayAni(FourDayObject);
			PlayAni(FiveDayObject);
			PlayAni(SixDayDongObject);
		}		else
		if(loginDays == "7")
		{
			PlayAni(OneDayObject);
			PlayAni(TwoDayObject);
			PlayAni(ThreeDayObject);
			PlayAni(FourDayObject);
			PlayAni(FiveDayObject);
			PlayAni(SixDayObject);
			PlayAni(SevenDayDongObject);
			// Day 7 also swaps the seventh box's sprite, hides its label and shows the reward
			// amount from the user info.
			SevenSprite.spriteName = "ty_k_textbox2_share_p";
			Sevenlab.SetActive(false);
			SevenMoney.gameObject.SetActive(true);
			SevenMoney.text = UserInfo.GetUserInfo.sign_rewards;
		}
	}

	private void PlayAni(GameObject gameObject)
	{
		// Plays every UIPlayTween on the object; an object with none is left alone.
		UIPlayTween[] uipt = gameObject.GetComponents<UIPlayTween>();
		for(int i = 0;i < uipt.Length;i++)
		{
			uipt[i].Play(true);
		}
	}
    
    void Update()
    {

    }
}
