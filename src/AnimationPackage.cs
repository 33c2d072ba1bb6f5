/*
 * Loads the animation pack table from an XML text resource into static maps and finds animations
 * in them. LoadConfig builds one AnimationPackage per child element of the PackAges root and gives
 * it one IActionAnimation per child element of that pack. It then files the pack by PackAgeID in
 * DicAnimationPackage or DicTokenAnimationPackage, depending on its token attribute. MoveToUserDic
 * later shifts a pack from either of those maps into MyDicAnimationPackage, and GetAnimationByID
 * searches all three maps by pack id. The maps are static and shared by every caller, so lookups
 * find nothing until LoadConfig has run.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动作包
/// </summary>
public class AnimationPackage
{
    //动作包*策划表键值，除u、v外小写
    public string id;
    //动作包*策划表动作包名称
    public string name;
    //动作包*策划表动作包价格，未定价为0
    public string gold;
    /// <summary>
    /// Token price kept as the raw attribute text; LoadConfig treats an empty value or exactly "0"
    /// as no token price.
    /// </summary>
    public string token;
    //动作包*策划表动作包是否可用
    public bool isActive;
    //动作包*策划表动作包图标
    public string PackAgeIcon;
    //动作包*策划表动作包图集图标
    public string PackAgeIconAtlas;
    //动作包*策划表动作包性别，0全部，1，男2女
    public byte sex;
    //Animation集合
    public List<IActionAnimation> AnimationList = new List<IActionAnimation>();

    public AnimationPackage() { }

    /// <summary>
    /// Packs loaded without a token price, keyed by PackAgeID; MoveToUserDic takes entries out of
    /// this map.
    /// </summary>
    public static Dictionary<string, AnimationPackage> DicAnimationPackage = new Dictionary<string, AnimationPackage>();
    /// <summary>
    /// Packs moved here by MoveToUserDic, keyed by the same id they had in their source map.
    /// </summary>
    public static Dictionary<string, AnimationPackage> MyDicAnimationPackage = new Dictionary<string, AnimationPackage>();
    /// <summary>
    /// Token packs: LoadConfig puts here the packs that have a token price.
    /// </summary>
    public static Dictionary<string, AnimationPackage> DicTokenAnimationPackage = new Dictionary<string, AnimationPackage>();

    public static string FILE_NAME = "AnimationPackage";

    /// <summary>
    /// 通过动作包名和AnimationId获取动作类
    /// </summary>
    /// <param name="packagename"></param>
    /// <param name="animationid"></param>
    /// <returns></returns>
    public static IActionAnimation GetAnimationByID(string packagename, uint animationid)
    {
        // The maps are checked in a fixed order: non-token packs, then moved packs, then token
        // packs. Within a pack the first animation with a matching AnimationId wins, so a repeated
        // id inside one pack hides its later entries. An unknown pack id, or a pack without that
        // animation, gives null.
        if (DicAnimationPackage.ContainsKey(packagename))
        {
            AnimationPackage package = DicAnimationPackage[packagename];
            foreach (IActionAnimation animation in package.AnimationList)
            {
                if (animation.AnimationId == animationid)
                {
                    return animation;
                }
            }
        }

        if (MyDicAnimationPackage.ContainsKey(packagename))
        {
            AnimationPackage package = MyDicAnimationPackage[packagename];
            foreach (IActionAnimation animation in package.AnimationList)
            {
                if (animation.AnimationId == animationid)
                {
                    return animation;
                }
            }
        }

        if (DicTokenAnimationPackage.ContainsKey(packagename))
        {
            AnimationPackage package = DicTokenAnimationPackage[packagename];
            foreach (IActionAnimation animation in package.AnimationList)
            {
                if (animation.AnimationId == animationid)
                {
                    return animation;
                }
            }
        }
        return null;
    }

    public static void MoveToUserDic(string id)
    {
        if (DicAnimationPackage.ContainsKey(id))
        {
            // Add runs before Remove, so if the id is already in MyDicAnimationPackage, Add throws
            // and the pack stays in its source map. An id found in neither source map, for example
            // one already moved, is ignored.
            AnimationPackage package = DicAnimationPackage[id];
            MyDicAnimationPackage.Add(id, package);
            DicAnimationPackage.Remove(id);
        }
        else if (DicTokenAnimationPackage.ContainsKey(id))
        {
            AnimationPackage package = DicTokenAnimationPackage[id];
            MyDicAnimationPackage.Add(id, package);
            DicTokenAnimationPackage.Remove(id);
        }
    }

    /// <summary>
    /// Any parse failure stops the load partway and leaves the packs filed before it in the maps.
    /// </summary>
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
            // ChildNodes also returns comment nodes; skipping them keeps the XmlElement cast below
            // from failing on them.
            if (indexNl[i].NodeType == XmlNodeType.Comment)
            {
                continue;
            }
            XmlElement packageEle = (XmlElement)indexNl[i];

            AnimationPackage package = new AnimationPackage();
            package.id = packageEle.GetAttribute("PackAgeID");
            package.name = packageEle.GetAttribute("PackAgeName");
            package.PackAgeIcon = packageEle.GetAttribute("PackAgeIcon");
            package.gold = packageEle.GetAttribute("gold");
            package.token = packageEle.GetAttribute("token");
            package.PackAgeIconAtlas = packageEle.GetAttribute("PackAgeIconAtlas");
            // A missing or empty isActive leaves the default false. Otherwise any nonzero number
            // is true, so "0" gives false and "2" gives true; a non-numeric value throws.
            if (!string.IsNullOrEmpty(packageEle.GetAttribute("isActive")))
            {
                package.isActive = Convert.ToBoolean(uint.Parse(packageEle.GetAttribute("isActive")));
            }
            XmlNodeList animationList = packageEle.ChildNodes;
            for (int j = 0; j < animationList.Count; j++)
            {
                if (animationList[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement animationEle = (XmlElement)animationList[j];
                IActionAnimation animation = new IActionAnimation();
                // GetAttribute returns an empty string for a missing attribute, so every numeric
                // attribute here is required; an empty value makes the Parse call throw
                // FormatException.
                animation.AnimationId = uint.Parse(animationEle.GetAttribute("AnimationId"));
                animation.AnimationName = animationEle.GetAttribute("AnimationName");
                animation.ShowName = animationEle.GetAttribute("ShowName");
                // InvariantCulture makes "1.5" parse the same on devices whose locale uses a comma
                // as the decimal separator.
                animation.PauseFrames = float.Parse(animationEle.GetAttribute("PauseFrames"), CultureInfo.InvariantCulture);
                animation.ExpressionId = uint.Parse(animationEle.GetAttribute("ExpressionId"));
                animation.EffectId = uint.Parse(animationEle.GetAttribute("EffectId"));

                package.AnimationList.Add(animation);
            }
            // Add throws on a duplicate PackAgeID. Calling LoadConfig a second time without
            // clearing the map also throws on the first package. A pack with a token price is a token pack.
            (string.IsNullOrEmpty(package.token) || package.token == "0" ? DicAnimationPackage : DicTokenAnimationPackage).Add(package.id, package);
            Debug.Log(DicAnimationPackage.Keys.Count.ToString());
        }
    }
}
