/*
 * Fills a seven-day sign-in reward panel and a four-quest task panel from UserInfo.GetUserInfo.DQ
 * once in Start, and plays entry tweens that show how far the login streak has reached. The day
 * labels read sign_reward indexes 0 to 6 and the quest labels read QuestList indexes 0 to 3, so
 * both lists need at least that many entries. LoginDays is compared as a string from "1" to "7",
 * and any other value plays no day tween. Check marks appear for each quest whose haveDone is set,
 * or for all four when isAllDone is set. OnClickBack hides the window through WindowManager.
 */
using UnityEngine;

public class RenWuRewardWindow : IWindow
{
    /// <summary>
    /// Reward amounts for days one to seven, filled from sign_reward in that order.
    /// </summary>
    public UILabel OneDayMoney;
    public UILabel TwoDayMoney;
    public UILabel ThreeDayMoney;
    public UILabel FourDayMoney;
    public UILabel FiveDayMoney;
    public UILabel SixDayMoney;
    public UILabel SevenDayMoney;

    public UILabel ShareMoneyOne;
    public UILabel ShareMoneyTwo;
    public UILabel ShareMoneyThree;
    public UILabel ShareMoneyFour;

    /// <summary>
    /// One check mark per quest; this class only switches them on, so their starting state in the
    /// scene is what shows for unfinished quests.
    /// </summary>
    public GameObject GouOne;
    public GameObject GouTwo;
    public GameObject GouThree;
    public GameObject GouFour;

    public UILabel introductionOne;
    public UILabel introductionTwo;
    public UILabel introductionThree;
    public UILabel introductionFour;

    public UILabel TokenOne;
    public UILabel TokenTwo;
    public UILabel TokenThree;
    public UILabel TokenFour;

    /// <summary>
    /// Each day has a plain object and a Dong object; PlayAni plays the UIPlayTween components on
    /// whichever one the login count selects.
    /// </summary>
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

    void Start()
    {
        OneDayMoney.text = UserInfo.GetUserInfo.DQ.sign_reward[0];
        TwoDayMoney.text = UserInfo.GetUserInfo.DQ.sign_reward[1];
        ThreeDayMoney.text = UserInfo.GetUserInfo.DQ.sign_reward[2];
        FourDayMoney.text = UserInfo.GetUserInfo.DQ.sign_reward[3];
        FiveDayMoney.text = UserInfo.GetUserInfo.DQ.sign_reward[4];
        SixDayMoney.text = UserInfo.GetUserInfo.DQ.sign_reward[5];
        SevenDayMoney.text = UserInfo.GetUserInfo.DQ.sign_reward[6];
        // Example: "3" plays the plain tweens for days one and two and the Dong tween for day
        // three; "0" or "8" matches no branch, so no day tween plays.
        string loginDays = UserInfo.GetUserInfo.LoginDays;
        if(loginDays == "1")
        {
            PlayAni(OneDayDongObject);
        }
        else if(loginDays == "2")
        {
            // Earlier days play the plain object's tweens and the current day plays its Dong
            // variant; on day 1 its Dong variant is the one played.
            PlayAni(OneDayObject);
            PlayAni(TwoDayDongObject);
        }
        else if(loginDays == "3")
        {
            PlayAni(OneDayObject);
            PlayAni(TwoDayObject);
            PlayAni(ThreeDayDongObject);
        }
        else if (loginDays == "4")
        {
            PlayAni(OneDayObject);
            PlayAni(TwoDayObject);
            PlayAni(ThreeDayObject);
            PlayAni(FourDayDongObject);
        }
        else if(loginDays == "5")
        {
            PlayAni(OneDayObject);
            PlayAni(TwoDayObject);
            PlayAni(ThreeDayObject);
            PlayAni(FourDayObject);
            PlayAni(FiveDayDongObject);
        }
        else if(loginDays == "6")
        {
            PlayAni(OneDayObject);
            PlayAni(TwoDayObject);
            PlayAni(ThreeDayObject);
            PlayAni(FourDayObject);
            PlayAni(FiveDayObject);
            PlayAni(SixDayDongObject);
        }
        else if(loginDays == "7")
        {
            PlayAni(OneDayObject);
            PlayAni(TwoDayObject);
            PlayAni(ThreeDayObject);
            PlayAni(FourDayObject);
            PlayAni(FiveDayObject);
            PlayAni(SixDayObject);
            PlayAni(SevenDayDongObject);
        }
        // This sets every mark first, and the per-quest checks below can only add marks, so with
        // isAllDone all four stay shown whatever haveDone holds.
        if(UserInfo.GetUserInfo.DQ.isAllDone)
        {
            GouOne.SetActive(true);
            GouTwo.SetActive(true);
            GouThree.SetActive(true);
            GouFour.SetActive(true);
        }
        // Gold, token and introduction texts for quest n come from QuestList[n - 1].
        ShareMoneyOne.text = UserInfo.GetUserInfo.DQ.QuestList[0].gold;
        ShareMoneyTwo.text = UserInfo.GetUserInfo.DQ.QuestList[1].gold;
        ShareMoneyThree.text = UserInfo.GetUserInfo.DQ.QuestList[2].gold;
        ShareMoneyFour.text = UserInfo.GetUserInfo.DQ.QuestList[3].gold;

        TokenOne.text = UserInfo.GetUserInfo.DQ.QuestList[0].token;
        TokenTwo.text = UserInfo.GetUserInfo.DQ.QuestList[1].token;
        TokenThree.text = UserInfo.GetUserInfo.DQ.QuestList[2].token;
        TokenFour.text = UserInfo.GetUserInfo.DQ.QuestList[3].token;

        if(UserInfo.GetUserInfo.DQ.QuestList[0].haveDone)
        {
            GouOne.SetActive(true);
        }
        if (UserInfo.GetUserInfo.DQ.QuestList[1].haveDone)
        {
            GouTwo.SetActive(true);
        }
        if (UserInfo.GetUserInfo.DQ.QuestList[2].haveDone)
        {
            GouThree.SetActive(true);
        }
        if (UserInfo.GetUserInfo.DQ.QuestList[3].haveDone)
        {
            GouFour.SetActive(true);
        }
        introductionOne.text = UserInfo.GetUserInfo.DQ.QuestList[0].introduction;
        introductionTwo.text = UserInfo.GetUserInfo.DQ.QuestList[1].introduction;
        introductionThree.text = UserInfo.GetUserInfo.DQ.QuestList[2].introduction;
        introductionFour.text = UserInfo.GetUserInfo.DQ.QuestList[3].introduction;
    }

    /// <summary>
    /// Plays every UIPlayTween on the object forward; an object with none is left as it is.
    /// </summary>
    void PlayAni(GameObject gameObject)
    {
        UIPlayTween[] tempAni = gameObject.GetComponents<UIPlayTween>();
        for (int i = 0; i < tempAni.Length; i++)
        {
            tempAni[i].Play(true);
        }
    }

    /// <summary>
    /// Hides the window by its registered name.
    /// </summary>
    public void OnClickBack()
    {
        WindowManager.sInstance.Hide("RenWuRewardWindow");
    }

    void Update()
    {
    }
}
