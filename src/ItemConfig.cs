/*
 * Builds an in-memory catalog of avatar items from an XML text resource and keeps each item on one
 * of two sides: a plain side (itemDic and the per-category dictionaries) and an SD-prefixed side.
 * LoadConfig parses every item. Items flagged ispackage="1" go straight into itemDic; all others
 * go into SDitemDic and, through AddItemListForType, into the SD dictionary for their category.
 * MoveItemToUserDic later shifts one item from the SD dictionaries to the plain ones. The getters
 * read whichever side their name picks, optionally filtered by a sex byte, and SetAllRandomDic
 * merges both sides into caller-supplied dictionaries. All state is static and shared, so
 * LoadConfig must run before any lookup can return an item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

public static class ItemConfig
{
    /// <summary>
    /// Name of a resource; LoadConfig takes its path as an argument and does not read this field
    /// itself.
    /// </summary>
    public static String FILE_NAME = "ItemConfig";
    /// <summary>
    /// Keyed by ItemId. Holds items loaded with ispackage="1" plus items moved over by
    /// MoveItemToUserDic, and it is the only dictionary GetItem reads.
    /// </summary>
    public static Dictionary<uint, IItem> itemDic = new Dictionary<uint, IItem>();

    /// <summary>
    /// Keyed by ItemId. Holds every loaded item whose ispackage attribute is not "1", across all
    /// categories, until MoveItemToUserDic takes it out; GetSDItem reads only this.
    /// </summary>
    public static Dictionary<uint, IItem> SDitemDic = new Dictionary<uint, IItem>();
    /// <summary>
    /// Each category has a pair of dictionaries. The plain one gains entries only through
    /// MoveItemToUserDic, and LoadConfig fills its SD twin through AddItemListForType.
    /// MoveItemToUserDic removes an item from the SD twin in the same step that adds it to the
    /// plain one.
    /// </summary>
    public static Dictionary<uint, IItem> hairItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDhairItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> faceItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDfaceItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> eyeItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDeyeItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> eyebrowItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDeyebrowItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> noseItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDnoseItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> featuresItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDfeaturesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> mouthItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDmouthItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> glassesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDglassesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> upperClothesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDupperClothesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> lowerClothesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDlowerClothesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> shoesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDshoesItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> skinColorItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDskinColorItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> BackGroudItemDic = new Dictionary<uint, IItem>();
    public static Dictionary<uint, IItem> SDBackGroudItemDic = new Dictionary<uint, IItem>();


    /// <summary>
    /// Empties itemDic and the twelve plain category dictionaries from hair to skin colour,
    /// BackGroudItemDic and every SD dictionary, so that LoadConfig can fill the catalog again
    /// without meeting an id it already holds.
    /// </summary>
    public static void Clear()
    {
        itemDic.Clear();
        hairItemDic.Clear();
        faceItemDic.Clear();
        eyeItemDic.Clear();
        eyebrowItemDic.Clear();
        noseItemDic.Clear();
        featuresItemDic.Clear();
        mouthItemDic.Clear();
        glassesItemDic.Clear();
        upperClothesItemDic.Clear();
        lowerClothesItemDic.Clear();
        shoesItemDic.Clear();
        skinColorItemDic.Clear();
        BackGroudItemDic.Clear();
        SDitemDic.Clear();
        SDhairItemDic.Clear();
        SDfaceItemDic.Clear();
        SDeyeItemDic.Clear();
        SDeyebrowItemDic.Clear();
        SDnoseItemDic.Clear();
        SDfeaturesItemDic.Clear();
        SDmouthItemDic.Clear();
        SDglassesItemDic.Clear();
        SDupperClothesItemDic.Clear();
        SDlowerClothesItemDic.Clear();
        SDshoesItemDic.Clear();
        SDskinColorItemDic.Clear();
        SDBackGroudItemDic.Clear();
    }

    /// <summary>
    /// Moves one item from the SD side to the plain side in two independent steps: first within the
    /// category pair chosen by type, then between SDitemDic and itemDic. Each step runs only while
    /// the id is still on the SD side, so a second call for the same item changes nothing. Example:
    /// hair item 1001, loaded without ispackage, sits in SDhairItemDic and SDitemDic; after
    /// MoveItemToUserDic(EmItemType.IT_HAIR, item) it sits in hairItemDic and itemDic instead.
    /// </summary>
    public static void MoveItemToUserDic(EmItemType type, IItem item)
    {
        // The type argument, not item.ItemType, picks the category pair. A type matching none of
        // these thirteen branches skips the category step, and only the global move at the end
        // runs.
        if (type == EmItemType.IT_FACE)
        {
            if (SDfaceItemDic.ContainsKey(item.ItemId))
            {
                // The removal comes before the Add, so if Add throws below, the item is already
                // gone from the SD twin and is in neither dictionary of the pair.
                SDfaceItemDic.Remove(item.ItemId);
                // Dictionary.Add throws ArgumentException when the plain dictionary already holds
                // this id; the same holds for every branch below.
                faceItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_EYE)
        {
            if (SDeyeItemDic.ContainsKey(item.ItemId))
            {
                SDeyeItemDic.Remove(item.ItemId);
                eyeItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_HAIR)
        {
            if (SDhairItemDic.ContainsKey(item.ItemId))
            {
                SDhairItemDic.Remove(item.ItemId);
                hairItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_EYEBROW)
        {
            if (SDeyebrowItemDic.ContainsKey(item.ItemId))
            {
                SDeyebrowItemDic.Remove(item.ItemId);
                eyebrowItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_NOSE)
        {
            if (SDnoseItemDic.ContainsKey(item.ItemId))
            {
                SDnoseItemDic.Remove(item.ItemId);
                noseItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_FEATURES)
        {
            if (SDfeaturesItemDic.ContainsKey(item.ItemId))
            {
                SDfeaturesItemDic.Remove(item.ItemId);
                featuresItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_MOUTH)
        {
            if (SDmouthItemDic.ContainsKey(item.ItemId))
            {
                SDmouthItemDic.Remove(item.ItemId);
                mouthItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_GLASSES)
        {
            if (SDglassesItemDic.ContainsKey(item.ItemId))
            {
                SDglassesItemDic.Remove(item.ItemId);
                glassesItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_UPPERCLOTHES)
        {
            if (SDupperClothesItemDic.ContainsKey(item.ItemId))
            {
                SDupperClothesItemDic.Remove(item.ItemId);
                upperClothesItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_LOWERCLOTHES)
        {
            if (SDlowerClothesItemDic.ContainsKey(item.ItemId))
            {
                SDlowerClothesItemDic.Remove(item.ItemId);
                lowerClothesItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_SHOES)
        {
            if (SDshoesItemDic.ContainsKey(item.ItemId))
            {
                SDshoesItemDic.Remove(item.ItemId);
                shoesItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_SKINCOLOR)
        {
            if (SDskinColorItemDic.ContainsKey(item.ItemId))
            {
                SDskinColorItemDic.Remove(item.ItemId);
                skinColorItemDic.Add(item.ItemId, item);
            }
        }
        else if (type == EmItemType.IT_BackGroud)
        {
            if (SDBackGroudItemDic.ContainsKey(item.ItemId))
            {
                SDBackGroudItemDic.Remove(item.ItemId);
                BackGroudItemDic.Add(item.ItemId, item);
            }
        }

        // Runs whichever branch above ran, including none. A package item was put only in itemDic
        // by LoadConfig, so it never passes this check.
        if (SDitemDic.ContainsKey(item.ItemId))
        {
            SDitemDic.Remove(item.ItemId);
            itemDic.Add(item.ItemId, item);
        }
    }

    /// <summary>
    /// Files an item on the SD side of its category; LoadConfig calls it with item.ItemType for
    /// each non-package item. Add throws ArgumentException when two items of one category share an
    /// ItemId, which stops the load partway with earlier items already filed. A type matching none
    /// of the branches leaves the item in no category dictionary, though LoadConfig still adds it
    /// to SDitemDic.
    /// </summary>
    public static void AddItemListForType(EmItemType type, IItem item)
    {
        if (type == EmItemType.IT_FACE)
        {
            SDfaceItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_EYE)
        {
            SDeyeItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_HAIR)
        {
            SDhairItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_EYEBROW)
        {
            SDeyebrowItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_NOSE)
        {
            SDnoseItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_FEATURES)
        {
            SDfeaturesItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_MOUTH)
        {
            SDmouthItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_GLASSES)
        {
            SDglassesItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_UPPERCLOTHES)
        {
            SDupperClothesItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_LOWERCLOTHES)
        {
            SDlowerClothesItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_SHOES)
        {
            SDshoesItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_SKINCOLOR)
        {
            SDskinColorItemDic.Add(item.ItemId, item);
        }
        else if (type == EmItemType.IT_BackGroud)
        {
            SDBackGroudItemDic.Add(item.ItemId, item);
        }
    }

    /// <summary>
    /// Loads configPath as a TextAsset through Resources.Load, parses it as XML, and turns each
    /// child of the root Items element into an IItem with its components. Nothing is cleared first,
    /// and a second load of the same file without Clear in between
    /// throws on the first repeated id. If the resource is missing, Resources.Load returns null and
    /// reading text throws NullReferenceException.
    /// </summary>
    public static void LoadConfig(String configPath)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(configPath);
        String strXml = textAsset.text;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(strXml);

        // The XPath "Items" selects an element of that name directly under the document, so the
        // file's root element must carry that name. Otherwise SelectSingleNode returns null and
        // the NodeType check throws NullReferenceException.
        XmlNode xnItems = xmlDoc.SelectSingleNode("Items");
        if (xnItems.NodeType == XmlNodeType.Comment)
        {
            return;
        }

        XmlElement xeItems = (XmlElement)xnItems;
        XmlNodeList xnlItem = xeItems.ChildNodes;
        // Only comment children are skipped, and every other child is cast to XmlElement, so a
        // text node inside Items throws InvalidCastException. Whitespace between elements is
        // dropped by XmlDocument by default and never reaches this loop.
        for (int i = 0; i < xnlItem.Count; i++)
        {
            if (xnlItem[i].NodeType == XmlNodeType.Comment)
            {
                continue;
            }

            XmlElement xeItem = (XmlElement)xnlItem[i];

            IItem item = new IItem();
            // itemId and itemType are required: for a missing attribute GetAttribute yields no
            // digits, so uint.Parse throws FormatException and the rest of the file is not loaded.
            item.ItemId = uint.Parse(xeItem.GetAttribute("itemId"));
            // Any number converts to EmItemType. A value with no matching branch in
            // AddItemListForType is filed under no category and shows up in no category getter.
            item.ItemType = (EmItemType)(uint.Parse(xeItem.GetAttribute("itemType")));
            item.ItemIcon = xeItem.GetAttribute("itemIcon");
            item.ItemIconAtlas = xeItem.GetAttribute("itemIconAtlas");
            // gold and sex are optional; when either is absent or empty, the item keeps whatever
            // value IItem starts with. Sex is parsed as a byte, so a value above 255 throws
            // OverflowException. The listing methods treat 2 as matching every requested sex.
            if (!String.IsNullOrEmpty(xeItem.GetAttribute("gold")))
                item.Gold = uint.Parse(xeItem.GetAttribute("gold"));
            if (!String.IsNullOrEmpty(xeItem.GetAttribute("sex")))
                item.Sex = byte.Parse(xeItem.GetAttribute("sex"));

            XmlNodeList xnlItemCom = xeItem.ChildNodes;
            // Each child element becomes one IItemComponent. Comment children are skipped exactly
            // as in the outer loop.
            for (int j = 0; j < xnlItemCom.Count; j++)
            {
                if (xnlItemCom[j].NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement xeItemCom = (XmlElement)xnlItemCom[j];

                IItemComponent comp = new IItemComponent();
                comp.SpriteName = xeItemCom.GetAttribute("spriteName");
                comp.AtlasName = xeItemCom.GetAttribute("atlasName");
                // pos, coordinateX and coordinateY are required for the same reason as itemId.
                // float.Parse reads the coordinates with the invariant culture's number format.
                comp.Pos = byte.Parse(xeItemCom.GetAttribute("pos"));
                comp.CoordinateX = float.Parse(xeItemCom.GetAttribute("coordinateX"), CultureInfo.InvariantCulture);
                comp.CoordinateY = float.Parse(xeItemCom.GetAttribute("coordinateY"), CultureInfo.InvariantCulture);
                // Components are keyed by Pos, so two components of one item with the same pos
                // value throw ArgumentException.
                item.ItemComDic.Add(comp.Pos, comp);
            }

            // A missing ispackage attribute compares unequal to "1", so such an item goes to the
            // SD side; only the exact text "1" sends it to itemDic. Package items are put in no
            // category dictionary, so the category getters and SetAllRandomDic never list them.
            if (xeItem.GetAttribute("ispackage") != "1")
            {
                AddItemListForType(item.ItemType, item);
                SDitemDic.Add(item.ItemId, item);
            }
            else
                itemDic.Add(item.ItemId, item);

        }
    }

    /// <summary>
    /// Looks only in itemDic. It finds package items and moved items, and returns null for an id
    /// that is unknown or still on the SD side.
    /// </summary>
    public static IItem GetItem(uint itemId)
    {
        if (itemDic.ContainsKey(itemId))
        {
            return itemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// SD counterpart of GetItem. It returns an item only while that item is loaded, not a package,
    /// and not yet moved; otherwise it returns null.
    /// </summary>
    public static IItem GetSDItem(uint itemId)
    {
        if (SDitemDic.ContainsKey(itemId))
        {
            return SDitemDic[itemId];
        }

        return null;
    }



    /// <summary>
    /// Like GetItem but limited to hairItemDic, so a hair item is found only after
    /// MoveItemToUserDic has moved it. The single-item getters for the other categories below
    /// follow the same rule.
    /// </summary>
    public static IItem GetHairItem(uint itemId)
    {
        if (hairItemDic.ContainsKey(itemId))
        {
            return hairItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Builds a new dictionary on every call, holding the plain-side hair items whose Sex equals
    /// sex or is 2. Example: with entries 1 (Sex 0), 2 (Sex 1) and 3 (Sex 2), GetHairItems(0)
    /// returns 1 and 3, and GetHairItems(1) returns 2 and 3. The dictionary is new, but its values
    /// are the same IItem objects the catalog holds, so changing an item through it changes the
    /// catalog.
    /// </summary>
    public static Dictionary<uint, IItem> GetHairItems(byte sex)
    {
        Dictionary<uint, IItem> hairItems = new Dictionary<uint, IItem>();
        foreach (var item in hairItemDic)
        {
            // An item whose Sex is any other value is returned only when that exact value is
            // passed in.
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!hairItems.ContainsKey(item.Key))
                {
                    hairItems.Add(item.Key, item.Value);
                }
            }
        }

        return hairItems;
    }



    /// <summary>
    /// Same filter as GetHairItems, applied to SDhairItemDic. Once MoveItemToUserDic moves an item
    /// with IT_HAIR, the item drops out of this result and appears in GetHairItems.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDHairItems(byte sex)
    {
        Dictionary<uint, IItem> hairItems = new Dictionary<uint, IItem>();
        foreach (var item in SDhairItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!hairItems.ContainsKey(item.Key))
                {
                    hairItems.Add(item.Key, item.Value);
                }
            }
        }

        return hairItems;
    }



    /// <summary>
    /// Finds a face item only on the plain side; an unmoved face item gives null here and is
    /// reachable through GetSDItem instead.
    /// </summary>
    public static IItem GetFaceItem(uint itemId)
    {
        if (faceItemDic.ContainsKey(itemId))
        {
            return faceItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Returns the live faceItemDic, not a copy. Edits made by the caller change the shared
    /// catalog, and a MoveItemToUserDic call with IT_FACE during iteration makes the enumerator
    /// throw InvalidOperationException.
    /// </summary>
    public static Dictionary<uint, IItem> GetFaceItems()
    {
        return faceItemDic;
    }

    /// <summary>
    /// Sex-filtered copy of faceItemDic using the GetHairItems rule. It is rebuilt on every call,
    /// so the caller holds a snapshot that does not follow later moves.
    /// </summary>
    public static Dictionary<uint, IItem> GetFaceItems(byte sex)
    {
        Dictionary<uint, IItem> faceItems = new Dictionary<uint, IItem>();
        foreach (var item in faceItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!faceItems.ContainsKey(item.Key))
                {
                    faceItems.Add(item.Key, item.Value);
                }
            }
        }

        return faceItems;
    }

    /// <summary>
    /// SD-side filtered copy for faces. A face item leaves this result and enters GetFaceItems(sex)
    /// when it is moved with IT_FACE.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDFaceItems(byte sex)
    {
        Dictionary<uint, IItem> faceItems = new Dictionary<uint, IItem>();
        foreach (var item in SDfaceItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!faceItems.ContainsKey(item.Key))
                {
                    faceItems.Add(item.Key, item.Value);
                }
            }
        }

        return faceItems;
    }



    /// <summary>
    /// Plain-side lookup for eyes; returns null until the item has been moved with IT_EYE.
    /// </summary>
    public static IItem GetEyeItem(uint itemId)
    {
        if (eyeItemDic.ContainsKey(itemId))
        {
            return eyeItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live eyeItemDic, with the same sharing caveats as GetFaceItems().
    /// </summary>
    public static Dictionary<uint, IItem> GetEyeItems()
    {
        return eyeItemDic;
    }

    /// <summary>
    /// Fresh snapshot of moved eye items whose Sex matches the argument or is 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetEyeItems(byte sex)
    {
        Dictionary<uint, IItem> eyeItems = new Dictionary<uint, IItem>();
        foreach (var item in eyeItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!eyeItems.ContainsKey(item.Key))
                {
                    eyeItems.Add(item.Key, item.Value);
                }
            }
        }

        return eyeItems;
    }

    /// <summary>
    /// Same filter as GetEyeItems(sex), applied to eye items not yet moved.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDEyeItems(byte sex)
    {
        Dictionary<uint, IItem> eyeItems = new Dictionary<uint, IItem>();
        foreach (var item in SDeyeItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!eyeItems.ContainsKey(item.Key))
                {
                    eyeItems.Add(item.Key, item.Value);
                }
            }
        }

        return eyeItems;
    }



    /// <summary>
    /// Plain-side lookup for eyebrows; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetEyebrowItem(uint itemId)
    {
        if (eyebrowItemDic.ContainsKey(itemId))
        {
            return eyebrowItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live eyebrowItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetEyebrowItems()
    {
        return eyebrowItemDic;
    }

    /// <summary>
    /// Snapshot of moved eyebrow items for the given sex, with unisex (Sex 2) items included.
    /// </summary>
    public static Dictionary<uint, IItem> GetEyebrowItems(byte sex)
    {
        Dictionary<uint, IItem> eyebrowItems = new Dictionary<uint, IItem>();
        foreach (var item in eyebrowItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!eyebrowItems.ContainsKey(item.Key))
                {
                    eyebrowItems.Add(item.Key, item.Value);
                }
            }
        }

        return eyebrowItems;
    }

    /// <summary>
    /// Unmoved eyebrow items for the given sex, with Sex 2 items included.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDEyebrowItems(byte sex)
    {
        Dictionary<uint, IItem> eyebrowItems = new Dictionary<uint, IItem>();
        foreach (var item in SDeyebrowItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!eyebrowItems.ContainsKey(item.Key))
                {
                    eyebrowItems.Add(item.Key, item.Value);
                }
            }
        }

        return eyebrowItems;
    }



    /// <summary>
    /// Plain-side lookup for noses; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetNoseItem(uint itemId)
    {
        if (noseItemDic.ContainsKey(itemId))
        {
            return noseItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live noseItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetNoseItems()
    {
        return noseItemDic;
    }

    /// <summary>
    /// Snapshot of moved nose items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetNoseItems(byte sex)
    {
        Dictionary<uint, IItem> noseItems = new Dictionary<uint, IItem>();
        foreach (var item in noseItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!noseItems.ContainsKey(item.Key))
                {
                    noseItems.Add(item.Key, item.Value);
                }
            }
        }

        return noseItems;
    }


    /// <summary>
    /// Unmoved nose items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDNoseItems(byte sex)
    {
        Dictionary<uint, IItem> noseItems = new Dictionary<uint, IItem>();
        foreach (var item in SDnoseItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!noseItems.ContainsKey(item.Key))
                {
                    noseItems.Add(item.Key, item.Value);
                }
            }
        }

        return noseItems;
    }



    /// <summary>
    /// Plain-side lookup for the features category; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetFeaturesItem(uint itemId)
    {
        if (featuresItemDic.ContainsKey(itemId))
        {
            return featuresItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live featuresItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetFeaturesItems()
    {
        return featuresItemDic;
    }

    /// <summary>
    /// Snapshot of moved features items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetFeaturesItems(byte sex)
    {
        Dictionary<uint, IItem> featuresItems = new Dictionary<uint, IItem>();
        foreach (var item in featuresItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!featuresItems.ContainsKey(item.Key))
                {
                    featuresItems.Add(item.Key, item.Value);
                }
            }
        }

        return featuresItems;
    }

    /// <summary>
    /// Unmoved features items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDFeaturesItems(byte sex)
    {
        Dictionary<uint, IItem> featuresItems = new Dictionary<uint, IItem>();
        foreach (var item in SDfeaturesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!featuresItems.ContainsKey(item.Key))
                {
                    featuresItems.Add(item.Key, item.Value);
                }
            }
        }

        return featuresItems;
    }



    /// <summary>
    /// Plain-side lookup for mouths; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetMouthItem(uint itemId)
    {
        if (mouthItemDic.ContainsKey(itemId))
        {
            return mouthItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live mouthItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetMouthItems()
    {
        return mouthItemDic;
    }

    /// <summary>
    /// Snapshot of moved mouth items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetMouthItems(byte sex)
    {
        Dictionary<uint, IItem> mouthItems = new Dictionary<uint, IItem>();
        foreach (var item in mouthItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!mouthItems.ContainsKey(item.Key))
                {
                    mouthItems.Add(item.Key, item.Value);
                }
            }
        }

        return mouthItems;
    }

    /// <summary>
    /// Unmoved mouth items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDMouthItems(byte sex)
    {
        Dictionary<uint, IItem> mouthItems = new Dictionary<uint, IItem>();
        foreach (var item in SDmouthItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!mouthItems.ContainsKey(item.Key))
                {
                    mouthItems.Add(item.Key, item.Value);
                }
            }
        }

        return mouthItems;
    }



    /// <summary>
    /// Plain-side lookup for glasses; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetGlassesItem(uint itemId)
    {
        if (glassesItemDic.ContainsKey(itemId))
        {
            return glassesItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live glassesItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetGlassesItems()
    {
        return glassesItemDic;
    }

    /// <summary>
    /// Snapshot of moved glasses items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetGlassesItems(byte sex)
    {
        Dictionary<uint, IItem> glassesItems = new Dictionary<uint, IItem>();
        foreach (var item in glassesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!glassesItems.ContainsKey(item.Key))
                {
                    glassesItems.Add(item.Key, item.Value);
                }
            }
        }

        return glassesItems;
    }


    /// <summary>
    /// Unmoved glasses items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDGlassesItems(byte sex)
    {
        Dictionary<uint, IItem> glassesItems = new Dictionary<uint, IItem>();
        foreach (var item in SDglassesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!glassesItems.ContainsKey(item.Key))
                {
                    glassesItems.Add(item.Key, item.Value);
                }
            }
        }

        return glassesItems;
    }



    /// <summary>
    /// Plain-side lookup for upper clothes; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetUpperClothesItem(uint itemId)
    {
        if (upperClothesItemDic.ContainsKey(itemId))
        {
            return upperClothesItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live upperClothesItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetUpperClothesItems()
    {
        return upperClothesItemDic;
    }

    /// <summary>
    /// Snapshot of moved upper-clothes items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetUpperClothesItems(byte sex)
    {
        Dictionary<uint, IItem> upperClothesItems = new Dictionary<uint, IItem>();
        foreach (var item in upperClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!upperClothesItems.ContainsKey(item.Key))
                {
                    upperClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        return upperClothesItems;
    }

    /// <summary>
    /// Unmoved upper-clothes items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDUpperClothesItems(byte sex)
    {
        Dictionary<uint, IItem> upperClothesItems = new Dictionary<uint, IItem>();
        foreach (var item in SDupperClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!upperClothesItems.ContainsKey(item.Key))
                {
                    upperClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        return upperClothesItems;
    }



    /// <summary>
    /// Plain-side lookup for lower clothes; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetLowerClothesItem(uint itemId)
    {
        if (lowerClothesItemDic.ContainsKey(itemId))
        {
            return lowerClothesItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live lowerClothesItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetLowerClothesItems()
    {
        return lowerClothesItemDic;
    }

    /// <summary>
    /// Snapshot of moved lower-clothes items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetLowerClothesItems(byte sex)
    {
        Dictionary<uint, IItem> lowerClothesItems = new Dictionary<uint, IItem>();
        foreach (var item in lowerClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!lowerClothesItems.ContainsKey(item.Key))
                {
                    lowerClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        return lowerClothesItems;
    }

    /// <summary>
    /// Unmoved lower-clothes items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDLowerClothesItems(byte sex)
    {
        Dictionary<uint, IItem> lowerClothesItems = new Dictionary<uint, IItem>();
        foreach (var item in SDlowerClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!lowerClothesItems.ContainsKey(item.Key))
                {
                    lowerClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        return lowerClothesItems;
    }



    /// <summary>
    /// Plain-side lookup for shoes; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetShoesItem(uint itemId)
    {
        if (shoesItemDic.ContainsKey(itemId))
        {
            return shoesItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live shoesItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetShoesItems()
    {
        return shoesItemDic;
    }

    /// <summary>
    /// Snapshot of moved shoe items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetShoesItems(byte sex)
    {
        Dictionary<uint, IItem> shoesItems = new Dictionary<uint, IItem>();
        foreach (var item in shoesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!shoesItems.ContainsKey(item.Key))
                {
                    shoesItems.Add(item.Key, item.Value);
                }
            }
        }

        return shoesItems;
    }

    /// <summary>
    /// Unmoved shoe items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDShoesItems(byte sex)
    {
        Dictionary<uint, IItem> shoesItems = new Dictionary<uint, IItem>();
        foreach (var item in SDshoesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!shoesItems.ContainsKey(item.Key))
                {
                    shoesItems.Add(item.Key, item.Value);
                }
            }
        }

        return shoesItems;
    }



    /// <summary>
    /// Plain-side lookup for skin colours; null for an unmoved or unknown id.
    /// </summary>
    public static IItem GetSkinColorItem(uint itemId)
    {
        if (skinColorItemDic.ContainsKey(itemId))
        {
            return skinColorItemDic[itemId];
        }

        return null;
    }

    /// <summary>
    /// Live skinColorItemDic, not a copy.
    /// </summary>
    public static Dictionary<uint, IItem> GetSkinColorItems()
    {
        return skinColorItemDic;
    }

    /// <summary>
    /// Snapshot of moved skin-colour items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSkinColorItems(byte sex)
    {
        Dictionary<uint, IItem> skinColorItems = new Dictionary<uint, IItem>();
        foreach (var item in skinColorItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!skinColorItems.ContainsKey(item.Key))
                {
                    skinColorItems.Add(item.Key, item.Value);
                }
            }
        }

        return skinColorItems;
    }

    /// <summary>
    /// Unmoved skin-colour items matching sex or Sex 2.
    /// </summary>
    public static Dictionary<uint, IItem> GetSDSkinColorItems(byte sex)
    {
        Dictionary<uint, IItem> skinColorItems = new Dictionary<uint, IItem>();
        foreach (var item in SDskinColorItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!skinColorItems.ContainsKey(item.Key))
                {
                    skinColorItems.Add(item.Key, item.Value);
                }
            }
        }

        return skinColorItems;
    }

    /// <summary>
    /// Refills twelve caller-owned dictionaries, one per category from hair to skin colour. Each
    /// ends up with every item of that category, moved or not, whose Sex matches sex or is 2. The
    /// caller keeps ownership: the dictionaries are emptied and refilled in place rather than
    /// replaced, so references held elsewhere see the new contents. Values are the catalog's own
    /// IItem objects, not copies.
    /// </summary>
    public static void SetAllRandomDic(byte sex,Dictionary<uint, IItem> HairItems,
        Dictionary<uint, IItem> FaceItems,
        Dictionary<uint, IItem> EyeItems,
        Dictionary<uint, IItem> EyebrowItems,
        Dictionary<uint, IItem> NoseItems,
        Dictionary<uint, IItem> FeaturesItems,
        Dictionary<uint, IItem> MouthItems, 
        Dictionary<uint, IItem> GlassesItems,
        Dictionary<uint, IItem> UpperClothesItems,
        Dictionary<uint, IItem> LowerClothesItems,
        Dictionary<uint, IItem> ShoesItems ,
        Dictionary<uint, IItem> SkinColorItems     
        )
    {
        // Every argument is cleared before any is filled. A null argument throws
        // NullReferenceException here, after the earlier arguments have already been emptied.
        HairItems.Clear();
        FaceItems.Clear();
        EyeItems.Clear();
        EyebrowItems.Clear();
        NoseItems.Clear();
        FeaturesItems.Clear();
        MouthItems.Clear();
        GlassesItems.Clear();
        UpperClothesItems.Clear();
        LowerClothesItems.Clear();
        ShoesItems.Clear();
        SkinColorItems.Clear();

        // The plain side of every category is copied first, and the SD side follows in the second
        // group of loops.
        foreach (var item in hairItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!HairItems.ContainsKey(item.Key))
                {
                    HairItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in faceItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!FaceItems.ContainsKey(item.Key))
                {
                    FaceItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in eyeItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!EyeItems.ContainsKey(item.Key))
                {
                    EyeItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in eyebrowItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!EyebrowItems.ContainsKey(item.Key))
                {
                    EyebrowItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in noseItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!NoseItems.ContainsKey(item.Key))
                {
                    NoseItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in featuresItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!FeaturesItems.ContainsKey(item.Key))
                {
                    FeaturesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in mouthItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!MouthItems.ContainsKey(item.Key))
                {
                    MouthItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in glassesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!GlassesItems.ContainsKey(item.Key))
                {
                    GlassesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in upperClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!UpperClothesItems.ContainsKey(item.Key))
                {
                    UpperClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in lowerClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!LowerClothesItems.ContainsKey(item.Key))
                {
                    LowerClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in shoesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!ShoesItems.ContainsKey(item.Key))
                {
                    ShoesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in skinColorItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!SkinColorItems.ContainsKey(item.Key))
                {
                    SkinColorItems.Add(item.Key, item.Value);
                }
            }
        }

        // SD entries are added only when the id is not already present, so if an id were on both
        // sides the plain-side item would be kept. Passing the same dictionary for two parameters
        // merges those categories into it, with the first category's item kept for any shared id.
        foreach (var item in SDhairItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!HairItems.ContainsKey(item.Key))
                {
                    HairItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDfaceItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!FaceItems.ContainsKey(item.Key))
                {
                    FaceItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDeyeItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!EyeItems.ContainsKey(item.Key))
                {
                    EyeItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDeyebrowItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!EyebrowItems.ContainsKey(item.Key))
                {
                    EyebrowItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDnoseItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!NoseItems.ContainsKey(item.Key))
                {
                    NoseItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDfeaturesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!FeaturesItems.ContainsKey(item.Key))
                {
                    FeaturesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDmouthItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!MouthItems.ContainsKey(item.Key))
                {
                    MouthItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDglassesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!GlassesItems.ContainsKey(item.Key))
                {
                    GlassesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDupperClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!UpperClothesItems.ContainsKey(item.Key))
                {
                    UpperClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDlowerClothesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!LowerClothesItems.ContainsKey(item.Key))
                {
                    LowerClothesItems.Add(item.Key, item.Value);
                }
            }
        }

        foreach (var item in SDshoesItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!ShoesItems.ContainsKey(item.Key))
                {
                    ShoesItems.Add(item.Key, item.Value);
                }
            }
        }

        // Final category. After this loop, for example with sex 1, SkinColorItems holds every
        // skin-colour item with Sex 1 or 2, whether or not it has been moved, and no package
        // items.
        foreach (var item in SDskinColorItemDic)
        {
            if (item.Value.Sex == sex || item.Value.Sex == 2)
            {
                if (!SkinColorItems.ContainsKey(item.Key))
                {
                    SkinColorItems.Add(item.Key, item.Value);
                }
            }
        }
    }
}
