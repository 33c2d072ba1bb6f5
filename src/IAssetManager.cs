/*
 * Base class of overridable asset hooks; UnloadAsset returns true unless overridden.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAssetManager
{
    protected List<string> lstRefAsset = new List<string>();
    public virtual void RefAsset(string name)
    { }
    public virtual bool UnloadAsset()
    { return true; }
}
