/// <summary>
/// 物品类型。The numbers are the server's item kinds (material_type), the same as
/// ShopWindow.GoodsType: items are sent and read back as these numbers.
/// </summary>
public enum EmItemType
{
    IT_FACE = 1,
    IT_EYE = 2,
    IT_HAIR = 3,
    IT_EYEBROW = 4,
    IT_NOSE = 5,
    IT_FEATURES = 6,
    IT_MOUTH = 7,
    IT_GLASSES = 9,
    IT_UPPERCLOTHES = 10,
    IT_LOWERCLOTHES = 11,
    IT_SHOES = 12,
    IT_SKINCOLOR = 13,
    IT_EquipSuit = 15,
    IT_BackGroud = 17,
}
