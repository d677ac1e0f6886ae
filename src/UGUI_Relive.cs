/*
 * Runs the revive popup shown when a stage or endless run fails. OnEnter reads where it came from
 * and starts two timers: a countdown whose value drives the ring fill and cancels the revive when
 * it finishes, and a 1.5 second timer that then reveals the no button. Tapping yes or the star
 * plays a rewarded video if one is loaded, stopping the countdown while it plays. CancelRelive and
 * SuccessRelive both close the popup and then branch on mComeFrom to open a result screen or
 * revive the matching mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

public class UGUI_Relive : UIBase
{
    public int mComeFrom;                          //1stageMode 2OfflineMode
    int isWin;
    int stageRate;
    /// <summary>
    /// Together with getScore, filled only when mComeFrom is 2 and passed on to UGUI_NewClear.
    /// </summary>
    StageManager.ModeType modeType;
    int getScore;
    Image circle;
    GameObject noBtn;
    clTimerBetweenValue mTimer;                    //倒计时3秒
    clTimerBetweenValue mTimerForNoBtn;            //no按钮显示倒计时
    /// <summary>
    /// Assigned nowhere in this class.
    /// </summary>
    bool mIsShowNo = false;
    /// <summary>
    /// Blocks repeated yes taps; reset to false only by OnEnter.
    /// </summary>
    public bool isShowAd = false;                  //是否正在显示广告
    public UGUI_Relive() {

    }
    public override void Init()
    {
        mTimer = new clTimerBetweenValue(3, 1, 0);
        // Only isFinished matters for this timer; its fRun return value is ignored in Run.
        mTimerForNoBtn = new clTimerBetweenValue(1.5f, 0, 1);
        noBtn = resource.ExtFindChild("board/no").gameObject;
        circle = resource.ExtFindChild("board/circledown/circleup").GetComponent<Image>();
        noBtn.ExtFindChild("click").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//no按钮 退出复活视图
            if (CheckIsLock())//ui锁定状态
                return;
            CancelRelive();
        });
        // The yes button and the red star both route to ClickYes, so they share the same checks.
        resource.ExtFindChild("board/yes").gameObject.AttachUGUIOnClick(delegate(GameObject b)
        {//yes按钮 开始视频广告
            ClickYes();
        });
        resource.ExtFindChild("board/circledown/redStar").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {//yes按钮 开始视频广告
            ClickYes();
        });
        //替换语言
        resource.ExtFindChild("board/title").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1034);
        resource.ExtFindChild("board/yes/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1035);
        resource.ExtFindChild("board/no").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1036);
    }


    private void ClickYes()
    {
        if (CheckIsLock())//ui锁定状态
            return;
        if (isShowAd)//正在显示广告就退出
            return;

        if (TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo())//检测视频广告是否可以使用
        {
            // Set to 3 just before ShowAwardVideo is called.
            Single<Global>.m_Instance.whichShowAwardVideo= 3;
            Single<SDKManager>.m_Instance.ShowAwardVideo();
            // Stopping the countdown keeps Run from cancelling the revive while the video plays.
            mTimer.mbIsStarted = false;
            isShowAd = true;                                      // Reliveshow 广告
            Single<Global>.m_Instance.BigAdCount = 0;
            // Shown at once so the player can still decline, even if the 1.5 second timer has not
            // finished.
            noBtn.SetActive(true);
        }
        else
        {
            Single<TipsManager>.m_Instance.Add(Single<LocalizationManager>.m_Instance.GetText(1037), 1.2f);
        }
    }
    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        isShowAd = false;
        // paras must hold boxed ints: the source first, then win flag and stage rate for 1, or
        // mode type and score for 2. For any other source neither pair is read, so the fields keep
        // values from an earlier entry.
        mComeFrom = (int)paras[0];    //关卡模式 1
        if (mComeFrom == 1)
        {
            isWin = (int)paras[1];
            stageRate = (int)paras[2];
        }
        else if (mComeFrom == 2)      //无尽模式 2
        {
            modeType = (StageManager.ModeType)(int)paras[1];
            getScore = (int)paras[2];
        }
        // The ring starts full and both timers restart, so a reopened popup never continues an old
        // countdown.
        SetCircleRate(1);
        mTimer.reset();
        mTimerForNoBtn.reset();
        mTimer.mbIsStarted = true;
        mTimerForNoBtn.mbIsStarted = true;
        noBtn.SetActive(false);
        // If no video is loaded yet, a fetch is started so one may be ready before the player taps
        // yes.
        if (!TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
        {
            //视频未加载，再次请求
            TallaFen.Tools.IAP.IxlatorIAPSDK.fetchIncentivizedVideo();
        }
    }
    public override void Run(float SecTime)
    {
        if (mTimer.mbIsStarted)
        {
            SetCircleRate(mTimer.fRun(SecTime));
            if (mTimer.isFinished())
            {
                mTimer.mbIsStarted = false;            //三秒时间到 取消复活
                CancelRelive();
            }
        }
        if(mTimerForNoBtn.mbIsStarted)
        {
            mTimerForNoBtn.fRun(SecTime);
            if(mTimerForNoBtn.isFinished())
            {
                mTimerForNoBtn.mbIsStarted = false;   //1.5秒时间到  显示no 按钮
                noBtn.SetActive(true);
            }
        }
        // Pressing D revives straight away, with no video and no lock check.
        if(Input.GetKeyDown(KeyCode.D))
        {
            SuccessRelive();
        }
    }

    public void CancelRelive()//放弃复活
    {
        Close(false, false, delegate ()
        {
            if (mComeFrom == 1)
            {
                // Passes 0 and the stage rate stored in OnEnter to the stage result screen.
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_Clear>("UGUI_Clear", false, null, 1f, 0, stageRate);//关卡模式失败 走关卡结算界面
            }
            else if (mComeFrom == 2)
            {
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewClear>("UGUI_NewClear", false, null, 1f, modeType, getScore);//无尽模式 失败结束界面
            }
        });
    }

    public void SuccessRelive()//复活继续游戏
    {
        Close(false, false, delegate ()
        {
            if(mComeFrom==1)//关卡模式
            {
                Single<StageManager>.m_Instance.StageModeRelive();
            }
            else if(mComeFrom==2)//无尽模式如果复活成功则调用这个
            {
                Single<StageManager>.m_Instance.ForeverModeRelive();
            }
            // Runs for both sources; for any other mComeFrom only this reset happens after
            // closing.
            Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").ReliveReset();
        });
    }

    public void SetCircleRate(float rate)
    {
        circle.fillAmount = rate;
    }
}
