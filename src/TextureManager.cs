/*
 * Keeps two texture caches keyed by name: general textures from the Texture/ folder, and UI
 * textures from a per-screen subfolder of Texture/UI/. Init creates both dictionaries and preloads
 * two main-screen UI textures. General textures load lazily through Get, while UI textures must be
 * loaded explicitly before GetUITexture returns them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureManager : BaseManager<TextureManager>
{
    public enum UIType
    {
        Main,   
        GameRun,
    }

    // Use this for initialization
    public override bool Init(params object[] pParas)
    {
        mTextures = new Dictionary<string, Texture>();
        mUITextures = new Dictionary<string, Texture>();
        // This array is indexed by UIType, so its order must match the enum: Main maps to main and
        // GameRun maps to gamerun.
        mUIName = new string[] { "main", "gamerun" };
        string[] strs = { "CHALLENGES", "CHALLENGES-lock" };
        LoadUITexture(UIType.Main, strs);
        return true;
    }

    private const string mDic = "Texture/";
    public Dictionary<string, Texture> mTextures;

    public Texture Load(string name)
    {
        Texture tex = ResourcesLoader.loadResource<Texture>(mDic + name);
        // A missing texture is not cached, so each later Get tries to load it again. Calling Load
        // directly on a name that is already cached throws from Dictionary.Add.
        if (tex != null)
            mTextures.Add(name, tex);
        return tex;
    }

    public Texture Get(string name)
    {
        if (mTextures.ContainsKey(name))
        {
            return mTextures[name];
        }
        return Load(name);
    }

    public void Remove(string name)
    {
        if (mTextures.ContainsKey(name))
        {
            ResourcesLoader.unLoadUnuseAsset(mTextures[name]);
            mTextures.Remove(name);
            ResourcesLoader.unLoadUnuseAsset();
        }
    }

    public void RemoveAll()
    {
        // The keys are copied first because a dictionary cannot be changed while it is being
        // enumerated.
        List<string> tempStr = new List<string>(mTextures.Keys);
        for (int i = 0; i < tempStr.Count; i++)
        {
            if (mTextures.ContainsKey(tempStr[i]))
            {
                ResourcesLoader.unLoadUnuseAsset(mTextures[tempStr[i]]);
                mTextures.Remove(tempStr[i]);
            }
        }
        ResourcesLoader.unLoadUnuseAsset();
    }


    private const string mUIDic = "Texture/UI/";
    public Dictionary<string, Texture> mUITextures;
    private string[] mUIName;
    public void LoadUITexture(UIType type, string textureName)
    {
        if (mUITextures.ContainsKey(textureName))
        {
            return;
        }
        // Example: UIType.Main with CHALLENGES gives Texture/UI/main/CHALLENGES. The cache key is
        // the texture name alone, so the same name in two folders shares one entry, and a failed
        // load is stored as null.
        string strPath = mUIDic + mUIName[(int)type] + "/" + textureName;
        Texture tex = ResourcesLoader.loadResource<Texture>(strPath);
        mUITextures.Add(textureName, tex);
    }

    public void LoadUITexture(UIType type,string[] strs)
    {
        for (int i = 0; i < strs.Length; i++)
        {
            LoadUITexture(type, strs[i]);
        }
    }

    /// <summary>
    /// Does not load anything, so a name that has not been loaded returns null.
    /// </summary>
    public Texture GetUITexture(string textureName)
    {
        if (mUITextures.ContainsKey(textureName))
        {
            return mUITextures[textureName];
        };
        return null ;
    }

    public void RemoveUITexture(string textureName)
    {
        if (mUITextures.ContainsKey(textureName))
        {
            ResourcesLoader.unLoadUnuseAsset( mUITextures[textureName] );
            mUITextures.Remove(textureName);
            ResourcesLoader.unLoadUnuseAsset();
        }
    }

    public void RemoveAllUITexture()
    {
        List<string> tempStr = new List<string>(mUITextures.Keys);
        for (int i = 0; i < tempStr.Count; i++)
        {        
                ResourcesLoader.unLoadUnuseAsset(mUITextures[tempStr[i]]);
                mUITextures.Remove(tempStr[i]);
        }
        ResourcesLoader.unLoadUnuseAsset();
    }

    public void Clear()
    {
        RemoveAll();
        RemoveAllUITexture();
    }
}
