/*
 * Builds the main menu screen. Init wires clicks on children found by path under resource, adds a
 * cloned exit button and scales the button board. If WFSDKMgr.Instance.isApply() returns true,
 * only the settings button is wired and Init stops there. Most handlers return early while the UI
 * is locked, then play a click sound and record an analytics name before opening another UI,
 * calling an SDK or starting a game behind a fade. OnEnter runs on every entry and counts entries
 * for the ad call; virtualEnter repeats the refresh steps without the base call, the counter or
 * the ad call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

public class UGUI_NewMain : UIBase
{
    /// <summary>
    /// Spine skeleton under the "hero" child, looked up in Init only after the exit button has been
    /// added.
    /// </summary>
    public SkeletonGraphic heroSk;
    /// <summary>
    /// Set only when Init gets past the isApply early return; it is shown on iPhone and hidden on
    /// every other platform.
    /// </summary>
    public GameObject mStickHero;
    public UGUI_NewMain()
    {
    }
    public override void Init()
    {
        // Runs first, so the stage button is cloned before its own click handler is attached
        // further down.
        AddExiteMoreBtn(resource.transform);
        heroSk = resource.ExtFindChild("hero").GetComponent<SkeletonGraphic>();//英雄动画界面
        resource.ExtFindChild("setting").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//设置打开
            if (CheckIsLock())//ui是否被锁住了
                return;
            // Locks this screen before opening settings; UGUI_Set's close button unlocks
            // UGUI_NewMain again.
            Lock();
            OpenBtnSound();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Set>("UGUI_Set", false);
        });
        // Everything below, including EnterFinishCb and the board scaling, is skipped when this
        // returns true.
        if (WFSDKMgr.Instance.isApply())
        {
            return;
        }
        resource.ExtFindChild("help").gameObject.AttachUGUIOnClick(delegate (GameObject b) //攻略
        {   if (CheckIsLock())//ui是否被锁住了
            return;
            Lock();
            gameAnalyticsButton("Help");
            OpenBtnSound();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Help>("UGUI_Help", false);
            // Same two calls as _ShowHelp, but this path runs on every tap and does not touch
            // mIsShowHelpAtFirst.
            Single<UGUIManager>.m_Instance.PushUp("UGUI_Help");
        });
        resource.ExtFindChild("bg").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//屏蔽ui所有操作
            // The result is ignored; the full-screen background only catches taps and does nothing
            // else.
            CheckIsLock();
        });
        resource.ExtFindChild("rate").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//更多
            Debug.Log("rate --------------------------");
            WFSDKMgr.Instance.ShowMoreGame();
        });
        resource.ExtFindChild("dianzan").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//点赞
            // Same two calls as the cloned exit button made in AddExiteMoreBtn.
            WFSDKMgr.Instance.ShowNoRewardGG(2, 3, 1);
            WFSDKMgr.Instance.androidinitExit();
        });
        resource.ExtFindChild("share").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//分享
            Debug.Log("share --------------------------");
            if (CheckIsLock())
                return;
            OpenBtnSound();
            gameAnalyticsButton("Share");
            Single<SDKManager>.m_Instance.ShowShare();
        });
        resource.ExtFindChild("leaderboard").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//排行榜
            if (CheckIsLock())
                return;
            OpenBtnSound();
            gameAnalyticsButton("LeaderBoard");
            Single<SDKManager>.m_Instance.ShowLeaderBoard();
        });
        resource.ExtFindChild("shop").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//商店
            if (CheckIsLock())
                return;
            OpenBtnSound();
            gameAnalyticsButton("Shop");
            Lock();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Shop>("UGUI_Shop", false, null, 1f, 1);
        });
        resource.ExtFindChild("btnBoard/endless").gameObject.AttachUGUIOnClick(delegate (GameObject b) { // 无尽模式 开始界面
            if (CheckIsLock())//ui锁定
                return;
            // Set before the fade starts, so it is already true when the endless game begins.
            Single<Global>.m_Instance.AndroidRequestMicFlag = true;
            OpenBtnSound();
            gameAnalyticsButton("Endless");
            Lock();
            // The first delegate swaps the screens and starts endless mode; the second only calls
            // BeginGame. Lock() above keeps repeated taps out while the 0.5 second fade runs.
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate ()
            {
                Close(true, false);//关闭main ui
                Single<StageManager>.m_Instance.StartEndlessGame();//开始无尽模式
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, StageManager.ModeType.EndlesMode);//开游戏进行界面
            }, delegate() {
                Single<StageManager>.m_Instance.BeginGame();//ui显示完成后开始直接开始游戏
            });
        });
        resource.ExtFindChild("btnBoard/stage").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//关卡 选关
            Debug.Log("stage --------------------------");
            if (CheckIsLock())
                return;
            Single<Global>.m_Instance.AndroidRequestMicFlag = true;
            OpenBtnSound();
            gameAnalyticsButton("Stage");
            // Unlike endless mode, no fade and no Lock; the level chooser opens from Close's
            // completion callback.
            Close(false, false, delegate ()
            {
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose", false, null); //选关界面
            });
        });
        mStickHero = resource.ExtFindChild("stickHero").gameObject;
        resource.ExtFindChild("stickHero").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//游戏宣传
            if (CheckIsLock()) // ui 是否锁住
                return;
            OpenBtnSound();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp("stick-hero", "YOUR_IOS_APP_ID");     // IOS
            else
                TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp("YOUR_ANDROID_PACKAGE_NAME", "0"); // 安卓
        });
        resource.ExtFindChild("addCherry").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//免费领取1000樱桃
            if (CheckIsLock())
                return;
            OpenBtnSound();
            // Adds a fixed 1000 on every tap, with no limit on how often it can be pressed.
            Single<Global>.m_Instance.mPlayerData.AddCherryNum(1000);
        });
        // On a first run (mIsShowHelpAtFirst false), the screen is locked right away and ShowHelp
        // runs 0.2 seconds later. After that first display, ShowHelp does nothing, so the lock is
        // not taken.
        EnterFinishCb = delegate () {
            //是否第一次显示help界面
            if (!Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst)
                Lock();
            //开启定时器 显示help
            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.20f, delegate () {
                ShowHelp();
            });
        };
        // Scale factor for a 1080x1920 portrait layout, applied equally on all three axes of the
        // board.
        float fScaleRate = Extension.VerticalScreenGetScaleRate(1080, 1920);
        resource.ExtFindChild("btnBoard").localScale = new Vector3(fScaleRate, fScaleRate, fScaleRate);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mStickHero.SetActive(true);
        }
        else
        {
            mStickHero.SetActive(false);
        }
    }
    public override void OnEnter(params object[] paras)//每次进入游戏调用
    {
        Debug.Log("UGUI_NewMain-----------------");
        // Increments before the ad call, so the first entry passes 1, the second 2, and so on.
        WFSDKMgr.Instance.Entermain++;
        WFSDKMgr.Instance.ShowNoRewardGG(2, 4, WFSDKMgr.Instance.Entermain);
        //先调用基类
        base.OnEnter(paras);
        //显示ads推荐
        ShowKetchPushAd();
        //显示当前英雄
        ShowHero();
        //更新商店红点
        UpdateShopRedPoint();
        //显示大横幅广告
        Single<SDKManager>.m_Instance.AddBigAd();
        TelbetorPromo.ResumeMicrophone();//打开麦克风
    }
    public override void virtualEnter(params object[] paras)
    {
        //显示ads推荐
        ShowKetchPushAd();
        //显示当前英雄
        ShowHero();
        //更新商店红点
        UpdateShopRedPoint();
        //显示大横幅广告
        Single<SDKManager>.m_Instance.AddBigAd();
        TelbetorPromo.ResumeMicrophone();
    }

    public override void Run(float SecTime)
    {
    }
    /// <summary>
    /// 更新商店红点
    /// </summary>
    public void UpdateShopRedPoint()
    {
        // The red dot is visible exactly when CheckCouldBuyHero returns true, and is re-evaluated
        // on every entry.
        resource.ExtFindChild("shop/redPoint").gameObject.SetActive(Single<Global>.m_Instance.mPlayerData.CheckCouldBuyHero());
    }
    public void ShowHero()
    {
        // True only until the first call, so the forced hero switch happens once per run of the
        // flag, not on every entry.
        if (Single<Global>.m_Instance.IsFirstUpdateHeroModel)
        {
            //强制切换当前英雄
            Single<Global>.m_Instance.mPlayerData.ForceChangeHero(Single<Global>.m_Instance.mPlayerData.mCurUseHeroID);
            Single<Global>.m_Instance.IsFirstUpdateHeroModel = false;
        }
    }
    public void ShowKetchPushAd()
    {
    }
    /// <summary>
    /// 检测是否要显示Help,
    /// 显示后修改该值，保存到本地
    /// </summary>
    public void ShowHelp()
    {
        // The flag is set and saved right after the help UI opens, so later calls, including those
        // from EnterFinishCb, skip it.
        if (!Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst)
        {
            _ShowHelp();
            Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst = true;
            Single<Global>.m_Instance.mPlayerData.SaveData();
        }
    }
    /// <summary>
    /// 尝试显示help
    /// </summary>
    private void _ShowHelp()
    {
        Single<UGUIManager>.m_Instance.OpenUI<UGUI_Help>("UGUI_Help", false);
        Single<UGUIManager>.m_Instance.PushUp("UGUI_Help");
    }

    /// <summary>
    /// Builds an exit button by cloning btnBoard/stage and replacing its label text, font size (40)
    /// and size (240x120). It is reparented beside the "dianzan" button, placed 50 units to its
    /// right in local space, and moved to the last sibling so it draws above its siblings.
    /// </summary>
    public void AddExiteMoreBtn(Transform tran)
    {
        GameObject go = GameObject.Instantiate(tran.Find("btnBoard/stage").gameObject);
        go.AttachUGUIOnClick(delegate (GameObject b) {
            WFSDKMgr.Instance.ShowNoRewardGG(2, 3, 1);
            //退出确认弹窗
            WFSDKMgr.Instance.androidinitExit();
        });
        go.name = "Exite";
        go.transform.Find("des").gameObject.GetComponent<Text>().text = "退出游戏";
        go.transform.Find("des").gameObject.GetComponent<Text>().fontSize = 40;
        go.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(240f, 120f);
        Transform du = tran.Find("dianzan");
        // Reparenting happens before localScale and localPosition are set, so both are taken
        // relative to dianzan's parent.
        go.transform.parent = du.transform.parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = du.transform.localPosition + new Vector3(50f, 0);
        go.transform.SetAsLastSibling();
    }
}
