/*
 * Caches sprites by name after loading them through ResourcesLoader. Init must create the
 * dictionary before any load, and lookups load missing names on demand.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 不用的时候记得 最后执行CleanUp
/// </summary>
public class SpriteManager : BaseManager<SpriteManager>
{

    public Dictionary<string, UnityEngine.Sprite> mSpriteList;

    public override bool Init(params object[] pParas)
    {
        mSpriteList = new Dictionary<string, UnityEngine.Sprite>();
        return true;
    }

    public void LoadSprite(string pName)
    {
        Sprite sp = ResourcesLoader.loadSprite(pName);
        // Dictionary.Add throws if pName is already cached, so repeat requests should go through
        // GetSpriteByName. A null sprite is stored as it is.
        mSpriteList.Add(pName, sp);
    }

    public void LoadSprite(string[] pNames)
    {
        for (int i = 0; i < pNames.Length; i++)
        {
            LoadSprite(pNames[i]);
        }
    }

    public Sprite GetSpriteByName(string pName)
    {
        if (mSpriteList.ContainsKey(pName))
        {
            return mSpriteList[pName];
        }
        LoadSprite(pName);
        return mSpriteList[pName];
    }

    public void UnloadSprite(string pName)
    {
        if (mSpriteList.ContainsKey(pName))
        {
            // Unloads the asset before dropping it from the cache, then asks ResourcesLoader to
            // release whatever is no longer referenced.
            Resources.UnloadAsset(mSpriteList[pName]);
            mSpriteList.Remove(pName);
            ResourcesLoader.unLoadUnuseAsset();
        }
    }

    public void CleanUp()
    {
        foreach (var item in mSpriteList)
        {
            Resources.UnloadAsset(item.Value);
        }
        mSpriteList.Clear();
        ResourcesLoader.unLoadUnuseAsset();
    }
}
