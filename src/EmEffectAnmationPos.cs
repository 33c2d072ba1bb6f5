/// <summary>
/// 特效挂点。The numbers are the keys IRole.LoadEffect maps to its effect nodes.
/// </summary>
public enum EmEffectAnmationPos : uint
{
    /// <summary>
    /// Values run from 1 to 25 with no gap and no 0. Since the numeric value is the key,
    /// renumbering a member changes the meaning of every number already in use.
    /// </summary>
    EFP_FRONT_1 = 1,
    EFP_FRONT_2 = 2,
    EFP_FRONT_3 = 3,
    EFP_BACK_1 = 4,
    EFP_BACK_2 = 5,
    EFP_BACK_3 = 6,
    EFP_LEFT_HEAD_1 = 7,
    EFP_LEFT_HEAD_2 = 8,
    EFP_LEFT_HEAD_FRONT = 9,
    EFP_RIGHT_HEAD_1 = 10,
    EFP_RIGHT_HEAD_2 = 11,
    EFP_RIGHT_HEAD_FRONT_1 = 12,
    EFP_RIGHT_HEAD_FRONT_2 = 13,
    EFP_RIGHT_HEAD_FRONT_3 = 14,
    EFP_FOOT_1 = 15,
    EFP_FOOT_2 = 16,
    EFP_FOOT_3 = 17,
    EFP_FRONT_FACE_1 = 18,
    EFP_FRONT_FACE_2 = 19,
    EFP_FRONT_FACE_3 = 20,
    EFP_FRONT_FACE_4 = 21,
    EFP_LEFT_HAND_1 = 22,
    EFP_RIGHT_HAND_1 = 23,
    EFP_LEFT_HAND_2 = 24,
    EFP_SYMBOL = 25,
}
