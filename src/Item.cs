/*
 * Holds default item ids and skin colors as static fields, and defines the item and item-component
 * records. IItem keeps its components in a map keyed by a position byte. GetItemComponent returns
 * the component at one position, and GetItemComponentOne returns whichever component the map
 * enumerates first; both give null when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 默认的物品表
/// </summary>
public class ItemDefaultId
{
    #region 默认性别类物品ID——与后台表一致
    /// <summary>
    /// 默认女娃发型
    /// </summary>
    public static uint FEMALE_HAIR_DEFAULT = 11011;

    /// <summary>
    /// 默认女娃脸部
    /// </summary>
    public static uint FEMALE_FACE_DEFAULT = 10002;

    /// <summary>
    /// 默认女娃眼睛
    /// </summary>
    public static uint FEMALE_EYE_DEFAULT = 13011;

    /// <summary>
    /// 默认女娃眼睫毛
    /// </summary>
    public static uint FEMALE_EYEBROWS_DEFAULT = 12015;

    /// <summary>
    /// 默认女娃鼻子
    /// </summary>
    public static uint FEMALE_NOSE_DEFAULT = 14002;

    /// <summary>
    /// 默认女娃嘴巴
    /// </summary>
    public static uint FEMALE_MOUTH_DEFAULT = 15014;

    /// <summary>
    /// 默认女娃特征
    /// </summary>
    public static uint FEMALE_FEATURES_DEFAULT = 16002;

    /// <summary>
    /// 默认女娃眼镜
    /// </summary>
    public static uint FEMALE_GLASSES_DEFAULT;

    /// <summary>
    /// 默认女娃衣服
    /// </summary>
    public static uint FEMALE_UPPERCLOTHES_DEFAULT = 18021;

    /// <summary>
    /// 默认女娃鞋
    /// </summary>
    public static uint FEMALE_SHOES_DEFAULT;

    /// <summary>
    /// 默认女娃裙子
    /// </summary>
    public static uint FEMALE_LOWERCLOTHES_DEFAULT = 19021;

    /// <summary>
    /// 默认男娃发型
    /// </summary>
    public static uint MALE_HAIR_DEFAULT = 11024;

    /// <summary>
    /// 默认男娃脸部
    /// </summary>
    public static uint MALE_FACE_DEFAULT = 10002;

    /// <summary>
    /// 默认男娃眼睛
    /// </summary>
    public static uint MALE_EYE_DEFAULT = 13013;

    /// <summary>
    /// 默认男娃眼睫毛
    /// </summary>
    public static uint MALE_EYEBROWS_DEFAULT = 12010;

    /// <summary>
    /// 默认男娃鼻子
    /// </summary>
    public static uint MALE_NOSE_DEFAULT = 14002;

    /// <summary>
    /// 默认男娃嘴巴
    /// </summary>
    public static uint MALE_MOUTH_DEFAULT = 15014;

    /// <summary>
    /// 默认男娃特征
    /// </summary>
    public static uint MALE_FEATURES_DEFAULT = 16002;

    /// <summary>
    /// 默认男娃眼镜
    /// </summary>
    public static uint MALE_GLASSES_DEFAULT;

    /// <summary>
    /// 默认男娃衣服
    /// </summary>
    public static uint MALE_UPPERCLOTHES_DEFAULT;

    /// <summary>
    /// 默认男娃鞋
    /// </summary>
    public static uint MALE_SHOES_DEFAULT;

    /// <summary>
    /// 默认男娃裙子
    /// </summary>
    public static uint MALE_LOWERCLOTHES_DEFAULT = 19022;

    /// <summary>
    /// 默认肤色
    /// </summary>
    public static uint SKIN_COLOR = 21001; 
#endregion
}

/// <summary>
/// 默认的物品颜色
/// </summary>
public class ItemColorId
{
    #region 默认肤色
    /// <summary>
    /// 默认肤色
    /// </summary>
    public static Color SKINCOLOR_1 = Color.white;
    /// <summary>
    /// Channels are written as 0–255 values over 255f. The float divisor matters: 227/255 in
    /// integer math is 0, while 227/255f is about 0.890. The three-argument Color constructor sets
    /// alpha to 1. None of these fields is readonly, so an assignment changes the color for all
    /// later readers.
    /// </summary>
    public static Color SKINCOLOR_2 = new Color(1f, 227/255f, 227/255f);
    public static Color SKINCOLOR_3 = new Color(232/255f, 200/255f, 200/255f);
    public static Color SKINCOLOR_4 = new Color(201/255f, 156/255f, 156/255f);
    public static Color SKINCOLOR_5 = new Color(161/255f, 119/255f, 119/255f);
    public static Color SKINCOLOR_6 = new Color(1f, 171/255f, 158/255f);
    public static Color SKINCOLOR_7 = new Color(247/255f, 186/255f, 128/255f);
    public static Color SKINCOLOR_8 = new Color(252/255f, 238/255f, 143/255f);
    public static Color SKINCOLOR_9 = new Color(189/255f, 237/255f, 133/255f);
    public static Color SKINCOLOR_10 = new Color(112/255f, 227/255f, 179/255f);
    public static Color SKINCOLOR_11 = new Color(103/255f, 191/255f, 1f);
    public static Color SKINCOLOR_12 = new Color(206/255f, 179/255f, 242/255f);
    #endregion
}

/// <summary>
/// 物品部分组件类
/// </summary>
public class IItemComponent
{
    private string spriteName;
    private string atlasName;
    /// <summary>
    /// Pos is a plain byte here rather than an enum, and IItem uses it as the key of its component
    /// map.
    /// </summary>
    private byte pos;
    private float coordinateX;
    private float coordinateY;

    public string SpriteName
    {
        get { return spriteName; }
        set { spriteName = value; }
    }
    public string AtlasName
    {
        get { return atlasName; }
        set { atlasName = value; }
    }
    public byte Pos
    {
        get { return pos; }
        set { pos = value; }
    }

    public float CoordinateX
    {
        get { return coordinateX; }
        set { coordinateX = value; }
    }

    public float CoordinateY
    {
        get { return coordinateY; }
        set { coordinateY = value; }
    }
}
/// <summary>
/// 物品类
/// </summary>
public class IItem
{
    //需要显示的物品id
    private uint itemId;
    //需要显示的物品类型
    public EmItemType itemType;
    //需要显示的物品图标
    private string itemIcon;
    //需要显示的物品图标图集
    private string itemIconAtlas;
    //物品价格
    private uint gold;
    //设定的性别
    private byte sex;
    //物品组件组成的集合
    private Dictionary<byte, IItemComponent> itemComDic = new Dictionary<byte, IItemComponent>();

    public uint ItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }
    /// <summary>
    /// ItemType reads and writes the public itemType field, so setting either changes the same
    /// value.
    /// </summary>
    public EmItemType ItemType
    {
        get { return itemType; }
        set { itemType = value; }
    }
    public string ItemIcon
    {
        get { return itemIcon; }
        set { itemIcon = value; }
    }
    public string ItemIconAtlas
    {
        get { return itemIconAtlas; }
        set { itemIconAtlas = value; }
    }

    /// <summary>
    /// Gold is a uint here, while the pack classes keep gold as a string.
    /// </summary>
    public uint Gold
    {
        get { return gold; }
        set { gold = value; }
    }
    /// <summary>
    /// The setter replaces the whole map, so components added to the old map are no longer reached
    /// through GetItemComponent.
    /// </summary>
    public Dictionary<byte, IItemComponent> ItemComDic
    {
        get { return itemComDic; }
        set { itemComDic = value; }
    }
    /// <summary>
    /// Returns null for a pos with no component, for example any pos on an item whose map is empty.
    /// </summary>
    public IItemComponent GetItemComponent(byte pos)
    {
        if (itemComDic.ContainsKey(pos))
        {
            return itemComDic[pos];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Returns the value the Dictionary enumerates first, or null for an empty map. Dictionary does
    /// not guarantee enumeration order, so for an item with several components, the one returned is
    /// not defined by key or insertion order.
    /// </summary>
    public IItemComponent GetItemComponentOne()
    {
        if (itemComDic.Count >= 1)
        {
            foreach (KeyValuePair<byte, IItemComponent> kvp in itemComDic)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// sex is a plain byte, and IItem gives its values no meaning of its own.
    /// </summary>
    public byte Sex
    {
        get { return sex; }
        set { sex = value; }
    }
}
