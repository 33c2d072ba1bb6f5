// The app's screens; ApplicationStateManager shows one window for each.
public enum ApplicationState
{
	AS_Login,
	AS_BeginPanelWindow,
	AS_Main,
	AS_NewRole,
	AS_ChangeRole,
	AS_RoleManager,
	AS_DownLoad,
	AS_HeadGeneration,
	AS_Expression,
	AS_Shop,
	AS_AndroidCutScreen,
	AS_AndroidSharePicture,
}
