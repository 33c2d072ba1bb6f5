/*
 * Loads face expression animations from an XML text resource into a static map keyed by
 * AnimationId, and holds the default expression's id and name. Each child element of the
 * ExpressionAnimations root becomes an IExpressionAnimation with its atlas, icon and loop time.
 * Each non-comment child of that element becomes an IExpressionComponent stored under its byte
 * position. GetExpressionAnimation returns an entry or null, and Clear empties the map so it can
 * be loaded again.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 默认动画Id
/// </summary>
public class ExpressionDefault
{
    /// <summary>
    /// These fields are static and not readonly, so a reassignment anywhere changes the default for
    /// every later reader.
    /// </summary>
    public static uint EXPRESSION_DEFAULT_ID = 50001;
    public static string EXPRESSION_DEFAULT_NAME = "f_blink";
}
/// <summary>
/// 动画组件类
/// </summary>
public class IExpressionComponent
{
    private string spriteName;
    private EmExpressionComponentType type;
    private EmExpressionAnmationPos pos;
    private float coordinateX;
    private float coordinateY;

    public string SpriteName
    {
        get { return spriteName; }
        set { spriteName = value; }
    }
    public EmExpressionComponentType Type
    {
        get { return type; }
        set { type = value; }
    }
    public EmExpressionAnmationPos Pos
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
/// 表情动画类
/// </summary>
public class IExpressionAnimation
{
    private uint animationId;
    private string animationName;
    //表情*策划表表情*表情图标显示
    private string showName;
    //表情*策划表表情*图集名称
    private string animationAtlas;
    private string iconAtlas;
    private string iconSpriteName;
    //表情*策划表表情*播放一次的时间
    private float loopTime;
    /// <summary>
    /// Keyed by the component's pos byte, so an expression holds at most one component per
    /// position.
    /// </summary>
    private Dictionary<byte, IExpressionComponent> expressionComDic = new Dictionary<byte, IExpressionComponent>();

    public uint AnimationId
    {
        get { return animationId; }
        set { animationId = value; }
    }
    public string AnimationName
    {
        get { return animationName; }
        set { animationName = value; }
    }
    public string ShowName
    {
        get { return showName; }
        set { showName = value; }
    }
    public string AnimationAtlas
    {
        get { return animationAtlas; }
        set { animationAtlas = value; }
    }
    public string IconAtlas
    {
        get { return iconAtlas; }
        set { iconAtlas = value; }
    }
    public string IconSpriteName
    {
        get { return iconSpriteName; }
        set { iconSpriteName = value; }
    }
    public float LoopTime
    {
        get { return loopTime; }
        set { loopTime = value; }
    }

    /// <summary>
    /// Replacing the map through the setter drops all components LoadConfig added.
    /// </summary>
    public Dictionary<byte, IExpressionComponent> ExpressionComDic
    {
        get { return expressionComDic; }
        set { expressionComDic = value; }
    }
}

public static class ExpressionAnimationConfig
{
    public static string FILE_NAME = "ExpressionAnimationConfig";
    //动画类集合
    private static Dictionary<uint, IExpressionAnimation> expressionAnimationDic = new Dictionary<uint, IExpressionAnimation>();

    /// <summary>
    /// Adds to the existing map; call Clear first when reloading, or the first repeated AnimationId
    /// throws.
    /// </summary>
    public static void LoadConfig(string configPath)
    {
        TextAsset txtAsset = Resources.Load(configPath) as TextAsset;
        string config = txtAsset.text;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(config);

        XmlNode root = xmlDoc.SelectSingleNode("ExpressionAnimations");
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
            XmlElement expressionEle = (XmlElement)indexNl[i];

            IExpressionAnimation expression = new IExpressionAnimation();

            // Every numeric attribute is required. A missing one reads as an empty string and its
            // Parse call throws, stopping the load with earlier expressions already added.
            expression.AnimationId = uint.Parse(expressionEle.GetAttribute("AnimationId"));
            expression.AnimationName = expressionEle.GetAttribute("AnimationName");
            expression.ShowName = expressionEle.GetAttribute("ShowName");
            expression.AnimationAtlas = expressionEle.GetAttribute("AnimationAtlas");
            // LoopTime is parsed with InvariantCulture, so "0.8" reads as 0.8 on any device
            // locale.
            expression.LoopTime = float.Parse(expressionEle.GetAttribute("LoopTime"), CultureInfo.InvariantCulture);
            expression.IconAtlas = expressionEle.GetAttribute("IconAtlas");
            expression.IconSpriteName = expressionEle.GetAttribute("IconSpriteName");
            
            XmlNodeList animationList = expressionEle.ChildNodes;
            for (int j = 0; j < animationList.Count; j++)
            {
                if (animationList[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement animationEle = (XmlElement)animationList[j];

                IExpressionComponent component = new IExpressionComponent();
                component.SpriteName = animationEle.GetAttribute("spriteName");
                // type and pos are parsed as byte, so values 0 to 255 are accepted and larger ones
                // throw OverflowException. The enum casts do no range check, so a value with no
                // named member is still stored.
                component.Type = (EmExpressionComponentType)byte.Parse(animationEle.GetAttribute("type"));
                component.Pos = (EmExpressionAnmationPos)byte.Parse(animationEle.GetAttribute("pos"));
                component.CoordinateX = float.Parse(animationEle.GetAttribute("coordinateX"), CultureInfo.InvariantCulture);
                component.CoordinateY = float.Parse(animationEle.GetAttribute("coordinateY"), CultureInfo.InvariantCulture);

                // The cast back to byte gives the number that was parsed; for example, pos="3"
                // becomes key 3. A second component with pos 3 in the same expression makes Add
                // throw.
                expression.ExpressionComDic.Add((byte)component.Pos, component);
            }
            // A repeated AnimationId anywhere in the file throws ArgumentException here.
            expressionAnimationDic.Add(expression.AnimationId, expression);
        }
    }

    /// <summary>
    /// 根据id获取表情动作类
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static IExpressionAnimation GetExpressionAnimation(uint id)
    {
        // Looks the id up once with ContainsKey and once with the indexer; null means the id was
        // not loaded or the map was cleared.
        if (expressionAnimationDic.ContainsKey(id))
        {
            return expressionAnimationDic[id];
        }
        else
        {
            return null;
        }
    }
    public static void Clear()
    {
        expressionAnimationDic.Clear();
    }
}
