/*
 * Receives ad and reward-video callbacks from the native SDK layer and turns them into changes to
 * the game's UI and global state. Reward results are routed by Global.whichShowAwardVideo, which
 * records which screen asked for the video and is reset to 0 after each result. Showing the banner
 * again after a push ad closes is deferred through PushFlag to Update.
 */
using UnityEngine;
using System;
using AOT;
using TallaFen.Tools.IAP;

public class SDKCallBack : MonoBehaviour {
    public bool isReloadBanner = false;//是否是点击大广告关闭后重新拉去小广告
    public bool PushFlag = false;

    void Start()
    {
    }

    void Update()
    {
        // The close callback only raises the flag; Update, which Unity runs on the main thread
        // once per frame, makes the ShowBanner call and clears the flag so the banner is requested
        // once per close.
        if (PushFlag == true)
        {
            Single<SDKManager>.m_Instance.ShowBanner();
            PushFlag = false;
        }
    }

    /// <summary>
    /// 大推退出
    /// </summary>
    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void IosPushAdCloseCallBack()
    {
        Debug.Log("-------------callback-------------");
        PushFlag = true;//推到bool方式调用小广告
    }
    /// <summary>
    /// 激励视频消失
    /// </summary>
    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void AwardVideoSuccessCallBack(string tag)
    {
        // Case 1 rewards on UGUI_NewClear and case 2 on UGUI_Clear, each unlocking the panel,
        // granting 20 cherries, hiding the reward button and fetching the next video; case 3
        // completes the relive. Any other value, including 0, does nothing.
        switch (Single<Global>.m_Instance.whichShowAwardVideo)
        {
            case 1:
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewClear");
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").AddCherry(20);
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 2:
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_Clear");
                Single<UGUIManager>.m_Instance.GetUI<UGUI_Clear>("UGUI_Clear").AddCherry(20);
                Single<UGUIManager>.m_Instance.GetUI<UGUI_Clear>("UGUI_Clear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 3:
                Single<UGUIManager>.m_Instance.GetUI<UGUI_Relive>("UGUI_Relive").SuccessRelive();
                break;
        }
        // Resetting to 0 makes a repeated or late callback fall through the switch, so the reward
        // is not granted twice.
        Single<Global>.m_Instance.whichShowAwardVideo = 0;
    }
    /// <summary>
    /// 激励视频没有消失
    /// </summary>
    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void AwardVideoUnSuccessCallBack(string tag)
    {
        // Same routing as the success handler without the reward: the clear panels are unlocked
        // with their button hidden, and a pending relive is cancelled.
        switch (Single<Global>.m_Instance.whichShowAwardVideo)
        {
            case 1:
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewClear");
                Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 2:
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_Clear");
                Single<UGUIManager>.m_Instance.GetUI<UGUI_Clear>("UGUI_Clear").HideAwardBtn();
                IxlatorIAPSDK.fetchIncentivizedVideo();
                break;
            case 3:
                Single<UGUIManager>.m_Instance.GetUI<UGUI_Relive>("UGUI_Relive").CancelRelive();
                break;
        }
        Single<Global>.m_Instance.whichShowAwardVideo = 0;
    }

    /// <summary>
    /// 音频开始播放
    /// </summary>
    [MonoPInvokeCallback(typeof(delstartAudioCallBack))]
    public void AudioBeginCallBack()
    {

    }
    /// <summary>
    /// 音频消失
    /// </summary>
    [MonoPInvokeCallback(typeof(delfinishAudioCallBack))]
    public void AudioEndCallBack()
    {
    }

    /// <summary>
    /// 激励视频消失
    /// </summary>
    [MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    public void AwardVideoAutoHide()
    {
    }

    /// <summary>
    /// appWall(关联flyingsnail_native-Info.plist)
    /// </summary>
    /// <param name="appName"></param>
    /// 
    [MonoPInvokeCallback(typeof(delAppWallClickCallBack))]
    public void AppWallClickCallBack(string appName)
    {
    }
    [MonoPInvokeCallback(typeof(delAppWallCloseCallBack))]
    public void AppWallCloseCallBack()
    {
    }
    [MonoPInvokeCallback(typeof(delAppWallExitApplicationCallBack))]
    public void AppWallExitCallBack()
    {
    }

    /// <summary>
     ///押屏广告展示回调
     /// </summary>
    [MonoPInvokeCallback(typeof(delpushadshowCallBack))]
    public void PushADShowCallBack()
    {
    }
    /// <summary>
    /// 押屏广告关闭回调
    /// </summary>
    [MonoPInvokeCallback(typeof(delpushadcloseCallBack))]
    public void PushADCloseCallBack()
    {
    }
    /// <summary>
    /// 押屏广告点击回调
    /// </summary>
    [MonoPInvokeCallback(typeof(delpushadclclickCallBack))]
    public void PushADClickCallBack()
    {
    }

    [MonoPInvokeCallback(typeof(delshowAdCallBack))]
    public void BigADShowCallBack()
    {
    }

    [MonoPInvokeCallback(typeof(delcloseAdCallBack))]
    public void BigADHideCallBack()
    {
        TelbetorPromo.ResumeMicrophone();//关闭大广告后继续播放背景音
        // Re-enables the UGUI_Clear panel once the large ad is gone.
        Single<UGUIManager>.m_Instance.UnLockUI("UGUI_Clear");
    }

    [MonoPInvokeCallback(typeof(delTelbeTorPushAdShow))]
    public void IosPushAdShowCallBack(string paras)
    {
    }
    [MonoPInvokeCallback(typeof(delTelbeTorPushAdClose))]
    public void IosPushAdCloseCallBack(string paras)
    {
        // This string overload only clears the game's ad-showing flag; banner scheduling belongs
        // to the parameterless overload.
        Single<Global>.m_Instance.mGameMain.isShowAD = false;
        Debug.Log("telbeTor_Close");
    }

	
    /// <summary>
    /// Combines the large-ad close unlock and the push-ad close flag reset for an ad that hides
    /// itself.
    /// </summary>
    public void BigAdAutoHide()
    {
        Single<UGUIManager>.m_Instance.UnLockUI("UGUI_Clear");
        Single<Global>.m_Instance.mGameMain.isShowAD = false;
    }

    public void OpenAdRefuse()
    {
    }
    [MonoPInvokeCallback(typeof(delStartReloaBanner))]
    /// <summary>
    /// 改为重新拉去小广告
    /// </summary>
    /// <param name="tag"></param>
    public void StartReloadBanner(string tag)
    {
        // Sets the flag on Global, not this component's own isReloadBanner field.
        Single<Global>.m_Instance.isReloadBanner = true;
    }
}
