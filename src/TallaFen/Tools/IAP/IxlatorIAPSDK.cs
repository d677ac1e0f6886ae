/*
 * Bridges static C# calls to one Java class on Android and defines the integer codes those calls
 * use for callback slots, banner positions and result flags. Every call that reaches Java through
 * getAndroidJavaClass first attaches the calling thread to the JVM, then gets a single
 * AndroidJavaClass that is created on first use and kept in a static field shared by all callers.
 * Event registration goes through subscribeUnityCallBackFunctions, which sends a slot number, a
 * GameObject name and a method name, and logs any failure instead of rethrowing it. Off Android
 * the helper yields null, so calls written with ?. do nothing, while the microphone methods
 * dereference it directly and therefore require Android.
 */
using System;

using UnityEngine;

namespace TallaFen.Tools.IAP
{
    public class IxlatorIAPSDK
    {
        /// <summary>
        /// Result flag value 1; ifSucFetchNativeBanner returns this constant.
        /// </summary>
        public const int FLAG_PURCHASE_SUCCESS = 1;

        public const int FLAG_FETCH_PUSHAD_SUCCESS = 1;

        public const int PARAM_PURCHASE_ITEM_TYPE_NORAML = 0;

        public const int PARAM_PURCHASE_ITEM_TYPE_CONSUMPTIVE = 1;

        public const int PARAM_PURCHASE_ITEM_TYPE_SUBSCRIPTION = 2;

        public const string SEPERATOR_TEST_FUNCTION_PARAMS = "|";

        public const string FUNCTION_NAME_FLURRY = "FLURRY";

        public const string FUNCTION_NAME_IRATE = "IRATE";

        private const string TWITTER_URL = "http://twitter.com/examplegamesstudio";

        private const string FEEDBACK_EMAIL = "feedback@example.com";

        private const string FEEDBACK_SUBJECT = "Feedback";

        private const string FEEDBACK_CONTENT_START = "mailto:";

        private const string FEEDBACK_CONTENT_CONNECTOR = "?subject=";

        /// <summary>
        /// Default link value for addPushAd, so a call that omits pLinkAddress passes 2.
        /// </summary>
        private const int PUSH_ADS_LINK_ADDRESS_DEFAULT = 2;

        /// <summary>
        /// The callback type not defined.
        /// </summary>
        public const int CALLBACK_TYPE_NOT_DEFINED = 0;

        /// <summary>
        /// The callback type fetch price.
        /// </summary>
        public const int CALLBACK_TYPE_FETCH_PRICE = 1;

        /// <summary>
        /// The callback type purchase.
        /// </summary>
        public const int CALLBACK_TYPE_PURCHASE = 2;

        /// <summary>
        /// The callback type audio start.
        /// </summary>
        public const int CALLBACK_TYPE_AUDIO_START = 3;

        /// <summary>
        /// The callback type audio finished.
        /// </summary>
        public const int CALLBACK_TYPE_AUDIO_FINISHED = 4;

        /// <summary>
        /// The callback type native test function.
        /// </summary>
        public const int CALLBACK_TYPE_NATIVE_TEST_FUNCTION = 5;

        /// <summary>
        /// The callback type ads show.
        /// </summary>
        public const int CALLBACK_TYPE_ADS_SHOW = 6;

        /// <summary>
        /// The callback type ads hide.
        /// </summary>
        public const int CALLBACK_TYPE_ADS_HIDE = 7;

        /// <summary>
        /// The slot ids continue the series above from 8 to 15; together they are the values a
        /// caller passes as callbackindex when subscribing.
        /// </summary>
        public const int CALLBACK_TYPE_PUSHADS_CLOSED = 8;

        public const int CALLBACK_TYPE_PUSHADS_START = 9;

        public const int CALLBACK_TYPE_REWARDADS_FINISHED = 10;

        public const int CALLBACK_TYPE_REWARDADS_INTERRUPT = 11;

        public const int CALLBACK_TYPE_PUSHADS_ClICK = 12;

        public const int CALLBACK_TYPE_APPWALL_ClICK = 13;

        public const int CALLBACK_TYPE_APPWALL_CLOSE = 14;

        public const int CALLBACK_TYPE_APPWALL_EXITAPPLICATION = 15;

        /// <summary>
        /// Banner positions; BANNER_POS_BOTTOM (0) is the default argument of
        /// initBannerAndInterstitial.
        /// </summary>
        public const int BANNER_POS_BOTTOM = 0;

        public const int BANNER_POS_TOP = 1;

