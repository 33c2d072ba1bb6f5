/// <summary>
/// 表情组件类型 (the type attribute of an expression part).
/// </summary>
public enum EmExpressionComponentType : byte
{
    //AnimationAtlas中的一张图片
    ECT_SPRITE = 0,
}
