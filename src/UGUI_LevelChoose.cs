/*
 * Runs the level-select screen. Each grid child stands for one stage: it opens that stage when
 * unlocked and otherwise plays an invalid sound. The up and down arrows tween the scroll view's
 * vertical normalized position by one step, with `Run` advancing the tween and giving drag control
 * back when it ends. `OnEnter` and `virtualEnter` both refresh the locked and unlocked look, the
 * title and the shop red point, and hide the hero object. Only `OnEnter` calls the base entry and
 * counts the visit for ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_LevelChoose : UIBase
{
    public GridLayoutGroup grid;
    public ScrollRect sr;

    public int curSrIndex;
    public bool isAutoMoving;
    /// <summary>
    /// Tween of the scroll position, rebuilt on every arrow click; `Run` advances it while
    /// `isAutoMoving` is true.
    /// </summary>
    public clTimerBetweenValue SrBtv;
    public float aimValue;

    public float moveCostTime;


    /// <summary>
    /// One arrow step in normalized scroll units, set in `Init`.
    /// </summary>
    float perRate;
    public override void Init()
    {
        gameanalyticsName = "ChooseLevel";

        grid = resource.transform.ExtFindChild("centerDown/mask/sv/grid").GetComponent<GridLayoutGroup>();

        resource.transform.ExtFindChild("back").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            gameAnalyticsButton("Back");
            OpenBtnSound();
            Close(false, false, () =>
            {
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain");
            },2f);

        });
        resource.transform.ExtFindChild("share").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            gameAnalyticsButton("Share");
            OpenBtnSound();
            Single<SDKManager>.m_Instance.ShowShare();

        });

        // Unlike the other buttons, this one does not check the lock, so it reacts even while the
        // screen is locked.
        resource.transform.ExtFindChild("rate").gameObject.AttachUGUIOnClick((b) =>
        {
            WFSDKMgr.Instance.ShowMoreGame();
        });


        resource.transform.ExtFindChild("dianzan").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
      TallaFen.Tools.IAP.IxlatorIAPSDK.faceBook("examplegamespage","000000000000000");
        });

        resource.transform.ExtFindChild("shop").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Shop");
            Lock();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Shop>("UGUI_Shop", false, null, 1, 2);
            Single<UGUIManager>.m_Instance.PushUp("UGUI_Shop");
        });

        // A click during a running tween adds the step to the pending target rather than to the
        // current position. Two quick clicks from 0.5 with a step of 0.1 therefore aim at 0.7,
        // clamped to 1. Dragging is turned off so it cannot fight the tween.
        resource.transform.ExtFindChild("centerDown/upArrow").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();

            if (!isAutoMoving)
            {
                isAutoMoving = true;
                aimValue = sr.verticalNormalizedPosition + perRate;
                if (aimValue > 1)
                    aimValue = 1;
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue);
                SrBtv.mbIsStarted = true;
            }
            else
            {
                aimValue += perRate;
                if (aimValue > 1)
                    aimValue = 1;
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue);
                SrBtv.mbIsStarted = true;
            }

            sr.vertical = false;

        });

        // Mirror of the up arrow: it subtracts the step and clamps at 0.
        resource.transform.ExtFindChild("centerDown/downArrow").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;
            OpenBtnSound();

            if (!isAutoMoving)
            {
                isAutoMoving = true;
                aimValue = sr.verticalNormalizedPosition - perRate;
                if (aimValue < 0)
                    aimValue = 0;
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue);
                SrBtv.mbIsStarted = true;
            }
            else
            {
                aimValue -= perRate;
                if (aimValue < 0)
                    aimValue = 0;
                SrBtv = new clTimerBetweenValue(moveCostTime, sr.verticalNormalizedPosition, aimValue);
                SrBtv.mbIsStarted = true;
            }

            sr.vertical = false;

        });

        // The grid needs at least `MaxStageCount` children, or `GetChild` throws. Child i is stage
        // i + 1.
        for (int i = 0; i < Single<Global>.m_Instance.MaxStageCount; i++)
        {
            GameObject temp = grid.transform.GetChild(i).gameObject;
            temp.AttachData(i + 1);
            temp.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (CheckIsLock())
                    return;

                // The stage number is read back from `AttachData` instead of using `i`. A `for`
                // loop variable is shared by every closure, so all buttons would see its final
                // value. `temp`, declared inside the loop body, is captured separately per button.
                int index = temp.GetComponent<AttachData>().GetData<int>();
                // Stages up to and including `GetMaxStageIndex()` can be played; with a maximum of
                // 3, stage 4 plays the invalid sound.
                if (index <= Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex())
                {
                    OpenBtnSound();
                    Lock();
                    Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
                    {
                        Close();
                     
                        Single<StageManager>.m_Instance.StartGame(index);
                        Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1, StageManager.ModeType.StageMode);
                    }, () => {
                        Single<StageManager>.m_Instance.BeginGame();
                    });
                }
                else
                {
                    OpenInvalidSound();
                }
            });




        }


        // The divisor uses integer division. For 20 or 21 stages it is 10, giving a step of 0.1.
        // With fewer than 2 stages the divisor is 0, and the float division gives infinity, so one
        // click jumps straight to an end after clamping.
        perRate = 1f / (Single<Global>.m_Instance.MaxStageCount / 2);
        isAutoMoving = false;

        moveCostTime = 0.1f;

        curSrIndex = 1;

        // Assigned after the arrow handlers are created; they read the field only when clicked, so
        // it is set by then.
        sr = resource.transform.ExtFindChild("centerDown/mask/sv").GetComponent<ScrollRect>();
    }


    public override void OnEnter(params object[] paras)
    {
        Debug.Log("UGUI_LevelChoose-------------");
        WFSDKMgr.Instance.EntrerLevelChoose++;
        WFSDKMgr.Instance.ShowNoRewardGG(2, 5, WFSDKMgr.Instance.EntrerLevelChoose);
        base.OnEnter(paras);
        UpdateStage();

        isAutoMoving = false;
        ShowTitle();
        UpdateShopRedPoint();
        Single<Global>.m_Instance.mGameMain.HeroObj.SetActive(false);
    }

    public override void virtualEnter(params object[] paras)
    {
        UpdateStage();

        isAutoMoving = false;
        ShowTitle();
        UpdateShopRedPoint();
        Single<Global>.m_Instance.mGameMain.HeroObj.SetActive(false);
    }

    public override void Run(float SecTime)
    {
        // The S key starts marathon mode directly, using the same lock-then-fade sequence as a
        // stage button.
        if (Input.GetKeyDown(KeyCode.S) && !CheckIsLock())
        {
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, () =>
           {
               Close();

               Single<StageManager>.m_Instance.StartMarathonGame();
               Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1, StageManager.ModeType.MarathonMode);
           },()=> {
               Single<StageManager>.m_Instance.BeginGame();
           });
        }

        if (SrBtv != null && isAutoMoving)
        {
            if (!SrBtv.isFinished())
            {
                // When the tween finishes, vertical dragging turned off by the arrow handlers is
                // re-enabled.
                sr.verticalNormalizedPosition = SrBtv.fRun(SecTime);
                if (SrBtv.isFinished())
                {
                    isAutoMoving = false;
                    sr.vertical = true;
                }
            }
        }
    }

    public void UpdateShopRedPoint()
    {
        resource.transform.ExtFindChild("shop/redPoint").gameObject.SetActive(Single<Global>.m_Instance.mPlayerData.CheckCouldBuyHero());
    }

    public void ShowTitle()
    {
        resource.transform.ExtFindChild("title").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1026);
    }

    public void UpdateStage()
    {
        for (int i = 0; i < Single<Global>.m_Instance.MaxStageCount; i++)
        {
            GameObject temp = grid.transform.GetChild(i).gameObject;

            // A locked stage shows child 1 and hides child 2, with grey text. An unlocked one
            // shows child 2 with its stored rate as a percentage and white text, so the prefab's
            // child order must match.
            if (i + 1 > Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex())
            {
                temp.transform.GetChild(1).gameObject.SetActive(true);
                temp.transform.GetChild(2).gameObject.SetActive(false);
                temp.transform.ExtFindChild("text").GetComponent<Text>().color = new Color(0.62f, 0.62f,0.62f);
            }
            else
            {
                temp.transform.GetChild(1).gameObject.SetActive(false);
                temp.transform.GetChild(2).gameObject.SetActive(true);

                temp.transform.ExtFindChild("rate/des").GetComponent<Text>().text= Single<Global>.m_Instance.mPlayerData.GetStageRate(i+1)+"%";
                temp.transform.ExtFindChild("text").GetComponent<Text>().color = new Color(1f, 1,1);
            }
            
        }
    }
}
