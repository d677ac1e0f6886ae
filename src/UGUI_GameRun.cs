/*
 * Drives the in-game HUD. It shows the distance score, the marathon speed bar, the stage progress
 * rate, the cherry count, a fading hint and the volume-sensitivity slider, each turned on or off
 * by the current mode. `OnEnter` registers the panel as `Global.mGameMain.gr`, reads the mode from
 * `paras[0]` and configures every widget; `Reset` repeats that setup for a restart in the same
 * mode. `Run` advances the hint fade and the speed bar every frame. `StartHideTips` starts the
 * fade at most once per run, guarded by `Global.isShowTips`, which `OnEnter` and `Reset` clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_GameRun : UIBase {

    public StageManager.ModeType curMode;
    //主界面
    public Text score;
    public Slider speed;
    public Text speedDes1;
    public Text speedDes2;

    /// <summary>
    /// Cached by `ShowDistance` and `ShowSpeedBar`, so the per-frame update methods do nothing in
    /// modes that hide those widgets.
    /// </summary>
    private bool isHaveDistance;
    private bool isHaveSpeedBar;


    public Text tx;
    public Text tx1;
    public Text tx2;
    public Text tx3;
    public Slider sl;
    public Text cherryNum;
    public Text tips;
    public Animator cherryAni;
    public clTimerBetweenValue tipsBtv;

    public Text rate;

    public bool isShowTips;



    public override void Init()
    {
        gameanalyticsName = "GameScene";
        tx = resource.transform.ExtFindChild("SoundValue").GetComponent<Text>();
        sl = resource.transform.ExtFindChild("Slider").GetComponent<Slider>();
        tx1 = resource.transform.ExtFindChild("v1").GetComponent<Text>();
        tx2 = resource.transform.ExtFindChild("v2").GetComponent<Text>();
        tx3 = resource.transform.ExtFindChild("v3").GetComponent<Text>();

        //主界面
        score = resource.transform.ExtFindChild("Score").GetComponent<Text>();
        speed = resource.transform.ExtFindChild("marathon/speedSlider").GetComponent<Slider>();
        speedDes1 = resource.transform.ExtFindChild("marathon/des1").GetComponent<Text>();
        speedDes2 = resource.transform.ExtFindChild("marathon/des2").GetComponent<Text>();

        cherryNum = resource.transform.ExtFindChild("cherryIcon/cherryNum").GetComponent<Text>();

        rate= resource.transform.ExtFindChild("rate").GetComponent<Text>();

        cherryAni = cherryNum.GetComponent<Animator>();


        // Pausing locks this panel so its own buttons ignore clicks while `UGUI_Pause` is open;
        // `ReliveReset` is one place that unlocks it.
        resource.transform.ExtFindChild("Pause/click").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();
            gameAnalyticsButton("Pause");
            Single<StageManager>.m_Instance.PauseGame();
            Lock();
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Pause>("UGUI_Pause");
        });

        // The four debug labels exist in the prefab but are visible only when `Global.IsDebug` is
        // set.
        tx.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
        tx1.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
        tx2.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
        tx3.gameObject.SetActive(Single<Global>.m_Instance.IsDebug);

        tips = resource.transform.ExtFindChild("tips").GetComponent<Text>();
        // By the (duration, from, to) pattern used in `UGUI_LevelChoose`, this timer takes the
        // hint's alpha from 1 to 0 over 3 seconds once it is started.
        tipsBtv = new clTimerBetweenValue(3f, 1f, 0f);


        // The scale comes from a 1080x1920 reference and is applied only to the hint text.
        float vscale = Extension.VerticalScreenGetScaleRate(1080, 1920);
        tips.transform.localScale = new Vector3(vscale, vscale, vscale);

    }

    public override void OnEnter(params object[] paras)
    {
        base.OnEnter(paras);
        // Other code reaches the HUD through this reference, so it must be set before any update
        // call arrives.
        Single<Global>.m_Instance.mGameMain.gr = this;
        
        curMode = (StageManager.ModeType)paras[0];
        // The slider mirrors the stored `Global.AudioRate`; `UGUI_ClearEndless` later reads this
        // value back for analytics.
        sl.value = Single<Global>.m_Instance.AudioRate;


        UpdateDes();
        ShowDistance();
        ShowSpeedBar();

        ShowSensitityBar();
        UpdateCherryNum();

        ShowCherryIcon(true);
        Single<Global>.m_Instance.isShowTips = false;
        ShowTips(true);

        if (curMode == StageManager.ModeType.StageMode)
        {
            resource.transform.ExtFindChild("curStage").gameObject.SetActive(true);
            resource.transform.ExtFindChild("curStage").GetComponent<Text>().text = "关卡 " + Single<StageManager>.m_Instance.CurStageIndex;
            rate.gameObject.SetActive(true);
            UpdateStageRate(0);
        }
        else
        {
            resource.transform.ExtFindChild("curStage").gameObject.SetActive(false);
            rate.gameObject.SetActive(false);
            // Outside stage mode the cherry animation is parked on its first frame with speed 0;
            // `PlayCherryAni` replays it from frame 0 at speed 1.
            cherryAni.Play("CherryAddAni", 0, 0);
            cherryAni.speed = 0;
        }
    }

    public void ShowTips(bool isShow)
    {
        tips.gameObject.SetActive(isShow);
        if(isShow)
        {
            // Resets alpha to fully opaque black, undoing any fade left from a previous run.
            tips.color = new Color(0, 0, 0, 1f);
        }

    }

    /// <summary>
    /// Stops the fade timer as well as hiding the hint, so `Run` will not reshow or recolour it. It
    /// also hides both the rate and the score labels.
    /// </summary>
    public void ForceHideTips()
    {
        tips.gameObject.SetActive(false);
        tipsBtv.mbIsStarted = false;
        rate.gameObject.SetActive(false);
        score.gameObject.SetActive(false);
    }

   
    /// <summary>
    /// Restores the rate label in stage mode and the score label in endless mode; other modes get
    /// no label back. The panel is then unlocked.
    /// </summary>
    public void ReliveReset()
    {
        if (curMode == StageManager.ModeType.StageMode)
        {

            rate.gameObject.SetActive(true);
        }
        else if (curMode == StageManager.ModeType.EndlesMode)
        {

            score.gameObject.SetActive(true);
        }
        UnLock();
    }
    /// <summary>
    /// Same as `OnEnter` minus registering with `Global`, reading the mode, resetting the rate and
    /// setting up the cherry animation, so the mode chosen at entry is kept.
    /// </summary>
    public void Reset()
    {
        sl.value = Single<Global>.m_Instance.AudioRate;


        UpdateDes();
        ShowDistance();
        ShowSpeedBar();

        ShowSensitityBar();
        UpdateCherryNum();

        ShowCherryIcon(true);
        Single<Global>.m_Instance.isShowTips = false;
        ShowTips(true);

        if (curMode == StageManager.ModeType.StageMode)
        {
            resource.transform.ExtFindChild("curStage").gameObject.SetActive(true);
            resource.transform.ExtFindChild("curStage").GetComponent<Text>().text = "关卡 " + Single<StageManager>.m_Instance.CurStageIndex;
        }
        else
        {
            resource.transform.ExtFindChild("curStage").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An input of 42 gives "42%"; the value is not clamped.
    /// </summary>
    public void UpdateStageRate(int _rate)
    {
        rate.text = _rate.ToString()+"%";
    }

    public void StartHideTips()
    {
        // `isShowTips` lives on `Global` and is cleared on entry and reset, so repeated calls
        // during one run start the fade only once.
        if (Single<Global>.m_Instance.isShowTips)
            return;

        tipsBtv.reset();
        tipsBtv.mbIsStarted = true;
        Single<Global>.m_Instance.isShowTips = true;
    }

    public void ShowSensitityBar()
    {
        sl.gameObject.SetActive(curMode != StageManager.ModeType.MarathonMode);
    }

    public void ShowDistance()
    {
        // Distance is shown in every mode except stage mode.
        isHaveDistance = (curMode != StageManager.ModeType.StageMode);
        score.gameObject.SetActive(isHaveDistance);

        if (isHaveDistance)
        {
            UpdateDistance();
        }
    }

    public void UpdateCherryNum()
    {
        cherryNum.text = Single<Global>.m_Instance.mPlayerData.GetCherryNum().ToString(); ;
    }

    public void PlayCherryAni()
    {
        cherryAni.Play("CherryAddAni", 0, 0);
        cherryAni.speed = 1;
    }

    public void UpdateDistance()
    {
        if (isHaveDistance)
        {
                score.text = Single<StageManager>.m_Instance.GetScore().ToString();
        }
    }


    public void ShowSpeedBar()
    {
        // The whole parent group, holding the slider and both captions, is shown only in marathon
        // mode.
        isHaveSpeedBar = curMode == StageManager.ModeType.MarathonMode;
        speed.transform.parent.gameObject.SetActive(isHaveSpeedBar);
        if (isHaveSpeedBar)
        {
            speedDes1.text = Single<LocalizationManager>.m_Instance.GetText(1020);
            speedDes2.text = Single<LocalizationManager>.m_Instance.GetText(1021);
            UpdateSpeedBar();

        }
    }

    public void UpdateSpeedBar()
    {
        if (isHaveSpeedBar)
        {
                speed.value= Single<StageManager>.m_Instance.GetSpeedBarRate();

        }
    }


    public void UpdateDes()
    {
        resource.transform.ExtFindChild("Slider/des").GetComponent<Text>().text= Single<LocalizationManager>.m_Instance.GetText(1015);
    }

    public override void Run(float SecTime)
    {
        // The alpha is taken from `fRun` each frame. Once the timer reports finished, the hint is
        // hidden and this block stops running until `StartHideTips` restarts it.
        if (tipsBtv.mbIsStarted && !tipsBtv.mbIsFinished)
        {
            tips.color = new Color(0, 0, 0, tipsBtv.fRun(SecTime));

            if (tipsBtv.mbIsFinished)
            {
                ShowTips(false);
            }
        }

        UpdateSpeedBar();

        if (Single<Global>.m_Instance.IsDebug)
            tx.text = Single<Global>.m_Instance.mGameMain.voiceValue.ToString();
    }

   public void ShowCherryIcon(bool isShow)
    {
        cherryNum.transform.parent.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Ignored outside debug mode, so callers can feed values every frame at no visible cost.
    /// </summary>
    public void UpdateInfo(float s1, float s2, float s3)
    {
        if (!Single<Global>.m_Instance.IsDebug)
            return;
        tx1.text = s1.ToString();
        tx2.text = s2.ToString();
        tx3.text = s3.ToString();
    }
}
