/// <summary>
/// 表情组件在脸上的位置 (the pos attribute of an expression part, one part per position).
/// </summary>
public enum EmExpressionAnmationPos : byte
{
    EAP_LEFT_EYE = 1,
    EAP_RIGHT_EYE = 2,
    EAP_LEFT_EYEBROW = 3,
    EAP_RIGHT_EYEBROW = 4,
    EAP_MOUTH = 5,
    //腮红、眼泪等
    EAP_DECORATION = 6,
}
