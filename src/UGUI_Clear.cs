/*
 * End-of-level result screen built on UIBase. Init looks up its widgets and attaches the button
 * handlers once. OnEnter takes the win flag and the completion percentage, records the result and
 * configures the screen. Run animates the cherry counter. AddCherry creates a 0.5 s
 * clTimerBetweenValue but marks it started only 0.7 s later through a time task, so Run leaves the
 * text alone until the reward animation has begun. Every button handler returns early while the
 * screen is locked, which happens during enter and exit animations and while a reward video is
 * pending.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class UGUI_Clear : UIBase
{
    /// <summary>
    /// Set in OnEnter from the first parameter. It selects the continue button's behaviour, its
    /// icon and its label.
    /// </summary>
    public bool isWin = false;
    public Text mCurCherry;
    /// <summary>
    /// Non-null only while a cherry count-up is pending or running. Run drops it when it finishes.
    /// </summary>
    public clTimerBetweenValue m_BtvAddCherry;
    public SkeletonGraphic sk;
    public bool isNeedRemoveSqr = false;
    public Text curRate;
    public Text bestRate;
    /// <summary>
    /// Frame counter that spaces out the count-up sound, reset to 0 whenever a count-up starts.
    /// </summary>
    private int AddCherryAudioCount;
    public int curCompleteRate;
    public override void Init()
    {
        gameanalyticsName = "GameEnd";
        sk = resource.ExtFindChild("cherryIcon/endAni").GetComponent<SkeletonGraphic>();
        mCurCherry = resource.ExtFindChild("cherryIcon/cherryNum").GetComponent<Text>();
        curRate = resource.ExtFindChild("rateBoard/curRate/rate").GetComponent<Text>();
        bestRate = resource.ExtFindChild("rateBoard/bestRate/rate").GetComponent<Text>();

        // When the level was won, the continue button returns to the level chooser. When it was
        // lost, it restarts the current stage.
        resource.ExtFindChild("continue").gameObject.AttachUGUIOnClick((GameObject b) =>
        {
            if (CheckIsLock())
            {
                return;
            }
            TelbetorPromo.ResumeMicrophone();
            OpenBtnSound();
            gameAnalyticsButton("Continue");
            // Set in EnterFinishCb from CheckIsShowPushAd, so the extra square is removed only
            // when that check passed on entry.
            if (isNeedRemoveSqr)
            {
                TelbetorPromo.RemoveTelbetorSquare();
            }
            if (isWin)
            {
                // The first fade callback swaps screens and locks the level chooser. The second
                // callback unlocks it, so the chooser ignores input until both callbacks have run.
                Single<FadeManager>.m_Instance.StartFade(0.5f, new Action(() =>
                {
                    Single<StageManager>.m_Instance.mCurMode.Realease();
                    Close(true);
                    Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");
                    Single<UGUIManager>.m_Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose", true);
                    Single<UGUIManager>.m_Instance.LockUI("UGUI_LevelChoose");
                }), new Action(() =>
                {
                    Single<UGUIManager>.m_Instance.UnLockUI("UGUI_LevelChoose");
                }));
            }
            else
            {
                gameAnalyticsButton("ReTry");
                // The hero transform is reset before the fade starts. The mode reset and the
                // reopening of the game screen happen inside the first fade callback.
                Single<Global>.m_Instance.mGameMain.ResetHeroTransform();
                Single<FadeManager>.m_Instance.StartFade(0.5f, new Action(() =>
                {
                    Single<Global>.m_Instance.ReloadBanner();
                    Single<Global>.m_Instance.mGameMain.Hero.ResetLastMemory();
                    Close(true);
                    Single<StageManager>.m_Instance.isHaveRelive = false;
                    Single<StageManager>.m_Instance.mCurMode.Reset();
                    Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1, StageManager.ModeType.StageMode);
                }), new Action(() =>
                {
                    // The game is activated and its screen unlocked only in the second fade
                    // callback.
                    Single<StageManager>.m_Instance.mCurMode.ActiveGame();
                    Single<UGUIManager>.m_Instance.UnLockUI("UGUI_GameRun");
                }));
            }
        });

        resource.ExtFindChild("home").gameObject.AttachUGUIOnClick((GameObject b) =>
        {
            if (CheckIsLock())
            {
                return;
            }
            TelbetorPromo.ResumeMicrophone();
            OpenBtnSound();
            gameAnalyticsButton("Back");
            if (isNeedRemoveSqr)
            {
                TelbetorPromo.RemoveTelbetorSquare();
            }
            Single<FadeManager>.m_Instance.StartFade(0.5f, new Action(() =>
            {
                Single<StageManager>.m_Instance.mCurMode.Realease();
                Close(true);
                Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose", true);
                Single<UGUIManager>.m_Instance.LockUI("UGUI_LevelChoose");
            }), new Action(() =>
            {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_LevelChoose");
            }));
        });

        resource.ExtFindChild("awardVideo").gameObject.AttachUGUIOnClick((GameObject b) =>
        {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            // Locks the screen while the video plays. AutoUnlock(4) frees it after 4 s unless
            // AddCherry runs first, because AddCherry cancels the countdown and unlocks at once.
            Single<Global>.m_Instance.whichShowAwardVideo = 2;
            IxlatorIAPSDK.showIncentivizedVideo();
            Lock();
            Single<Global>.m_Instance.BigAdCount = 0;
            AutoUnlock(4);
        });

        resource.ExtFindChild("rate").gameObject.AttachUGUIOnClick((GameObject b) =>
        {
            if (CheckIsLock())
            {
                return;
            }
            gameAnalyticsButton("Rate");
            OpenBtnSound();
            IxlatorIAPSDK.showRateApp(Shop.Inst.AppName, Shop.Inst.AppID);
        });

        resource.ExtFindChild("share").gameObject.AttachUGUIOnClick((GameObject b) =>
        {
            if (CheckIsLock())
            {
                return;
            }
            gameAnalyticsButton("Share");
            OpenBtnSound();
            Single<SDKManager>.m_Instance.ShowShare();
        });

        EnterFinishCb = new Action(() =>
        {
            // Evaluated when the enter animation completes rather than in OnEnter, so the push-ad
            // decision and the big-ad check happen once the screen is fully shown.
            isNeedRemoveSqr = Single<Global>.m_Instance.CheckIsShowPushAd();
            Debug.Log("enterFinish1");
            Single<Global>.m_Instance.CheckIsShowBigAd();
        });
    }

    public override void Run(float SecTime)
    {
        // Debug shortcut: key A grants 10 cherries through the normal reward path.
        if (Single<Global>.m_Instance.IsDebug && Input.GetKeyDown(KeyCode.A))
        {
            AddCherry(10);
        }
        // The timer is polled only after the delayed task from AddCherry has set mbIsStarted.
        if (m_BtvAddCherry != null && m_BtvAddCherry.mbIsStarted && !m_BtvAddCherry.mbIsFinished)
        {
            // With the counter reset to 0 at start, the sound plays on frames 4, 8, 12 and so on
            // during the count-up.
            if (++AddCherryAudioCount == 4)
            {
                AddCherryAudioCount = 0;
                Single<AudioManager>.m_Instance.AddSound("score");
            }
            // Counting from 20 to 30 over 0.5 s shows 25 after 0.25 s, with the cast truncating
            // any fraction. The finishing call returns the end value, so the final total is
            // written before the timer is dropped.
            mCurCherry.text = ((int)(m_BtvAddCherry.fRun(SecTime))).ToString();
            if (m_BtvAddCherry.mbIsFinished == true)
            {
                m_BtvAddCherry = null;
            }
        }
    }

    public void HideAwardBtn()
    {
        resource.ExtFindChild("awardVideo").gameObject.SetActive(false);
    }


    public override void OnEnter(params System.Object[] paras)
    {
        Debug.Log("ener-------------------------clear--");
        base.OnEnter(paras);
        Single<SDKManager>.m_Instance.AddBigAd();
        Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");

        // Both parameters are unboxed as int, so callers must pass boxed ints. A value of 1 means
        // a win.
        isWin = ((int)paras[0] == 1);
        curCompleteRate = (int)paras[1];
        // A lost run reported as 100 is shown and submitted as 99, so a failure never records full
        // completion.
        if (!isWin && curCompleteRate == 100)
        {
            curCompleteRate = 99;
        }
        // Runs before the win branch saves player data. It submits the current rate and then reads
        // back the stored best for display.
        UpdateCompleteRate();
        if (isWin)
        {
            Single<SDKManager>.m_Instance.gameAnalyticsStageLevelComplete(Single<StageManager>.m_Instance.CurStageIndex);
            Single<Global>.m_Instance.mPlayerData.CompleteStage(Single<StageManager>.m_Instance.CurStageIndex);
            Single<Global>.m_Instance.mPlayerData.SaveData();

            resource.ExtFindChild("Title").GetComponent<Text>().text = "胜利";
            // The win and fail counters are incremented before being passed to the ad calls, so
            // the first win sends 1.
            WFSDKMgr.Instance.wintimes++;
            WFSDKMgr.Instance.ShowNoRewardGG(2, 1, WFSDKMgr.Instance.wintimes);
            if (WFSDKMgr.Instance.GetIsHaveGG())
            {
                WFSDKMgr.Instance.ShowVideo(2, 1, WFSDKMgr.Instance.wintimes);
            }
        }
        else
        {
            Single<SDKManager>.m_Instance.gameAnalyticsStageLevelFail(Single<StageManager>.m_Instance.CurStageIndex);
            resource.ExtFindChild("Title").GetComponent<Text>().text = "失败";
            WFSDKMgr.Instance.failTime++;
            WFSDKMgr.Instance.ShowNoRewardGG(2, 2, WFSDKMgr.Instance.failTime);
            if (WFSDKMgr.Instance.GetIsHaveGG())
            {
                WFSDKMgr.Instance.ShowVideo(2, 2, WFSDKMgr.Instance.failTime);
            }
        }
        // Reads the slider on the game screen, whose value the slider handler also copies into
        // Global.AudioRate.
        Single<SDKManager>.m_Instance.gameAnalyticsSensitivity(Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").sl.value);
        Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ShowCherryIcon(false);
        sk.gameObject.SetActive(false);
        UpdateCherryNum();
        // The reward-video button appears only when BigAdCount is 1 and a video has already been
        // fetched. Otherwise a fetch is started for a later visit.
        resource.ExtFindChild("awardVideo").gameObject.SetActive((Single<Global>.m_Instance.BigAdCount == 1) && IxlatorIAPSDK.ifSucFetchIncentivizedVideo());
        if (!IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
        {
            IxlatorIAPSDK.fetchIncentivizedVideo();
        }
        Single<Global>.m_Instance.CheckIsShowBanner();
        UpdateContinueBtn();
    }

    public override void OnExit(params System.Object[] paras)
    {
        base.OnExit(paras);
    }

    public void UpdateCompleteRate()
    {
        Single<Global>.m_Instance.mPlayerData.SubmitStageRate(Single<StageManager>.m_Instance.CurStageIndex, curCompleteRate);
        curRate.text = curCompleteRate.ToString() + "%";
        bestRate.text = Single<Global>.m_Instance.mPlayerData.GetStageRate(Single<StageManager>.m_Instance.CurStageIndex).ToString() + "%";
    }

    public void UpdateContinueBtn()
    {
        if (isWin)
        {
            resource.ExtFindChild("continue/Icon").GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("m_play");
            resource.ExtFindChild("continue/des").GetComponent<Text>().text = "继续";
        }
        else
        {
            resource.ExtFindChild("continue/Icon").GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("nc_REPLAY");
            resource.ExtFindChild("continue/des").GetComponent<Text>().text = "再玩一次";
        }
    }

    public void UpdateCherryNum()
    {
        mCurCherry.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    public void AddCherry(int num)
    {
        // The count is read before AddCherryNum, so the timer runs from the old total to the new
        // one, for example 40 to 50 for num = 10.
        clTimerBetweenValue btv = m_BtvAddCherry = new clTimerBetweenValue(0.5f, Single<Global>.m_Instance.mPlayerData.GetCherryNum(), Single<Global>.m_Instance.mPlayerData.GetCherryNum() + num, false);
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(num);
        sk.gameObject.SetActive(true);
        sk.AnimationState.ClearTracks();
        sk.AnimationState.SetAnimation(0, "animation", false);
        Single<AudioManager>.m_Instance.AddSound("yintao");
        // Captures the local btv rather than the field, so the delayed start marks the timer
        // created by this call.
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.7f, new Action(() =>
        {
            btv.mbIsStarted = true;
            AddCherryAudioCount = 0;
        }));
        // Cancels the countdown set by the reward-video button so it cannot fire later, then
        // unlocks the screen at once.
        CancelAutoUnlock();
        UnLock();
        Single<Global>.m_Instance.mPlayerData.SaveData();
    }
}
