using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 套装 (costume set, server kind "15"). LoadConfig needs ItemConfig loaded first, because the
/// parts and the background are ItemConfig items.
/// </summary>
public class ItemPackage
{
    //套装*策划表键值
    public string id;
    //套装*策划表价格，"0"为不可用金币购买
    public string gold;
    //套装*策划表代币价格
    public string token;
    //套装*策划表图标
    public string PackAgeIcon;
    //套装*策划表图标图集
    public string PackAgeIconAtlas;
    //套装*策划表性别，0女，1男，2全部
    public byte sex;
    //是否男女两套
    public bool haveTwoSex;
    //单性别套装的物品，或两套中男装的物品
    public List<IItem> ItemList = new List<IItem>();
    //两套中女装的物品
    public List<IItem> FeMaleList = new List<IItem>();
    //套装背景
    public IItem Background;

    public ItemPackage() { }

    /// <summary>
    /// Sets for sale. MoveToUserDic moves a set from here to MyDicItemPackage.
    /// </summary>
    public static Dictionary<string, ItemPackage> DicItemPackage = new Dictionary<string, ItemPackage>();
    /// <summary>
    /// Sets the user owns, filled only by MoveToUserDic.
    /// </summary>
    public static Dictionary<string, ItemPackage> MyDicItemPackage = new Dictionary<string, ItemPackage>();

    public static string FILE_NAME = "ItemPackage";

    /// <summary>
    /// An unknown or already owned id is ignored.
    /// </summary>
    public static void MoveToUserDic(string id)
    {
        if (DicItemPackage.ContainsKey(id))
        {
            MyDicItemPackage.Add(id, DicItemPackage[id]);
            DicItemPackage.Remove(id);
        }
    }

    /// <summary>
    /// 套装背景成为已拥有背景和当前主背景。A null set or a set without background changes nothing.
    /// </summary>
    public static void AddBackGround(ItemPackage package)
    {
        if (package == null || package.Background == null)
        {
            return;
        }
        ItemConfig.MoveItemToUserDic(EmItemType.IT_BackGroud, package.Background);
        StartConfig.TheMainBackground = package.Background.ItemId.ToString();
    }

    public static void LoadConfig(string configPath)
    {
        TextAsset txtAsset = Resources.Load(configPath) as TextAsset;
        string config = txtAsset.text;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(config);

        XmlNode root = xmlDoc.SelectSingleNode("PackAges");
        if (root.NodeType == XmlNodeType.Comment)
        {
            return;
        }
        XmlElement rootEle = (XmlElement)root;
        XmlNodeList indexNl = rootEle.ChildNodes;
        for (int i = 0; i < indexNl.Count; i++)
        {
            if (indexNl[i].NodeType == XmlNodeType.Comment)
            {
                continue;
            }
            XmlElement packageEle = (XmlElement)indexNl[i];

            ItemPackage package = new ItemPackage();
            // The id must be numeric: the windows parse it with uint.Parse.
            package.id = uint.Parse(packageEle.GetAttribute("PackAgeID")).ToString();
            package.PackAgeIcon = packageEle.GetAttribute("PackAgeIcon");
            package.PackAgeIconAtlas = packageEle.GetAttribute("PackAgeIconAtlas");
            package.gold = uint.Parse(packageEle.GetAttribute("gold")).ToString();
            package.token = "0";
            if (!string.IsNullOrEmpty(packageEle.GetAttribute("token")))
            {
                package.token = uint.Parse(packageEle.GetAttribute("token")).ToString();
            }
            if (!string.IsNullOrEmpty(packageEle.GetAttribute("sex")))
            {
                package.sex = byte.Parse(packageEle.GetAttribute("sex"));
            }
            if (!string.IsNullOrEmpty(packageEle.GetAttribute("haveTwoSex")))
            {
                package.haveTwoSex = Convert.ToBoolean(uint.Parse(packageEle.GetAttribute("haveTwoSex")));
            }
            if (!string.IsNullOrEmpty(packageEle.GetAttribute("Background")))
            {
                package.Background = FindItem(uint.Parse(packageEle.GetAttribute("Background")));
            }

            XmlNodeList itemList = packageEle.ChildNodes;
            for (int j = 0; j < itemList.Count; j++)
            {
                if (itemList[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement itemEle = (XmlElement)itemList[j];
                IItem item = FindItem(uint.Parse(itemEle.GetAttribute("itemId")));
                if (item == null)
                {
                    Debug.LogError("ItemPackage " + package.id + ": no item " + itemEle.GetAttribute("itemId"));
                    continue;
                }
                // female="1" puts the part in the female list of a two-sex set.
                if (itemEle.GetAttribute("female") == "1")
                {
                    package.FeMaleList.Add(item);
                }
                else
                {
                    package.ItemList.Add(item);
                }
            }
            // A duplicate PackAgeID throws, and so does a second load.
            DicItemPackage.Add(package.id, package);
        }
    }

    //套装物品：只属于套装的物品(ispackage="1")或普通物品
    private static IItem FindItem(uint itemId)
    {
        IItem item = ItemConfig.GetItem(itemId);
        if (item == null)
        {
            item = ItemConfig.GetSDItem(itemId);
        }
        return item;
    }
}