        /// <summary>
        /// Java class handle shared by every bridge method; it stays null until the first call on
        /// Android and is then reused by later calls.
        /// </summary>
        private static AndroidJavaClass androidClass;

        /// <summary>
        /// Returns the shared Java class handle on Android, creating it on first use, and null on
        /// every other platform.
        /// </summary>
        private static AndroidJavaClass getAndroidJavaClass()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Attaches the calling thread to the JVM before any JNI use, so a call made from a
                // thread that is not yet attached can still reach Java; this runs on every call,
                // not only when the handle is first created.
                AndroidJNI.AttachCurrentThread();
                if (androidClass == null)
                {
                    androidClass = new AndroidJavaClass("com.telbetor.screamhero.UnityPlayerActivity");
                }
                return androidClass;
            }
            // Callers that use ?. become no-ops here; callers that dereference the result throw
            // NullReferenceException.
            return null;
        }

        /// <summary>
        /// Registers one callback by forwarding the slot number (one of the CALLBACK_TYPE_ values),
        /// the GameObject name and the method name to the Java method of the same name.
        /// </summary>
        public static void subscribeUnityCallBackFunctions(int callbackindex, string gameobjectname, string metholdname)
        {
            try
            {
                // Arguments are positional and must stay in this order, index then object name
                // then method name, to line up with the Java static method's parameters.
                object[] callsParams = new object[3]
				{
					callbackindex,
					gameobjectname,
					metholdname
				};
                // No ?. here: off Android the null handle throws NullReferenceException, which the
                // catch below logs, so registration fails without the caller seeing it.
                getAndroidJavaClass().CallStatic("subscribeUnityCallBackFunctions", callsParams);
            }
            catch (Exception ex)
            {
                // Failures are only logged; callers get no return value or exception telling them
                // the subscription did not happen.
                Debug.Log("Error when IxlatorIAPSDK.subscribeUnityCallBackFunctions:" + ex.Message);
            }
        }

        public static void initBannerAndInterstitial(int bannerPosition = BANNER_POS_BOTTOM)
        {
        }

        public static void showBanner()
        {
        }

        public static void hideBanner()
        {
        }

        public static bool ifSucFetchBigAd()
        {
            return false;
        }

        public static void addBigAd()
        {
        }

        public static void showBigAd()
        {
        }

        public static void hideBigAd()
        {
        }

        public static void removeBanner()
        {
        }

        public static void openStore()
        {
        }

        public static void fetchIncentivizedVideo()
        {
        }

        public static bool ifSucFetchIncentivizedVideo()
        {
            return false;
        }

        public static void showIncentivizedVideo()
        {
        }

        public static void fetchNormalVideo()
        {
        }

        public static bool ifSucFetchNormalVideo()
        {
            return false;
        }

        public static void showNormalVideo()
        {
        }

        public static void setPushADCallBack(string gameObjectName, delpushadcloseCallBack pushadclosefunc, delpushadshowCallBack showadfunc)
        {
        }

        public static void setPushADCallBackEx(string gameObjectName, delpushadcloseCallBack pushadclosefunc, delpushadshowCallBack showadfunc, delpushadclclickCallBack clickpushadfunc)
        {
        }

        public static void setAdShowAndHideCallBack(string gameObjectName, delshowAdCallBack showadfunc, delcloseAdCallBack closeadfunc)
        {

        }

        /// <summary>
        /// Subscribes the audio start and finish events under slots 3 and 4, sending only each
        /// delegate's method name, not its target instance.
        /// </summary>
        public static void setAudioCallBack(string gameObjectName, delstartAudioCallBack startaudiofunc, delfinishAudioCallBack finishaudiofunc)
        {
            try
            {
                // Method.Name on a null delegate throws before any call is made; if the start
                // delegate is valid and the finish one is null, only the start event stays
                // registered.
                subscribeUnityCallBackFunctions(CALLBACK_TYPE_AUDIO_START, gameObjectName, startaudiofunc.Method.Name);
                subscribeUnityCallBackFunctions(CALLBACK_TYPE_AUDIO_FINISHED, gameObjectName, finishaudiofunc.Method.Name);
            }
            catch (Exception ex)
            {
                Debug.Log("Error when IxlatorIAPSDK.setAudioCallBack:" + ex.Message);
            }
        }

        public static void setIncentivizedVedioCallBack(string gameObjectName, delfinshRewardedVedioCallBack finishivfunc, delnotfinshRewardedVedioCallBack notfinishivfunc)
        {
        }

        public static void setAppWallCallBack(string gameObjectName, delAppWallClickCallBack clickfunc, delAppWallCloseCallBack closefunc)
        {
        }

        public static void setAppWallExitApplicaitonCallBack(string gameObjectName, delAppWallExitApplicationCallBack exitfunc)
        {
        }

        public static void authenticateLocalPlayer()
        {
            // Takes no arguments; on non-Android platforms the null handle makes this a no-op.
            getAndroidJavaClass()?.CallStatic("authenticateLocalPlayer", new object[0]);
        }

        public static void submitScoreToCatagory(int score, string chcat)
        {

        }

        /// <summary>
        /// Passes the category string as the single argument to the Java method of the same name;
        /// does nothing off Android.
        /// </summary>
        public static void showLeaderboard(string chcat)
        {
            object[] callsParams = new object[1]
			{
				chcat
			};
            getAndroidJavaClass()?.CallStatic("showLeaderboard", callsParams);
        }

        public static void showGameCenter()
        {
            getAndroidJavaClass()?.CallStatic("showGameCenter", new object[0]);
        }

        public static void reportAchievement(string identifier, int percentComplete, int showCompletionBanner)
        {
        }

        public static void resetAchievements()
        {
        }

        public static void reportCachedAchievements()
        {
        }

        public static void saveCachedAchievements()
        {
        }

        public static void showAchievements()
        {
        }

        public static bool purchase(string objid, int itemType = 1)
        {
            return false;
        }

        public static void restorePurchase()
        {
        }

        public static void setPurchaseSuccCallBack_IOS(string gameObjectName, delpurchaseCallBack purchasefunc, delgetProductPriceCallBack getpricefunc)
        {
        }

        /// <summary>
        /// Android variant of purchase callback setup: takes the callback method names as plain
        /// strings rather than delegates and registers them directly.
        /// </summary>
        public static void setPurchaseSuccCallBack_android(string gameObjectName, string purchasefunc_name, string getpricefunc_name)
        {
            try
            {
                // The literals 2 and 1 equal CALLBACK_TYPE_PURCHASE and CALLBACK_TYPE_FETCH_PRICE,
                // so the purchase method goes to the purchase slot and the price method to the
                // fetch-price slot.
                subscribeUnityCallBackFunctions(2, gameObjectName, purchasefunc_name);
                subscribeUnityCallBackFunctions(1, gameObjectName, getpricefunc_name);
            }
            catch (Exception ex)
            {
                Debug.Log("Error when IxlatorIAPSDK.setPurchaseSuccCallBack:" + ex.Message);
            }
        }

        public static void showRateApp(string sname, string sid)
        {
        }

        public static void dianZan()
        {
        }

        public static void twitterFollow()
        {
        }

        public static void emailTo(string address = "feedback@example.com", string subject = "Feedback")
        {
        }

        public static void shareApp(string stext, string img, string sname, string sid)
        {
        }

        /// <summary>
        /// Sends pTestData as the only argument to the Java setTestFunc2 method; does nothing off
        /// Android.
        /// </summary>
        public static void setTestFunc2(string pTestData)
        {
            object[] callsParams = new object[1]
			{
				pTestData
			};
            getAndroidJavaClass()?.CallStatic("setTestFunc2", callsParams);
        }

        public static void setTestFuncCallBack(string gameObjectName, testFuncCallback pTestCallback)
        {
            try
            {
                // Registers the test callback under slot 5; a null pTestCallback throws on
                // Method.Name and is logged by the catch below.
                subscribeUnityCallBackFunctions(CALLBACK_TYPE_NATIVE_TEST_FUNCTION, gameObjectName, pTestCallback.Method.Name);
            }
            catch (Exception ex)
            {
                Debug.Log("Error when IxlatorIAPSDK.setTestFuncCallBack:" + ex.Message);
            }
        }

        public static void showIRate()
        {
        }

        public static void addPushAd(string pAppName, int pLinkAddress = PUSH_ADS_LINK_ADDRESS_DEFAULT)
        {
        }

        public static bool ifSucFetchPushAd()
        {
            return false;
        }

        public static void fetchPushAd(string pAppName, int pLinkAddress)
        {
        }

        public static void showPushAd()
        {
        }

        /// <summary>
        /// Passes the product id array together with its length as two separate Java arguments; for
        /// example, {"a", "b"} is sent as the array followed by 2.
        /// </summary>
        public static void declareNoneConsumableProducts(string[] itemNames)
        {
            // A null array returns before Length is read; an empty array is still sent, with
            // length 0.
            if (itemNames == null)
            {
                return;
            }
            object[] callsParams = new object[2]
			{
				itemNames,
				itemNames.Length
			};
            getAndroidJavaClass()?.CallStatic("declareNoneConsumableProducts", callsParams);
        }

        public static void faceBook(string sName, string sID)
        {
        }

        public static void instagram(string sName)
        {
            // Forwards the name as the only argument; a no-op off Android.
            object[] callsParams = new object[1]
			{
				sName
			};
            getAndroidJavaClass()?.CallStatic("instagram", callsParams);
        }

        public static void twitter(string sName)
        {
        }

        public static void shareAppFacebook(string stext, string img, string sname, string sid)
        {
        }

        public static void shareAppTwitter(string stext, string img, string sname, string sid)
        {
        }

        public static void shareAppInstagram(string stext, string img, string sname, string sid)
        {
        }

        /// <summary>
        /// The analytics wrappers share one pattern: pack the strings into an object array in
        /// parameter order and forward them to the Java method of the same name, doing nothing off
        /// Android.
        /// </summary>
        public static void gameAnalyticsChargeSuccess(string sName)
        {
            object[] callsParams = new object[1]
			{
				sName
			};
            getAndroidJavaClass()?.CallStatic("gameAnalyticsChargeSuccess", callsParams);
        }

        public static void gameAnalyticsMissionBegin(string sName)
        {
            object[] callsParams = new object[1]
			{
				sName
			};
            getAndroidJavaClass()?.CallStatic("gameAnalyticsMissionBegin", callsParams);
        }

        public static void gameAnalyticsMissionComplete(string sName)
        {
            object[] callsParams = new object[1]
			{
				sName
			};
            getAndroidJavaClass()?.CallStatic("gameAnalyticsMissionComplete", callsParams);
        }

        public static void gameAnalyticsMissionFailed(string sName, string sCause)
        {
            // Order matters: mission name first, then cause.
            object[] callsParams = new object[2]
			{
				sName,
				sCause
			};
            getAndroidJavaClass()?.CallStatic("gameAnalyticsMissionFailed", callsParams);
        }

        public static void gameAnalyticsEvent(string sName)
        {

        }

        public static bool isSucFetchAppWall()
        {
            return false;
        }

        public static void showFacebookTestBanner(string sHashID)
        {
        }

        /// <summary>
        /// Does not use the shared handle: it creates its own AndroidJavaClass for a separately
        /// named class on each call and invokes LocalPush with no arguments, only on Android.
        /// </summary>
        public static void StartLocalPush()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The thread is attached here directly because getAndroidJavaClass, which would
                // otherwise do it, is not called.
                AndroidJNI.AttachCurrentThread();
                Debug.Log("test_unity_2");
                AndroidJavaClass activityClass = new AndroidJavaClass("com.ixlator.mazefever.UnityPlayerActivity");
                activityClass.CallStatic("LocalPush");
            }
        }

        public static bool isIphone()
        {
            return false;
        }

        /// <returns>0: not suc, 1: suc, -1: error occour, mainly for android error occour, like uninitialize native banner...</returns>
        public static int ifSucFetchNativeBanner()
        {
            // Returns the value 1 from FLAG_PURCHASE_SUCCESS, which the documented codes above
            // read as a successful fetch.
            return FLAG_PURCHASE_SUCCESS;
        }

        public static void showNativeBanner()
        {
        }

        public static void hideNativeBanner()
        {
        }

        /// <summary>
        /// android only
        /// </summary>
        public static int isHaveMicrophone()
        {
            // Calls the Java method with a generic int return and passes its result through; there
            // is no ?. or try, so off Android this throws NullReferenceException.
            return getAndroidJavaClass().CallStatic<int>("isHaveMicrophone");
        }

        /// <summary>
        /// android only
        /// </summary>
        public static void requestMicrophone()
        {
            // Same precondition as isHaveMicrophone: the handle must be non-null, which only holds
            // on Android.
            getAndroidJavaClass().CallStatic("requestMicrophone");
        }

        public static void TelbeTorShowPromotion()
        {
        }

        public static void TelbeTorFetchSquare()
        {
        }

        public static void TelbeTorShowSquare()
        {
        }

        public static void TelbeTorRemoveSquare()
        {
        }

        public static void ReloadBanner()
        {
        }
    }
}

public class toixlator
{
    public static void subscribeUnityCallBackFunctions(int callbackindex, string gameobjectname, string metholdname)
    {
    }
}
