/*
 * Static wrappers that forward promotion and square requests to IxlatorIAPSDK, while
 * TelbetorPromotionAndroid calls a static Java helper through AndroidJavaClass.
 */
using TallaFen.Tools.IAP;
public class TelbetorPromo
{
    static int showCount;
    /// <summary>
    /// Request Promotion
    /// </summary>
    public static void RequestTelbetorPromo()
    {
        // showCount is static and starts at 0, so the promotion is requested at most once per run
        // of the app.
        if (showCount != 0) return;
        showCount++;
        IxlatorIAPSDK.TelbeTorShowPromotion();
    }

    public static void _PauseAudio()
    {
    }

    public static void PauseMicrophone()
    {
    }

    public static void ResumeMicrophone()
    {
    }

    /// <summary>
    /// Use FetchTelbetorSquare to load content from ketch API
    /// </summary>
    public static void FetchTelbetorSquare()
    {
       IxlatorIAPSDK.TelbeTorFetchSquare();
    }
    /// <summary>
    /// Use ShowTelbetorSquare to display square
    /// </summary>
    public static void ShowTelbetorSquare(float positionX, float positionY)
    {
     IxlatorIAPSDK.TelbeTorShowSquare();
    }
    /// <summary>
    /// Remove square
    /// </summary>
    public static void RemoveTelbetorSquare()
    {
        IxlatorIAPSDK.TelbeTorRemoveSquare();
    }
    public static float GetRecordValue()
    {
        return 0f;
    }
    public static bool CheckIsIPad()
    {
        return false;
    }
}


//android
class TelbetorPromotionAndroid
{

    public static void Show()
    {
        // The using block disposes the Java class handle once the static showPromotion call
        // returns.
        using (var pluginClass =
         new UnityEngine.AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
            pluginClass.CallStatic("showPromotion");
    }
}
