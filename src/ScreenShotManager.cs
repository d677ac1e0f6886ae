/*
 * Saves a PNG of a screen rectangle, or of a texture loaded from resources, to fixed file names
 * under Application.persistentDataPath, then runs an optional callback. Init must run first,
 * because it fills the two cached paths that both save methods write to. The screenshot waits a
 * frame inside a coroutine that keeps its own callback, while the poster save runs at once.
 */
using System.Collections;
using System;
using System.IO;
using UnityEngine;

public class ScreenShotManager : BaseManager<ScreenShotManager>
{
    private string mFullPicPath;
    private string mFullPosterPath;
    private string mFileName = "mazefever_share.png";
    private string mPosterName = "mazefever_poster.png";
    /// <summary>
    /// 截图完成后回调
    /// </summary>
    private Action mCallBack;

    public override bool Init(params object[] pParas)
    {
       
        mFullPicPath = string.Empty;
        mFullPosterPath = string.Empty;
        GetPicturePath();
        GetPosterSavePath();
        return true;
    }

    public void ScreenShot(Rect rect, Action callback = null)
    {
        // Each shot keeps its own callback, so a later shot or poster save does not replace it.
        CoroutineHelper.Instance.Begin(_ScreenShot(rect, callback));
    }

    public void LoadTextureSaveToPersistentDataPath(string pPath, Action callback = null)
    {
        mCallBack = callback;
        Texture2D t2d = ResourcesLoader.loadResource<Texture2D>(pPath);
        byte[] bytes = t2d.EncodeToPNG();
        // mFullPosterPath stays empty until Init or GetPosterSavePath fills it, and
        // File.WriteAllBytes overwrites any earlier poster.
        string filename = mFullPosterPath;
        File.WriteAllBytes(filename, bytes);
        if (mCallBack != null)
            mCallBack();
        mCallBack = null;
        t2d = null;
        ResourcesLoader.unLoadUnuseAsset();
    }

    private IEnumerator _ScreenShot(Rect rect, Action callback)
    {
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels has to run after the frame has finished rendering, otherwise it copies an
        // incomplete back buffer.
        yield return new WaitForEndOfFrame();

        // Copies rect from the screen into the texture's bottom-left corner, and Apply uploads the
        // pixels before they are encoded.
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        byte[] bytes = screenShot.EncodeToPNG();
        UnityEngine.Object.Destroy(screenShot);
        string filename = mFullPicPath;
        File.WriteAllBytes(filename, bytes);
        if (callback != null)
            callback();
    }

    public string GetPicturePath()
    {
        if (string.IsNullOrEmpty(mFullPicPath))
        {
            mFullPicPath = Application.persistentDataPath + "/" + mFileName;
        }
        return mFullPicPath;
    }

    public string CreateFolder(string path, string FolderName)
    {
        // No separator is added between the two parts, so path must already end with one.
        string PathStr = path + FolderName;
        if (!Directory.Exists(PathStr))
        {
            Directory.CreateDirectory(PathStr);
        }
        return PathStr;
    }

    public bool CheckPosterHaveExist()
    {
        return File.Exists(GetPosterSavePath());
    }

    public string GetPosterSavePath()
    {
        if (string.IsNullOrEmpty(mFullPosterPath))
        {
            mFullPosterPath = Application.persistentDataPath + "/" + mPosterName;
        }
        return mFullPosterPath;
    }

    public string GetPosterPath()
    {
        // On iPhone only the bare file name is returned, not a full path.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            return mPosterName;
        if (string.IsNullOrEmpty(mFullPosterPath))
        {
            mFullPosterPath = Application.persistentDataPath + "/" + mPosterName;
        }
        return mFullPosterPath;
    }
}
