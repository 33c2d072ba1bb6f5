/*
 * Lazily creates one shared ElementsManager on first read of getInstance; the check is unlocked.
 */
using UnityEngine;
using LitJson;

public class ElementsManager {
	private static ElementsManager sInstance = null;
    /// <summary>
    /// 获取物件管理单件实例
    /// </summary>
    public static ElementsManager getInstance
    {
        get {
            if (sInstance == null)
            {
				sInstance = new ElementsManager();
            }
            return sInstance; }
    }
}
