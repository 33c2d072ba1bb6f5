/*
 * Reads the action table XML from Resources into static collections: a map by id, the ids in table
 * order, the for-sale map, and the two random pools. The owned map starts empty. MoveItemToUser
 * moves an entry from for-sale to owned, so the full map and the id list keep every action while
 * those two split it. The getters hand out the live collections, so changes a caller makes alter
 * the table itself. LoadConfig has to run before any lookup finds anything.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单个动作表。Every action loads into the for-sale map; the login reply (kind "14") and purchases
/// move owned ones with MoveItemToUser. isMain and isNew mark the pools of the random actions.
/// </summary>
public static class ActionAnimationConfig
{
    public static string FILE_NAME = "ActionAnimationConfig";
    //全部动作，按Id
    private static Dictionary<uint, IActionAnimation> actionAnimationDic = new Dictionary<uint, IActionAnimation>();
    //全部动作Id，表中顺序
    private static List<uint> actionAnimationList = new List<uint>();
    //已拥有的动作
    private static Dictionary<uint, IActionAnimation> expActionDic = new Dictionary<uint, IActionAnimation>();
    //商店出售的动作
    private static Dictionary<uint, IActionAnimation> shopAnimationDic = new Dictionary<uint, IActionAnimation>();
    //主界面点击角色的随机动作
    private static List<IActionAnimation> mainActionList = new List<IActionAnimation>();
    //换装界面的随机动作
    private static List<IActionAnimation> newActionList = new List<IActionAnimation>();

    public static void LoadConfig(string configPath)
    {
        TextAsset txtAsset = Resources.Load(configPath) as TextAsset;
        string config = txtAsset.text;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(config);

        XmlNode root = xmlDoc.SelectSingleNode("ActionAnimations");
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
            XmlElement actionEle = (XmlElement)indexNl[i];

            IActionAnimation action = new IActionAnimation();
            // AnimationId, ExpressionId and EffectId must be present and numeric, since an absent
            // attribute reads as "" and uint.Parse throws on it. PauseFrames uses the invariant
            // culture, so "0.5" reads the same everywhere.
            action.AnimationId = uint.Parse(actionEle.GetAttribute("AnimationId"));
            action.AnimationName = actionEle.GetAttribute("AnimationName");
            action.ShowName = actionEle.GetAttribute("ShowName");
            action.PauseFrames = float.Parse(actionEle.GetAttribute("PauseFrames"), CultureInfo.InvariantCulture);
            action.ExpressionId = uint.Parse(actionEle.GetAttribute("ExpressionId"));
            action.EffectId = uint.Parse(actionEle.GetAttribute("EffectId"));
            if (!string.IsNullOrEmpty(actionEle.GetAttribute("gold")))
            {
                // Going through uint rejects non-numbers and normalizes the text, for example
                // "007" becomes "7". Without the attribute, Gold keeps its default "0".
                action.Gold = uint.Parse(actionEle.GetAttribute("gold")).ToString();
            }

            // A duplicate AnimationId throws, and so does a second load.
            actionAnimationDic.Add(action.AnimationId, action);
            actionAnimationList.Add(action.AnimationId);
            shopAnimationDic.Add(action.AnimationId, action);
            // The flag is read as a number: "0" is false, while any other value such as "1" or "2"
            // is true. A missing flag leaves the action out of the pool.
            if (!string.IsNullOrEmpty(actionEle.GetAttribute("isMain")) && Convert.ToBoolean(uint.Parse(actionEle.GetAttribute("isMain"))))
            {
                mainActionList.Add(action);
            }
            if (!string.IsNullOrEmpty(actionEle.GetAttribute("isNew")) && Convert.ToBoolean(uint.Parse(actionEle.GetAttribute("isNew"))))
            {
                newActionList.Add(action);
            }
        }
    }

    /// <summary>
    /// 根据id获取动作，owned or for sale; null for an unknown id
    /// </summary>
    public static IActionAnimation GetActionAnimation(uint id)
    {
        if (actionAnimationDic.ContainsKey(id))
        {
            return actionAnimationDic[id];
        }
        return null;
    }

    public static Dictionary<uint, IActionAnimation> GetActionAnimationDic()
    {
        return actionAnimationDic;
    }

    public static List<uint> GetActionAnimationList()
    {
        return actionAnimationList;
    }

    public static Dictionary<uint, IActionAnimation> GetExpActionDic()
    {
        return expActionDic;
    }

    public static Dictionary<uint, IActionAnimation> GetShopAnimationDic()
    {
        return shopAnimationDic;
    }

    /// <summary>
    /// 动作移入已拥有。An unknown or already owned id is ignored.
    /// </summary>
    public static void MoveItemToUser(uint id)
    {
        // An owned id is no longer in the for-sale map, so a second call for it finds nothing and
        // changes nothing.
        if (shopAnimationDic.ContainsKey(id))
        {
            expActionDic.Add(id, shopAnimationDic[id]);
            shopAnimationDic.Remove(id);
        }
    }

    public static IActionAnimation RandomMainAction()
    {
        return RandomAction(mainActionList);
    }

    public static IActionAnimation RandomNewAction()
    {
        return RandomAction(newActionList);
    }

    private static IActionAnimation RandomAction(List<IActionAnimation> list)
    {
        // A pool can be empty, for example when no row has isMain set; callers then get null.
        if (list.Count == 0)
        {
            return null;
        }
        // The integer Range excludes its maximum, so the index runs from 0 to Count-1.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
