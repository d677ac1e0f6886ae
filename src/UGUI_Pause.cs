/*
 * Drives the pause popup shown over a running game. Continue closes the popup, then unlocks
 * UGUI_GameRun and resumes play. Home and retry lock this popup, reset the hero position and fade:
 * home releases the current mode and swaps back to a locked UGUI_NewMain, which the second fade
 * delegate unlocks; retry resets the mode and the game UI, then reactivates play and unlocks
 * UGUI_GameRun. Entering shows an interstitial and a native banner, and exiting hides the banner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

public class UGUI_Pause : UIBase
{
    public UGUI_Pause()
    {
    }
    public override void Init()
    {
        gameanalyticsName = "Pause";
        resource.ExtFindChild("continue").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//继续按钮
            if (CheckIsLock())
                return;
            OpenBtnSound();
            gameAnalyticsButton("Continue");
            Close(false, false, delegate ()
            {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_GameRun");//游戏界面解锁状态
                Single<StageManager>.m_Instance.ResumeGame();//恢复游戏
            });
        });
        resource.ExtFindChild("home").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//返回主页按钮
            if (CheckIsLock())
                return;
            TelbetorPromo.ResumeMicrophone();
            // Locks before the fade so a second tap on any button cannot start another transition.
            Lock();
            gameAnalyticsButton("Home");
            Single<Global>.m_Instance.mGameMain.ResetHeroTransform();//重置hero位置
            OpenBtnSound();
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate () {
                //释放当前模式
                Single<StageManager>.m_Instance.mCurMode.Realease();
                // Closes this popup inside the fade, before UGUI_GameRun is closed and the main UI
                // is opened.
                Close(true);//UGUI_Pause
                Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");//关闭游戏gameui
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain", true);//打开main ui
                // The main UI stays locked for the rest of the fade; the second delegate below
                // lifts the lock.
                Single<UGUIManager>.m_Instance.LockUI("UGUI_NewMain");//main ui 锁定状态
            }, delegate () {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
            });
        });
        resource.ExtFindChild("retry").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//重置游戏按钮
            if (CheckIsLock())//ui锁定状态
                return;

            Single<Global>.m_Instance.ReloadBanner();                              //重新加载横幅
            TelbetorPromo.ResumeMicrophone();
            gameAnalyticsButton("Replay");
            Lock();
            Single<Global>.m_Instance.mGameMain.ResetHeroTransform();              //重置hero位置
            OpenBtnSound();
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate () {
                Close(true);
                // The mode and the game UI are reset while the screen is faded, and ActiveGame
                // runs only in the second delegate.
                Single<StageManager>.m_Instance.mCurMode.Reset();                  //重置当前模式
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").Reset();//重置游戏界面
            }, delegate () {
                Single<StageManager>.m_Instance.mCurMode.ActiveGame();             //激活游戏
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_GameRun");
            });
        });
    }
    public override void OnEnter(params object[] paras)//每次进入游戏调用
    {
        //插页广告
        WFSDKMgr.Instance.ShowNoRewardGG(2, 7, 1);
        // The interstitial call comes before base.OnEnter, while the native banner is shown after
        // it.
        base.OnEnter(paras);
        //显示原生横幅广告
        Single<SDKManager>.m_Instance.ShowNativeBanner();
    }
    public override void OnExit(params object[] paras)
    {
        // Hides the banner shown in OnEnter whenever this popup exits.
        base.OnExit(paras);
        //隐藏原生横幅广告
        Single<SDKManager>.m_Instance.HideNativeBanner();
    }
}
