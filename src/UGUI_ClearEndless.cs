/*
 * Shows the result screen at the end of a run: the score, the previous best for the mode and a
 * new-record marker. `Init` looks up the labels and wires the continue, home, rate and share
 * buttons; the continue and home handlers both run their UI changes inside a `FadeManager` fade.
 * `OnEnter` counts the run, may show ads, reads the mode and score from its parameters, refreshes
 * the labels and stores the new best. It then reports a failure event for the mode.
 * `ChinseEnsless` reworks the layout unless `WFSDKMgr.isApply()` is true.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class UGUI_ClearEndless : UIBase {

    public StageManager.ModeType curModeType;
    public int GetScore;
    public Text newScore;
    public Text bestScore;

    public Text newScoreDes;
    public Text bestScoreDes;


    public Text newRecordFlag;
    public override void Init()
    {
        // Runs before any handler is attached, so the share and rate handlers below are still
        // wired even when those objects have been hidden and moved away.
        ChinseEnsless(resource.transform);

        gameanalyticsName = "GameEnd";
        resource.transform.ExtFindChild("continue").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Continue");
            // The mode is reset and `UGUI_GameRun` is reopened in the first fade callback.
            // Starting play and unlocking `UGUI_GameRun` are left to the second callback, so the
            // game does not go live until then.
            Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
            {
                Close();
                Single<StageManager>.m_Instance.mCurMode.Reset();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun");
            }, () => {
                Single< StageManager>.m_Instance.mCurMode.ActiveGame();
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_GameRun");
            });
        });

        resource.transform.ExtFindChild("home").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Home");
            // The current mode is released before this panel and the game HUD close. `UGUI_Main`
            // is opened locked and is only unlocked in the second fade callback, so its buttons
            // ignore clicks until then.
            Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
            {
                Single<StageManager>.m_Instance.mCurMode.Realease();
                Close();
                Single<UGUIManager>.m_Instance.CloseUI("UGUI_GameRun");
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_Main>("UGUI_Main", true);
                Single<UGUIManager>.m_Instance.LockUI("UGUI_Main");
            }, () => {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_Main");
            });
        });
        resource.transform.ExtFindChild("rate").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Rate");
            TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp(TallaFen.Tools.Shop.Shop.Inst.AppName,TallaFen.Tools.Shop.Shop.Inst.AppID);
        });
        resource.transform.ExtFindChild("share").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Share");
            Single<SDKManager>.m_Instance.ShowShare();
        });

        newScore = resource.transform.ExtFindChild("count/curScore").GetComponent<Text>();
        bestScore = resource.transform.ExtFindChild("count/bestScore").GetComponent<Text>();

       newRecordFlag = resource.transform.ExtFindChild("count/new").GetComponent<Text>();

        newScoreDes = resource.transform.ExtFindChild("count/score").GetComponent<Text>();
        bestScoreDes = resource.transform.ExtFindChild("count/score (1)").GetComponent<Text>();

        // Hands `UIBase` a callback that asks `Global` to decide on a large ad.
        EnterFinishCb = () => {
            Single<Global>.m_Instance.CheckIsShowBigAd();
        };
    }
    public override void OnEnter(params object[] paras)
    {
        //局数
      
        WFSDKMgr.Instance.failTime++;
        WFSDKMgr.Instance.ShowNoRewardGG(2, 2, WFSDKMgr.Instance.failTime);

        Debug.Log("enter  clear endless--------------------");

        if (WFSDKMgr.Instance.GetIsHaveGG())
        {
            WFSDKMgr.Instance.ShowVideo(2, 2, WFSDKMgr.Instance.failTime);
        }
        base.OnEnter(paras);

        // The caller must pass the mode at index 0 and a boxed `int` score at index 1. Fewer
        // parameters, or other types, throw on these casts.
        curModeType = (StageManager.ModeType)paras[0];
        GetScore = (int)paras[1];
        UpdateScore();
        // Marathon is skipped here, which matches `UGUI_GameRun` hiding its sensitivity slider in
        // that mode. In every other mode the `UGUI_GameRun` UI must still be reachable so its
        // slider value can be read.
        if(curModeType!= StageManager.ModeType.MarathonMode)
        Single<SDKManager>.m_Instance.gameAnalyticsSensitivity((Single<UGUIManager>.m_Instance.GetUI <UGUI_GameRun>("UGUI_GameRun").sl.value));

        // Modes with no case here, such as `StageMode`, send no fail event.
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
    }

    public void UpdateScore()
    {
 
        // The old best is read before `UpdateBestModeScore` writes the new one, so the flag and
        // the best label compare against the previous record. Example: old best 120 and score 150
        // show the flag with best "120"; a score of 120 does not show it.
        int iOldBestScore = Single<Global>.m_Instance.mPlayerData.GetModeScore(curModeType);
        newScore.text = GetScore.ToString();
        newRecordFlag.gameObject.SetActive(GetScore > iOldBestScore);
        bestScore.text = iOldBestScore.ToString();
        Single<Global>.m_Instance.mPlayerData.UpdateBestModeScore(curModeType, GetScore);

        newRecordFlag.text = Single<LocalizationManager>.m_Instance.GetText(1025);
        newScoreDes.text = Single<LocalizationManager>.m_Instance.GetText(1023);
        bestScoreDes.text = Single<LocalizationManager>.m_Instance.GetText(1024);
    }

    public void ChinseEnsless(Transform tans)
    {
        // When `isApply()` is true the prefab layout is left as it is.
        if (WFSDKMgr.Instance.isApply())
            return;

        var T = tans.Find("Title");
        // `Find` returns null for a missing child, and Unity's bool conversion skips it, so each
        // of the three tweaks is optional.
        if (T)
            T.gameObject.GetComponent<Text>().text = "结束";

        var S = tans.Find("share");
        if (S)
        {
            // Moved 1000 units out on every axis as well as deactivated.
            S.gameObject.transform.localPosition = Vector3.one * 1000.0f;
            S.gameObject.SetActive(false);

        }


        var R = tans.Find("rate");
        if (R)
        {
            R.gameObject.transform.localPosition = Vector3.one * 1000.0f;
            R.gameObject.SetActive(false);

        }
    }
}
