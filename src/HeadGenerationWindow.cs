/*
 * Plays the head-generation sequence for the selected role. Start sends the back button to
 * OnClickBack, holds the role still and plays mainObject's tweens after one second. From 0.3
 * seconds on, it stores the capture rect for ScreenshotManager every 0.1 seconds. HeadMoveFinished
 * starts the head screenshot coroutine, shows jiaoObject and plays its tweens 0.3 seconds later,
 * and shows the text 0.5 seconds after that.
 */
using UnityEngine;

public class HeadGenerationWindow : IWindow 
{

	
	#region inspector参数
	public GameObject headObject;
	public GameObject mainObject;
	public GameObject jiaoObject;
	public GameObject textObject;

	//人物
	public GameObject roleObject;
    public GameObject RectSpriteTR;
    public GameObject RectSpriteBL;
    private IRole role;

    #endregion

    void Start () 
	{
		WindowManager.sInstance.tempButtonOnClickFunction = new WindowManager.ButtonOnClickDelegate(OnClickBack);
		role = roleObject.GetComponentInChildren<IRole>();
		if(role != null)
		{
			role.Play("stand");
			role.Stop();
		}
		jiaoObject.SetActive(false);
		textObject.SetActive(false);

		// Skipped like the calls above when roleObject has no IRole child.
		if(role != null)
		{
			role.ThisUserRole = RoleManager.sInstance.CurrentSelectRole;
			role.ChangeSelected();
		}

		Invoke("PlayGenerationAni",1.0f);

        InvokeRepeating("SetCutScreenRect", 0.3f, 0.1f);

    }

    private void SetCutScreenRect()
    {
        // The rect spans the screen points of the two marker sprites. With bottom-left (100, 200)
        // and top-right (500, 600) it is 400 by 400, and it needs Camera.main to exist.
        var bl = (Vector2)Camera.main.WorldToScreenPoint(RectSpriteBL.transform.position);
        var tr = (Vector2)Camera.main.WorldToScreenPoint(RectSpriteTR.transform.position);
        ScreenshotManager.sInstance.ExpressionShareScreenBeginPoint = (Vector2)Camera.main.WorldToScreenPoint(RectSpriteBL.transform.position);
        ScreenshotManager.sInstance.ExpressionShareScreenW = tr.x - bl.x;
        ScreenshotManager.sInstance.ExpressionShareScreenH = tr.y - bl.y;
    }

	void Update () 
	{
       
    }

	public void OnClickBack()
	{
		ApplicationStateManager.sInstance.ChangeState(ApplicationState.AS_RoleManager);
	}

	public void PlayGenerationAni()
	{
		UIPlayTween[] uipt = mainObject.GetComponents<UIPlayTween>();
		for(int i = 0;i < uipt.Length;i++)
		{
			uipt[i].Play(true);
		}
	}

	public void HeadMoveFinished()
	{
		CoroutineProvider.sInstance.StartCoroutine(ScreenshotManager.sInstance.HeadScreenShot());
		Invoke("InvokeCornerMove",0.3f);
	}

	private void InvokeCornerMove()
	{
		jiaoObject.SetActive(true);
		PlayCornerMoveAni();
	}
	/// <summary>
	/// 放大动画
	/// </summary>
	public void PlayCornerMoveAni()
	{
		UIPlayTween[] uipt = jiaoObject.GetComponents<UIPlayTween>();
		for(int i = 0;i < uipt.Length;i++)
		{
			uipt[i].Play(true);
		}
		Invoke("ShowTextPhoto",0.5f);
	}

	public void ShowTextPhoto()
	{
		textObject.SetActive(true);
		UIPlayTween uipt = textObject.GetComponent<UIPlayTween>();
	
		// The text tween plays only if the object has a UIPlayTween.
		if(uipt != null)
		{
			uipt.Play (true);
		}
	}

}
