/*
 * Callback types handed to the native SDK with IxlatorIAPSDK, one per SDKCallBack/Shop handler
 * signature.
 */
public delegate void delstartAudioCallBack();
/// <summary>
/// These callbacks take no arguments, so the handler gets only the call itself.
/// </summary>
public delegate void delfinishAudioCallBack();
/// <summary>
/// Each string parameter reaches the handler as the native side sends it. These delegates do no
/// parsing.
/// </summary>
public delegate void delfinshRewardedVedioCallBack(string tag);
public delegate void delnotfinshRewardedVedioCallBack(string tag);
public delegate void delAppWallClickCallBack(string appName);
public delegate void delAppWallCloseCallBack();
public delegate void delAppWallExitApplicationCallBack();
public delegate void delpushadshowCallBack();
public delegate void delpushadcloseCallBack();
public delegate void delpushadclclickCallBack();
public delegate void delshowAdCallBack();
public delegate void delcloseAdCallBack();
public delegate void delTelbeTorPushAdShow(string paras);
public delegate void delTelbeTorPushAdClose(string paras);
public delegate void delStartReloaBanner(string tag);
public delegate void delpurchaseCallBack(string retstr);
public delegate void delgetProductPriceCallBack(string retstr);
/// <summary>
/// testFuncCallback has the same shape as the string callbacks above and can be handled the same
/// way.
/// </summary>
public delegate void testFuncCallback(string pParams);
