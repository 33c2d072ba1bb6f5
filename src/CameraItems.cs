/*
 * Loads three kinds of camera item packs from one XML text resource into static maps: backgrounds,
 * recognition bubbles and decorations. LoadConfig reads the background, bubble and decoration
 * sections of the Items root in that order. In each section it turns every package element into a
 * pack and every element child of a package into an item of the matching type. Each pack is filed
 * by its PackAgeID in the matching Dic map, and the three MoveToUserDic methods later move a pack
 * by key into the matching MyDic map. A background item holds either a solid color or an image
 * reference, chosen by its isColor attribute.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 镜头背景，识别气泡，装饰物
/// </summary>
public class CameraItems
{
    #region 策划表项目类
    /// <summary>
    /// One recognition bubble; LoadConfig reads its id, image, LableBG and ItemAtlas attributes
    /// from the item element.
    /// </summary>
    public class Bubble
    {
        //识别气泡*策划表项目*识别气泡ID
        public string id;
        //识别气泡*策划表项目*识别气泡名字
        public string name;
        //识别气泡*策划表项目*识别气泡图片
        public string imagepath;
        public string LableBG;
        //识别气泡*策划表项目*识别气泡所在图集命
        public string atlas;
        public float widthPer;
        public float heightPer;
    }

    public class Decoration
    {
        //装饰物*策划表项目*id
        public string id;
        //装饰物*策划表项目*nam
        public string name;
        //装饰物*策划表项目*装饰物图片
        public string imagepath;
        //装饰物*策划表项目*装饰物图集命名
        public string atlas;
    }

    //背景
    public class BackGround
    {
        public string id;
        public string name;
        public string imagepath;
        public string atlas;
        /// <summary>
        /// When true, LoadConfig fills color and leaves imagepath and atlas null. When false, it
        /// fills imagepath and atlas, and color keeps the default all-zero value, alpha included.
        /// </summary>
        public bool isColor;
        /// <summary>
        /// Channels lie in 0 to 1 when the config values lie in 0 to 255, and alpha is 1 for every
        /// color item LoadConfig reads.
        /// </summary>
        public Color color;
    }
    #endregion

    #region 策划表背景类
    //一个背景就是一个包，和其他背景互斥并只有一个被使用，包没有等级限制
    public class ItemPackage
    {
        //背景*策划表背景*背景包ID
        public string id;
        //背景*策划表背景*背景包名称
        public string name;
        //背景*策划表背景*背景包图标
        public string icon;
        //背景*策划表背景*背景包图集命名
        public string atlas;
        //背景*策划表背景*token
        public string token;
        //背景*策划表背景*背景包价格，未定价为0
        public string gold;
        public ItemPackage() { }
    }

    //识别气泡包
    public class BubblePackage : ItemPackage
    {
        public List<Bubble> list = new List<Bubble>();
        public BubblePackage() { }
    }
    //装饰物包
    public class DecorationPackage : ItemPackage
    {
        public List<Decoration> list = new List<Decoration>();
        public DecorationPackage() { }
    }
    //背景包
    public class BackGroundPackage : ItemPackage
    {
        //背景*策划表背景*背景包是否可用
        public bool isBound;
        /// <summary>
        /// Backgrounds of this pack in element order; each entry is either a color or an image.
        /// </summary>
        public List<BackGround> list = new List<BackGround>();
        public BackGroundPackage() { }
    }
    #endregion

    /// <summary>
    /// Each of the three kinds has a pair of maps keyed by PackAgeID. The Dic map gets every pack
    /// LoadConfig reads, and the MyDic map gets only packs moved by the matching MoveToUserDic
    /// method.
    /// </summary>
    public static Dictionary<string, BubblePackage> DicBubbolPackage = new Dictionary<string, BubblePackage>();
    public static Dictionary<string, BubblePackage> MyDicBubbolPackage = new Dictionary<string, BubblePackage>();
    public static Dictionary<string, BackGroundPackage> DicBackGroundPackage = new Dictionary<string, BackGroundPackage>();
    public static Dictionary<string, BackGroundPackage> MyDicBackGroundPackage = new Dictionary<string, BackGroundPackage>();
    public static Dictionary<string, DecorationPackage> DicDecorationPackage = new Dictionary<string, DecorationPackage>();
    public static Dictionary<string, DecorationPackage> MyDicDecorationPackage = new Dictionary<string, DecorationPackage>();
    public static string FILE_NAME = "CameraItems";

    /// <summary>
    /// An unknown key does nothing. Add runs before Remove, so a key already in the owned map
    /// throws and the pack stays where it was.
    /// </summary>
    public static void BackgroundMoveToUserDic(string key)
    {
        if (DicBackGroundPackage.ContainsKey(key))
        {
            MyDicBackGroundPackage.Add(key, DicBackGroundPackage[key]);
            DicBackGroundPackage.Remove(key);
        }
    }
    /// <summary>
    /// Same move rule as BackgroundMoveToUserDic, applied to bubble packs.
    /// </summary>
    public static void BubbolMoveToUserDic(string key)
    {
        if (DicBubbolPackage.ContainsKey(key))
        {
            MyDicBubbolPackage.Add(key, DicBubbolPackage[key]);
            DicBubbolPackage.Remove(key);
        }
    }
    /// <summary>
    /// Same move rule as BackgroundMoveToUserDic, applied to decoration packs.
    /// </summary>
    public static void DecorationMoveToUserDic(string key)
    {
        if (DicDecorationPackage.ContainsKey(key))
        {
            MyDicDecorationPackage.Add(key, DicDecorationPackage[key]);
            DicDecorationPackage.Remove(key);
        }
    }

    public static void LoadConfig(string configPath)
    {
        TextAsset txtAsset = Resources.Load(configPath) as TextAsset;
        string config = txtAsset.text;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(config);

        XmlNode root = xmlDoc.SelectSingleNode("Items");
        if (root.NodeType == XmlNodeType.Comment)
        {
            return;
        }

        #region Background
        // If the background element is missing, rootEle is null and the SelectNodes call throws;
        // the bubble and decoration sections behave the same, so all three are required.
        XmlElement rootEle = (XmlElement)root.SelectSingleNode("background");
        // SelectNodes keeps only child elements named package, so other elements under background
        // are ignored. Inside a package, by contrast, every non-comment child is read as an item.
        XmlNodeList indexNl = rootEle.SelectNodes("package");
        for (int i = 0; i < indexNl.Count; i++)
        {
            if (indexNl[i].NodeType == XmlNodeType.Comment)
            {
                continue;
            }
            XmlElement packageEle = (XmlElement)indexNl[i];

            BackGroundPackage package = new BackGroundPackage();
            package.id = packageEle.GetAttribute("PackAgeID");
            package.name = packageEle.GetAttribute("PackAgeName");
            package.icon = packageEle.GetAttribute("PackAgeIcon");
            package.gold = packageEle.GetAttribute("gold");
            package.atlas = packageEle.GetAttribute("PackAgeIconAtlas");
            package.token = packageEle.GetAttribute("token");
            // A missing or empty isBound leaves false. Otherwise int.Parse is used, so any nonzero
            // value, negative ones included, gives true.
            if (!string.IsNullOrEmpty(packageEle.GetAttribute("isBound")))
            {
                package.isBound = Convert.ToBoolean(int.Parse(packageEle.GetAttribute("isBound")));
            }
            XmlNodeList itemList = packageEle.ChildNodes;
            for (int j = 0; j < itemList.Count; j++)
            {
                if (itemList[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement itemEle = (XmlElement)itemList[j];
                CameraItems.BackGround item = new BackGround();
                item.id = itemEle.GetAttribute("itemID");
                // isColor is required: an empty or missing value throws FormatException, and
                // byte.Parse rejects values above 255. 0 gives false; any other byte gives true.
                item.isColor = Convert.ToBoolean(byte.Parse(itemEle.GetAttribute("isColor")));
                if (item.isColor)
                {
                    item.color = new Color();
                    // Config channels are 0 to 255 and divided by 255: ColorR="255", ColorG="128",
                    // ColorB="0" gives r 1.0, g about 0.502 and b 0. Values above 255 are not
                    // clamped and yield channels above 1.
                    item.color.r = float.Parse(itemEle.GetAttribute("ColorR"), CultureInfo.InvariantCulture) / 255;
                    item.color.g = float.Parse(itemEle.GetAttribute("ColorG"), CultureInfo.InvariantCulture) / 255;
                    item.color.b = float.Parse(itemEle.GetAttribute("ColorB"), CultureInfo.InvariantCulture) / 255;
                    // Alpha is set explicitly because new Color() starts with every channel at 0,
                    // which would make the color fully transparent.
                    item.color.a = 1;
                }
                else
                {
                    item.imagepath = itemEle.GetAttribute("image");
                    item.atlas = itemEle.GetAttribute("ItemAtlas");
                }

                package.list.Add(item);
            }
            // A duplicate PackAgeID within a section throws ArgumentException. So does a second
            // LoadConfig call, since nothing here clears the maps.
            DicBackGroundPackage.Add(package.id, package);
        }
        #endregion

        #region BubblePackage
        // Reuses rootEle and indexNl from the background section; a missing bubble element throws
        // the same way.
        rootEle = (XmlElement)root.SelectSingleNode("bubble");
         indexNl = rootEle.SelectNodes("package");
        for (int i = 0; i < indexNl.Count; i++)
        {
            if (indexNl[i].NodeType == XmlNodeType.Comment)
            {
                continue;
            }
            XmlElement packageEle = (XmlElement)indexNl[i];

            BubblePackage package = new BubblePackage();
            package.id = packageEle.GetAttribute("PackAgeID");
            package.name = packageEle.GetAttribute("PackAgeName");
            package.icon = packageEle.GetAttribute("PackAgeIcon");
            package.gold = packageEle.GetAttribute("gold");
            package.atlas = packageEle.GetAttribute("PackAgeIconAtlas");
            package.token = packageEle.GetAttribute("token");


            XmlNodeList itemList = packageEle.ChildNodes;
            for (int j = 0; j < itemList.Count; j++)
            {
                if (itemList[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement itemEle = (XmlElement)itemList[j];
                CameraItems.Bubble item = new Bubble();
                item.id = itemEle.GetAttribute("itemID");
                item.imagepath = itemEle.GetAttribute("image");
                item.LableBG= itemEle.GetAttribute("LableBG");

                item.atlas = itemEle.GetAttribute("ItemAtlas");

                package.list.Add(item);
            }
            // Bubble, decoration and background packs go into separate maps, so the same PackAgeID
            // may appear once in each section.
            DicBubbolPackage.Add(package.id, package);
        }
        #endregion

        #region DecorationPackage
        // A failure here leaves the background and bubble packs already filed in their maps.
        rootEle = (XmlElement)root.SelectSingleNode("decoration");
         indexNl = rootEle.SelectNodes("package");
        for (int i = 0; i < indexNl.Count; i++)
        {
            if (indexNl[i].NodeType == XmlNodeType.Comment)
            {
                continue;
            }
            XmlElement packageEle = (XmlElement)indexNl[i];

            DecorationPackage package = new DecorationPackage();
            package.id = packageEle.GetAttribute("PackAgeID");
            package.name = packageEle.GetAttribute("PackAgeName");
            package.icon = packageEle.GetAttribute("PackAgeIcon");
            package.gold = packageEle.GetAttribute("gold");
            package.atlas = packageEle.GetAttribute("PackAgeIconAtlas");
            package.token = packageEle.GetAttribute("token");

            XmlNodeList itemList = packageEle.ChildNodes;
            for (int j = 0; j < itemList.Count; j++)
            {
                if (itemList[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement itemEle = (XmlElement)itemList[j];
                CameraItems.Decoration item = new Decoration();
                item.id = itemEle.GetAttribute("itemID");
                item.imagepath = itemEle.GetAttribute("image");

                item.atlas = itemEle.GetAttribute("ItemAtlas");

                package.list.Add(item);
            }
            DicDecorationPackage.Add(package.id, package);
        }
        #endregion
    }
}
