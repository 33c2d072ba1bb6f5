/// <summary>
/// 默认动作：角色Animator的待机状态名，由IRole.Play(string)播放
/// </summary>
public class ActionDefault
{
    public static string ANIMATION_MOREN = "stand";
}
