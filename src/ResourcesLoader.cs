/*
 * Loads assets from Resources; sprites live under Resources/Sprite/.
 */
using UnityEngine;

public static class ResourcesLoader
{
    private const string SPRITE_PATH = "Sprite/";

    /// <summary>
    /// The path is relative to a Resources folder and has no extension. A missing asset gives null.
    /// </summary>
    public static T loadResource<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public static Sprite loadSprite(string name)
    {
        return Resources.Load<Sprite>(SPRITE_PATH + name);
    }

    /// <summary>
    /// This frees assets that nothing references any more. The asynchronous operation is not
    /// awaited here.
    /// </summary>
    public static void unLoadUnuseAsset()
    {
        Resources.UnloadUnusedAssets();
    }

    public static void unLoadUnuseAsset(Object asset)
    {
        Resources.UnloadAsset(asset);
    }
}
