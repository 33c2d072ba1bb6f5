/// <summary>
/// 动作类
/// </summary>
public class IActionAnimation
{
    /// <summary>
    /// This is the key of ActionAnimationConfig's maps and id list; it is set once from the row's
    /// AnimationId.
    /// </summary>
    private uint animationId;
    //角色Animator的状态名
    private string animationName;
    private string showName;
    //定格画面的归一化时间，0到1
    private float pauseFrames;
    //表情Id，11111表示不显示在表情列表中
    private uint expressionId;
    //特效Id，找不到即无特效
    private uint effectId;
    //价格
    private string gold = "0";

    public uint AnimationId
    {
        get { return animationId; }
        set { animationId = value; }
    }
    public string AnimationName
    {
        get { return animationName; }
        set { animationName = value; }
    }
    public string ShowName
    {
        get { return showName; }
        set { showName = value; }
    }
    /// <summary>
    /// Read with the invariant culture from the PauseFrames attribute.
    /// </summary>
    public float PauseFrames
    {
        get { return pauseFrames; }
        set { pauseFrames = value; }
    }
    public uint ExpressionId
    {
        get { return expressionId; }
        set { expressionId = value; }
    }
    public uint EffectId
    {
        get { return effectId; }
        set { effectId = value; }
    }
    /// <summary>
    /// Gold is kept as text. It stays "0" when the row has no gold attribute; otherwise it holds
    /// the attribute's decimal value, for example "0050" is stored as "50".
    /// </summary>
    public string Gold
    {
        get { return gold; }
        set { gold = value; }
    }
}
