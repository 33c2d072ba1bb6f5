using System.Collections.Generic;

// Loads the data tables and switches screens: each state change makes the new state's window
// afresh in place of the last one.
public class ApplicationStateManager
{
	public static ApplicationStateManager sInstance = new ApplicationStateManager();

	public ApplicationState CurrentState;
	public ApplicationState LastState;

	private bool loaded;

	private static Dictionary<ApplicationState, string> windows = new Dictionary<ApplicationState, string>
	{
		{ ApplicationState.AS_Login, "CreateAccountWindow" },
		{ ApplicationState.AS_BeginPanelWindow, "BeginPanelWindow" },
		{ ApplicationState.AS_Main, "MainWindow" },
		{ ApplicationState.AS_NewRole, "CreateRoleWindow" },
		{ ApplicationState.AS_ChangeRole, "ChangeRoleWindow" },
		{ ApplicationState.AS_RoleManager, "RoleManagerWindow" },
		{ ApplicationState.AS_DownLoad, "DownloadWindow" },
		{ ApplicationState.AS_HeadGeneration, "HeadGenerationWindow" },
		{ ApplicationState.AS_Expression, "ExpressionNewWindow" },
		{ ApplicationState.AS_Shop, "ShopWindow" },
		{ ApplicationState.AS_AndroidCutScreen, "AndroidCutScreenWindow" },
		{ ApplicationState.AS_AndroidSharePicture, "AndroidSharePictureWindow" },
	};

	// Once; ItemConfig first, because the sets are made of its items.
	public void Initialization()
	{
		if (loaded)
		{
			return;
		}
		loaded = true;
		ItemConfig.LoadConfig(ItemConfig.FILE_NAME);
		ItemPackage.LoadConfig(ItemPackage.FILE_NAME);
		ActionAnimationConfig.LoadConfig(ActionAnimationConfig.FILE_NAME);
		AnimationPackage.LoadConfig(AnimationPackage.FILE_NAME);
		ExpressionAnimationConfig.LoadConfig(ExpressionAnimationConfig.FILE_NAME);
		EffectAnimationConfig.LoadConfig(EffectAnimationConfig.FILE_NAME);
		CameraItems.LoadConfig(CameraItems.FILE_NAME);
	}

	public void ChangeState(ApplicationState state)
	{
		// The first state may come before PisApplication.Start has loaded the tables.
		Initialization();
		// Until the tutorial has been seen it comes before the login screen; it ends by writing
		// "isFirstPlay" and changing to AS_Login.
		if (state == ApplicationState.AS_Login && StartConfig.GetStartData("isFirstPlay") == "0")
		{
			state = ApplicationState.AS_BeginPanelWindow;
		}
		// Set before the new window starts: windows read LastState in their Start.
		LastState = CurrentState;
		CurrentState = state;
		WindowManager.sInstance.Hide("LoadingWindow");
		WindowManager.sInstance.Hide(windows[LastState]);
		WindowManager.sInstance.Show(windows[state]);
	}
}
