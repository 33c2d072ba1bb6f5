/*
 * Loads image-effect animations from an XML text resource into a static map keyed by EffectId.
 * Each child element of the EffectAnimations root becomes an IEffectAnimation. Each non-comment
 * child of that element becomes an IEffectComponent stored under its position value. GetEffect
 * looks effects up by id, and Clear empties the map.
 */
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 图片动画存储类
/// </summary>
public class IEffectComponent
{
    private string spriteName;
    private EmEffectAnmationPos pos;
    private float coordinateX;
    private float coordinateY;

    public string SpriteName
    {
        get { return spriteName; }
        set { spriteName = value; }
    }
    public EmEffectAnmationPos Pos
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
/// 图片动画类
/// </summary>
public class IEffectAnimation
{
    private uint effectId;
    private string showName;
    private string effectAtlas;
    /// <summary>
    /// Holds at most one component per position, since the position value is the key.
    /// </summary>
    private Dictionary<uint, IEffectComponent> effectComDic = new Dictionary<uint, IEffectComponent>();

    public uint EffectId
    {
        get { return effectId; }
        set { effectId = value; }
    }
    public string ShowName
    {
        get { return showName; }
        set { showName = value; }
    }
    public string EffectAtlas
    {
        get { return effectAtlas; }
        set { effectAtlas = value; }
    }

    /// <summary>
    /// The setter replaces the whole map; LoadConfig only adds to the one created here.
    /// </summary>
    public Dictionary<uint, IEffectComponent> EffectComDic
    {
        get { return effectComDic; }
        set { effectComDic = value; }
    }
}

public static class EffectAnimationConfig
{
    public static string FILE_NAME = "EffectAnimationConfig";
    //图片动画类集合
    private static Dictionary<uint, IEffectAnimation> effectAnimationDic = new Dictionary<uint, IEffectAnimation>();

    /// <summary>
    /// Each call adds to the existing map, so loading twice without Clear throws on the first
    /// repeated EffectId.
    /// </summary>
    public static void LoadConfig(string configPath)
    {
        TextAsset txtAsset = Resources.Load(configPath) as TextAsset;
        string config = txtAsset.text;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(config);

        XmlNode root = xmlDoc.SelectSingleNode("EffectAnimations");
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
            XmlElement effectEle = (XmlElement)indexNl[i];

            IEffectAnimation effect = new IEffectAnimation();

            // A missing or non-numeric EffectId throws FormatException and stops the load, keeping
            // the effects already added.
            effect.EffectId = uint.Parse(effectEle.GetAttribute("EffectId"));
            effect.ShowName = effectEle.GetAttribute("ShowName");
            effect.EffectAtlas = effectEle.GetAttribute("EffectAtlas");

            XmlNodeList animationList = effectEle.ChildNodes;
            for (int j = 0; j < animationList.Count; j++)
            {
                if (animationList[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement animationEle = (XmlElement)animationList[j];

                IEffectComponent component = new IEffectComponent();
                component.SpriteName = animationEle.GetAttribute("spriteName");
                // The parsed number is cast to the enum without a range check, so a value with no
                // named member is still stored.
                component.Pos = (EmEffectAnmationPos)uint.Parse(animationEle.GetAttribute("pos"));
                component.CoordinateX = float.Parse(animationEle.GetAttribute("coordinateX"), CultureInfo.InvariantCulture);
                // InvariantCulture keeps "-12.5" parsing the same whatever the device locale.
                component.CoordinateY = float.Parse(animationEle.GetAttribute("coordinateY"), CultureInfo.InvariantCulture);

                // Two components with the same pos in one effect make Add throw ArgumentException.
                effect.EffectComDic.Add((uint)component.Pos, component);
            }

            effectAnimationDic.Add(effect.EffectId, effect);
        }
    }
    /// <summary>
    /// 以id为键得图片动画类
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static IEffectAnimation GetEffect(uint id)
    {
        // Returns null for an id that is not loaded, including before LoadConfig or after Clear.
        if (effectAnimationDic.ContainsKey(id))
        {
            return effectAnimationDic[id];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Needed before calling LoadConfig again, since LoadConfig uses Add and would throw on ids
    /// already present.
    /// </summary>
    public static void Clear()
    {
        effectAnimationDic.Clear();
    }
}
