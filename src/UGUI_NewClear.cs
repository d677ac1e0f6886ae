/*
 * Runs the result screen shown when a run ends. OnEnter takes the mode and score as parameters 0
 * and 1, records the best score, sends the per-mode analytics event, shows the cherry count and
 * decides whether to offer the reward-video button. AddCherry credits cherries and starts a
 * counter tween that Run advances each frame once a 0.7-second delay has passed. The replay button
 * fades back to UGUI_NewMain, keeping that screen locked until the second fade callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using TallaFen.Tools.IAP;

public class UGUI_NewClear : UIBase
{
    public StageManager.ModeType curModeType;
    public int GetScore;

    public Text newScore;
    public Text bestScore;
    public Text newScoreDes;
    public Text bestScoreDes;
    public GameObject newRecordFlag;

    /// <summary>
    /// Set in EnterFinishCb from Global.CheckIsShowPushAd; replay reads it to decide whether to
    /// remove the promo square.
    /// </summary>
    public bool isNeedRemoveSqr;

    public Text mCurCherry;
    public clTimerBetweenValue m_BtvAddCherry;
    public Spine.Unity.SkeletonGraphic sk;

    /// <summary>
    /// Frame counter used by Run so the "score" sound plays on every fourth frame of the cherry
    /// tween.
    /// </summary>
    int AddCherryAudioCount;

    public override void Init()
    {
        gameanalyticsName = "GameEnd";
        sk = resource.ExtFindChild("cherryIcon/endAni").GetComponent<Spine.Unity.SkeletonGraphic>();
        mCurCherry = resource.ExtFindChild("cherryIcon/cherryNum").GetComponent<Text>();

        // Hides the rate and share objects before their click handlers are attached below, so
        // those handlers sit on inactive objects.
        ChineseNewOver(resource.transform);

        resource.ExtFindChild("replay").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            // These two calls run before the lock check, so the counter grows on every tap, even
            // while the screen is locked.
            WFSDKMgr.Instance.Entermain++;
            WFSDKMgr.Instance.ShowNoRewardGG(2, 4, WFSDKMgr.Instance.Entermain);
            if (CheckIsLock())
            {
                return;
            }
            Single<Global>.m_Instance.ReloadBanner();

            TelbetorPromo.ResumeMicrophone();
            if (isNeedRemoveSqr)
            {
                TelbetorPromo.RemoveTelbetorSquare();
            }
            OpenBtnSound();
            gameAnalyticsButton("Home");
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate
            {
                // The current mode is released before the game screen is closed. UGUI_NewMain is
                // opened and locked in the first callback, then unlocked in the second.
                Single<StageManager>.m_Instance.mCurMode.Realease();

                Close(true);
                Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun", false, false, null, 1f, new object[0]);
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain", true, null, 1f, new object[0]);
                Single<UGUIManager>.m_Instance.LockUI("UGUI_NewMain");
                return;
            },
            delegate
            {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");

            });
        });

        resource.ExtFindChild("rate").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {

            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Rate");

            IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);

        });

        resource.ExtFindChild("share").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Share");

            Single<SDKManager>.m_Instance.ShowShare();
        });

        resource.ExtFindChild("awardVideo").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();

            // Marks this screen as the source of the reward video. The screen is then locked and
            // BigAdCount reset to 0. AutoUnlock(4f) is the fallback; AddCherry cancels it and
            // unlocks straight away.
            Single<Global>.m_Instance.whichShowAwardVideo = 1;

            IxlatorIAPSDK.showIncentivizedVideo();

            Single<UGUIManager>.m_Instance.LockUI("UGUI_NewClear");

            Single<Global>.m_Instance.BigAdCount = 0;

            AutoUnlock(4f);
        });

        newScore = resource.ExtFindChild("count/curScore").GetComponent<Text>();
        bestScore = resource.ExtFindChild("count/bestScore").GetComponent<Text>();
        newRecordFlag = resource.ExtFindChild("count/new").gameObject;


        newScoreDes = resource.ExtFindChild("count/score").GetComponent<Text>();
        bestScoreDes = resource.ExtFindChild("count/score (1)").GetComponent<Text>();
        resource.ExtFindChild("rate/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1009);
        resource.ExtFindChild("share/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1010);

        resource.ExtFindChild("replay/des").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1038);

        EnterFinishCb = delegate
        {

            isNeedRemoveSqr = Single<Global>.m_Instance.CheckIsShowPushAd();

            Single<Global>.m_Instance.CheckIsShowBigAd();
        };
    }

    public override void OnEnter(params object[] paras)
    {
        // The ad calls here run before base.OnEnter and before the parameters are read.
        WFSDKMgr.Instance.failTime++;
        WFSDKMgr.Instance.ShowNoRewardGG(2, 2, WFSDKMgr.Instance.failTime);

        Debug.Log("enter ------------new clear --------------");
        if (WFSDKMgr.Instance.GetIsHaveGG())
        {
            WFSDKMgr.Instance.ShowVideo(2, 2, WFSDKMgr.Instance.failTime);
        }
        base.OnEnter(paras);

        Single<SDKManager>.m_Instance.AddBigAd();

        Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun", false, false, null, 1f, new object[0]);

        // Callers must pass the ModeType first and the int score second; other types make these
        // casts throw.
        curModeType = (StageManager.ModeType)paras[0];
        GetScore = (int)paras[1];

        UpdateScore();

        // Reads the slider value from the UGUI_GameRun instance closed just above; marathon runs
        // skip this event.
        if (curModeType != StageManager.ModeType.MarathonMode)
        {
            Single<SDKManager>.m_Instance.gameAnalyticsSensitivity(Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").sl.value);
        }

        // Only endless, hurdle and marathon send a fail event; other modes send none.
        switch (curModeType)
        {
            case StageManager.ModeType.EndlesMode:
                Single<SDKManager>.m_Instance.gameAnalyticsEndlessFail();
                break;
            case StageManager.ModeType.HurdleMode:
                Single<SDKManager>.m_Instance.gameAnalyticsHurdlesFail();
                break;
            case StageManager.ModeType.MarathonMode:
                Single<SDKManager>.m_Instance.gameAnalyticsMarathonFail();
                break;
        }

        // The cherry animation stays hidden until AddCherry shows it.
        sk.gameObject.SetActive(false);

        UpdateCherryNum();

        // The reward button appears only when BigAdCount is exactly 1 and a video is already
        // fetched. If none is fetched, a fetch is requested for later.
        resource.ExtFindChild("awardVideo").gameObject.SetActive(Single<Global>.m_Instance.BigAdCount == 1 && IxlatorIAPSDK.ifSucFetchIncentivizedVideo());
        if (!IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
        {
            IxlatorIAPSDK.fetchIncentivizedVideo();
        }

        Single<Global>.m_Instance.CheckIsShowBanner();
    }

    public void HideAwardBtn()
    {
        resource.ExtFindChild("awardVideo").gameObject.SetActive(false);
    }

    public override void Run(float SecTime)
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            autoUnlockCallBack = delegate {
                Debug.Log("auto finish");
            };
            AutoUnlock(4f);
        }

        // The tween advances only after AddCherry's delayed task sets mbIsStarted. The field is
        // cleared once fRun reports it finished, so this block stops running.
        if(m_BtvAddCherry != null && m_BtvAddCherry.mbIsStarted && !m_BtvAddCherry.mbIsFinished)
        {
            if (++AddCherryAudioCount == 4)
            {
                AddCherryAudioCount = 0;

                Single<AudioManager>.m_Instance.AddSound("score");
            }

            // The tweened value is truncated to an int for display.
            mCurCherry.text = ((int)m_BtvAddCherry.fRun(SecTime)).ToString();
            if (m_BtvAddCherry.mbIsFinished)
            {
                m_BtvAddCherry = null;
            }
        }
    }

    public void UpdateScore()
    {
        // The old best is read before UpdateBestModeScore, so the flag and the "best" label use
        // the previous record. For example, with an old best of 50 and a score of 80, the flag
        // shows and the label reads 50. A score equal to the old best shows no flag.
        int curModeHighScore = Single<Global>.m_Instance.mPlayerData.GetModeScore(curModeType);
        Single<Global>.m_Instance.mPlayerData.UpdateBestModeScore(curModeType, GetScore);


        newScore.text = GetScore.ToString();

        newRecordFlag.SetActive(GetScore > curModeHighScore);


        bestScore.text = curModeHighScore.ToString();

        // These labels are fixed literals, not localized ids.
        newScoreDes.text = "得分";
        bestScoreDes.text = "最高纪录";

    }


    public void UpdateCherryNum()
    {
        mCurCherry.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString();
    }

    public void AddCherry(int num)
    {
        // The tween runs over 0.5 from the count before the credit to that count plus num. Both
        // ends are read before AddCherryNum changes the stored total.
        clTimerBetweenValue btv = m_BtvAddCherry = new clTimerBetweenValue(0.5f, Single<Global>.m_Instance.mPlayerData.GetCherryNum(), Single<Global>.m_Instance.mPlayerData.GetCherryNum() + num);
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(num);


        sk.gameObject.SetActive(true);
        sk.AnimationState.ClearTracks();
        sk.AnimationState.SetAnimation(0, "animation", false);

        Single<AudioManager>.m_Instance.AddSound("yintao");

        // Captures the local btv, so the delayed start after 0.7 seconds acts on this tween even
        // if m_BtvAddCherry is replaced meanwhile. The sound counter is reset at the same moment.
        Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.7f, delegate {

            btv.mbIsStarted = true;
            AddCherryAudioCount = 0;
        });

        // Ends the lock set by the reward-video button at once instead of waiting for AutoUnlock.
        CancelAutoUnlock();

        UnLock();

        Single<Global>.m_Instance.mPlayerData.SaveData();
    }

    /// <summary>
    /// Each child is looked up by name and skipped when missing. Rate and share are moved to
    /// (1000,1000,1000) in local space and also deactivated.
    /// </summary>
    public void ChineseNewOver(UnityEngine.Transform tran)
    {
        var tra = tran.Find("Title");
        if (tra)
        {
            tra.gameObject.GetComponent<Text>().text = "结束";
        }
        var tra1 = tran.Find("rate");

        if (tra1)
        {
            tra1.localPosition = Vector3.one * 1000f;
            tra1.transform.gameObject.SetActive(false);
        }

        var tra2 = tran.Find("share");
        if (tra2)
        {
            tra2.localPosition = Vector3.one * 1000f;
            tra2.transform.gameObject.SetActive(false);
        }
    }

}
