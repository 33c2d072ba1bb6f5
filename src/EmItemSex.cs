/// <summary>
/// 物品性别，与角色的Sex字节一致：0女，1男。Items with Sex 2 fit both.
/// </summary>
public enum EmItemSex
{
    IS_FEMALE = 0,
    IS_MALE = 1,
}
