/*
 * Sets up and runs the four modes: loads their content from Resources (Stage/StageN, Endless/*,
 * Marathon/MarathonGround, Hurdle/HurdleN), places the hero and the camera bounds, lays the
 * endless ground and the hurdles ahead of the hero and drops what lies behind, and opens the
 * relive and result screens when a run ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageManager : BaseManager<StageManager>
{
    /// <summary>
    /// ForeverModeFail passes EndlesMode to the relive screen cast to int, so renumbering these
    /// values changes what that screen receives.
    /// </summary>
    public enum ModeType
    {
        StageMode = 1,
        EndlesMode = 2,
        HurdleMode = 3,
        MarathonMode = 4,
    }

    /// <summary>
    /// Each start method sets the mode. Update calls into it, so calling Update before any start
    /// throws.
    /// </summary>
    public ModeBase mCurMode;
    public int CurStageIndex;
    public float totalDis;                 //关卡起点到终点的距离
    public int stageRate;                  //关卡完成度
    public bool isHaveRelive;              //本局是否已给过复活机会
    public float hurdleSpeed = 5f;         //跨栏模式的奔跑速度

    /// <summary>
    /// Seconds after SetJumpCooler during which CheckIsCouldJump returns false.
    /// </summary>
    private const float JumpCoolTime = 0.3f;
    private const float EndlessGroundLen = 12f;   //每块无尽地面的长度
    /// <summary>
    /// Ground1 to Ground6 are picked at random. Random.Range with ints excludes its upper bound,
    /// hence the + 1.
    /// </summary>
    private const int EndlessGroundNum = 6;
    /// <summary>
    /// Hurdle1 to Hurdle3, picked in the same way.
    /// </summary>
    private const int HurdleNum = 3;

    private GameMain gameMain;
    private GameObject mStage;                    //关卡、无尽起点或马拉松地面
    private List<GameObject> mGrounds = new List<GameObject>();   //无尽地面或跨栏，从后往前
    /// <summary>
    /// Set only by LoadRunGround, for the hurdle and marathon modes.
    /// </summary>
    private MarathonConfig mRunConfig;
    /// <summary>
    /// The X that GetScore counts from. It is originalPos.x for stage and endless, and the hero's
    /// born x for the run modes.
    /// </summary>
    private float mStartX;
    private float mNextHurdleX;
    /// <summary>
    /// Counts down on every Update and may go below zero, which CheckIsCouldJump treats as allowed.
    /// </summary>
    private float jumpCooler;
    private bool isMarathonBegin;

    public override bool Init(params object[] pParas)
    {
        // Global's GameMain must exist before Init, since the reference is cached here.
        gameMain = Single<Global>.m_Instance.mGameMain;
        return true;
    }

    public void Update()
    {
        jumpCooler -= Time.deltaTime;
        mCurMode.Update();
    }

    public void SetJumpCooler()
    {
        jumpCooler = JumpCoolTime;
    }

    public bool CheckIsCouldJump()
    {
        return jumpCooler <= 0;
    }

    public void BeginGame()
    {
        gameMain.IsGameStart = true;
    }

    public void PauseGame()
    {
        gameMain.IsGameStart = false;
        // IsGameStart is cleared before pausing, and ResumeGame sets it only after resuming.
        gameMain.Pause();
    }

    public void ResumeGame()
    {
        gameMain.Resume();
        gameMain.IsGameStart = true;
    }

    public int GetScore()
    {
        // Whole units travelled, with the fraction dropped. For example, the hero at 37.8 with
        // mStartX 2 scores 35. Being behind the start gives a negative score.
        return (int)(gameMain.HeroObj.transform.position.x - mStartX);
    }

    #region 关卡模式
    public void StartGame(int index)
    {
        CurStageIndex = index;
        mCurMode = new StageMode(gameMain);
        LoadStage("Stage/Stage" + index);
        // The stage prefab needs a child named "end". Without it, Find returns null and this line
        // throws.
        totalDis = mStage.transform.Find("end").position.x - gameMain.originalPos.x;
        stageRate = 0;
        gameMain.ResetGame();
        gameMain.StartGame();
    }

    public void FinishGame()
    {
        gameMain.IsGameStart = false;
        Single<AudioManager>.m_Instance.AddSound("win");
        Single<UGUIManager>.m_Instance.OpenUI<UGUI_Clear>("UGUI_Clear", false, null, 1f, 1, 100);
    }

    public void FailGame()
    {
        gameMain.IsGameStart = false;
        // The run view is locked before the relive or result screen opens over it.
        Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
        // Only one relive is offered per run. The first fail offers it and sets the flag, and a
        // later fail goes to the result screen.
        if (!isHaveRelive)
        {
            isHaveRelive = true;
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Relive>("UGUI_Relive", false, null, 1f, 1, 0, stageRate);
        }
        else
        {
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Clear>("UGUI_Clear", false, null, 1f, 0, stageRate);
        }
    }

    public void StageModeRelive()
    {
        ReliveHero();
    }

    public void StageModeReset()
    {
        // Release runs first so the old stage and grounds are destroyed before the same stage is
        // loaded again.
        Release();
        StartGame(CurStageIndex);
    }

    public void Release()
    {
        gameMain.IsGameStart = false;
        gameMain.gameState = GameMain.GameState.Main;
        gameMain.ResetHeroTransform();
        gameMain.HeroObj.SetActive(false);
        // Object.Destroy takes effect at the end of the frame, so the old objects still exist
        // while a restart loads new ones.
        Object.Destroy(mStage);
        for (int i = 0; i < mGrounds.Count; i++)
        {
            Object.Destroy(mGrounds[i]);
        }
        // Clearing the list lets the next mode start with no grounds.
        mGrounds.Clear();
    }
    #endregion

    #region 无尽模式
    public void StartEndlessGame()
    {
        mCurMode = new EndlessMode(gameMain);
        LoadStage("Endless/EndlessStart");
        // The first ground goes one length past the start piece. For example, a start piece at x 0
        // puts it at 12.
        AddEndlessGround(mStage.transform.position.x + EndlessGroundLen);
        gameMain.ResetGame();
        gameMain.EndlessStartGame();
    }

    public void EndlessUpdate()
    {
        gameMain.EndlessModeUpdate();
        float heroX = gameMain.HeroObj.transform.position.x;
        // Grounds are added at the end of the list, so the last entry is the one furthest ahead.
        EndlessGround last = mGrounds[mGrounds.Count - 1].GetComponent<EndlessGround>();
        // When the hero passes the front ground's x, a new ground is added 12 units further on.
        // For example, with the front ground at 24 and the hero at 24.1, the new ground goes to
        // 36. isHaveCalculate stops a second ground being added for the same one.
        if (!last.isHaveCalculate && heroX > last.transform.position.x)
        {
            last.isHaveCalculate = true;
            AddEndlessGround(last.transform.position.x + EndlessGroundLen);
        }
        // The oldest ground is dropped once its far end is more than one length behind the hero.
        // For example, a ground at 0 goes when the hero passes 24. At most one ground is dropped
        // per call.
        if (mGrounds[0].transform.position.x + EndlessGroundLen < heroX - EndlessGroundLen)
        {
            Object.Destroy(mGrounds[0]);
            mGrounds.RemoveAt(0);
        }
        gameMain.gr.UpdateDistance();
    }

    public void ForeverModeFail()
    {
        gameMain.IsGameStart = false;
        Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
        if (!isHaveRelive)
        {
            isHaveRelive = true;
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_Relive>("UGUI_Relive", false, null, 1f, 2, (int)ModeType.EndlesMode, GetScore());
        }
        else
        {
            Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewClear>("UGUI_NewClear", false, null, 1f, ModeType.EndlesMode, GetScore());
        }
    }

    public void ForeverModeRelive()
    {
        ReliveHero();
    }

    public void EndlessReset()
    {
        Release();
        StartEndlessGame();
    }

    public void EndlessRealease()
    {
        Release();
    }

    private void AddEndlessGround(float x)
    {
        // Each piece is a random prefab from Ground1 to Ground6.
        GameObject go = Object.Instantiate(Resources.Load("Endless/Ground" + Random.Range(1, EndlessGroundNum + 1)) as GameObject);
        go.transform.position = new Vector3(x, 0, 0);
        InitCherry(go);
        mGrounds.Add(go);
    }
    #endregion

    #region 跨栏模式
    public void StartHurdleGame()
    {
        mCurMode = new HurdleMode(gameMain);
        LoadRunGround();
        // The first hurdle is placed 6 units past the start.
        mNextHurdleX = mStartX + 6f;
        gameMain.ResetGame();
        // The hero is placed after ResetGame, at the born position from the config.
        gameMain.HeroObj.transform.position = mRunConfig.HeroBornPos;
        gameMain.HurdleStartGame();
    }

    public void HurdleBeginGame()
    {
        gameMain.Hero.ChangeState("hurdleMove");
        BeginGame();
    }

    public void HurdleUpdate()
    {
        gameMain.HurdleUpdate();
        RunGroundUpdate();
        float heroX = gameMain.HeroObj.transform.position.x;
        // One hurdle is placed per call while the next spot is within 20 units ahead. The next gap
        // is a random float from 10 to 16. For example, with the hero at 0 the hurdle goes at 6,
        // and the next spot lands between 16 and 22.
        if (mNextHurdleX < heroX + 20f)
        {
            GameObject go = Object.Instantiate(Resources.Load("Hurdle/Hurdle" + Random.Range(1, HurdleNum + 1)) as GameObject);
            go.transform.position = new Vector3(mNextHurdleX, 0, 0);
            mGrounds.Add(go);
            mNextHurdleX += Random.Range(10f, 16f);
        }
        // The count check covers the start of a run, before any hurdle exists. Hurdles are dropped
        // 10 units behind the hero.
        if (mGrounds.Count > 0 && mGrounds[0].transform.position.x < heroX - 10f)
        {
            Object.Destroy(mGrounds[0]);
            mGrounds.RemoveAt(0);
        }
        gameMain.gr.UpdateDistance();
    }

    /// <summary>
    /// 撞到栏杆，结束跨栏
    /// </summary>
    public void FinishHurdle()
    {
        // The hero enters the fail state before the result screen opens.
        gameMain.Hero.ChangeState("fail");
        FinishRun(ModeType.HurdleMode);
    }

    public void HurdleReset()
    {
        Release();
        StartHurdleGame();
    }

    public void HurdleRealease()
    {
        Release();
    }
    #endregion

    #region 马拉松模式
    public void StartMarathonGame()
    {
        mCurMode = new MarathonMode(gameMain);
        LoadRunGround();
        isMarathonBegin = false;
        // The speed bar value that GetSpeedBarRate reports starts at zero.
        gameMain.speedRate = 0;
        gameMain.MarathonResetGame();
        gameMain.HeroObj.transform.position = mRunConfig.HeroBornPos;
        gameMain.MarathonStartGame();
    }

    public void MarathonUpdate()
    {
        gameMain.MarathonUpdate();
        RunGroundUpdate();
        gameMain.gr.UpdateDistance();
    }

    public bool checkMarathonIsBegin()
    {
        return isMarathonBegin;
    }

    public void MarathonBeginMark()
    {
        isMarathonBegin = true;
    }

    public float GetSpeedBarRate()
    {
        return gameMain.speedRate;
    }

    public void FinishMarathon()
    {
        FinishRun(ModeType.MarathonMode);
    }

    public void MarathonReset()
    {
        Release();
        StartMarathonGame();
    }

    public void MarathonRealse()
    {
        Release();
    }
    #endregion

    /// <summary>
    /// 加载关卡内容，按其StageConfig设置镜头边界
    /// </summary>
    private void LoadStage(string path)
    {
        mStage = Object.Instantiate(Resources.Load(path) as GameObject);
        StageConfig config = mStage.GetComponent<StageConfig>();
        // StageConfig must be on the prefab root, or GetComponent returns null and this line
        // throws.
        gameMain.camera.SetViewBoard(config.LeftBoardPos, config.RightBoardPos);
        InitCherry(mStage);
        mStartX = gameMain.originalPos.x;
    }

    /// <summary>
    /// 马拉松与跨栏共用的地面：一排首尾相接的地块，落在英雄身后的地块移到最前面
    /// </summary>
    private void LoadRunGround()
    {
        mStage = Object.Instantiate(Resources.Load("Marathon/MarathonGround") as GameObject);
        mRunConfig = mStage.GetComponent<MarathonConfig>();
        // float.MaxValue leaves the camera with no right bound, so it follows the hero as far as
        // it runs.
        gameMain.camera.SetViewBoard(mRunConfig.ViewleftBoard, float.MaxValue);
        mStartX = mRunConfig.HeroBornPos.x;
    }

    private void RunGroundUpdate()
    {
        Transform root = mStage.transform;
        float heroX = gameMain.HeroObj.transform.position.x;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform ground = root.GetChild(i);
            // A tile whose far end is more than 10 units behind the hero jumps ahead by the length
            // of the whole row. For example, with five 10-unit tiles at 0 to 40 and the hero at
            // 20.1, the tile at 0 moves to 50, just past the front tile.
            if (ground.position.x + mRunConfig.DisBetweenGround < heroX - 10f)
            {
                ground.position += Vector3.right * (mRunConfig.DisBetweenGround * root.childCount);
            }
        }
    }

    private void FinishRun(ModeType type)
    {
        gameMain.IsGameStart = false;
        Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
        // The hurdle and marathon modes share this result screen, which gets the mode type and the
        // score.
        Single<UGUIManager>.m_Instance.OpenUI<UGUI_ClearEndless>("UGUI_ClearEndless", false, null, 1f, type, GetScore());
    }

    private void InitCherry(GameObject root)
    {
        // GetComponentsInChildren also checks root itself but skips inactive objects, so an
        // inactive cherry gets no SetMoveRange.
        Cherry[] cherries = root.GetComponentsInChildren<Cherry>();
        for (int i = 0; i < cherries.Length; i++)
        {
            cherries[i].SetMoveRange();
        }
    }

    /// <summary>
    /// 复活：英雄回到上次离开或站上的地面
    /// </summary>
    private void ReliveHero()
    {
        // AddRigid runs before m_Rigidbody is used, and the velocity is then zeroed so the relived
        // hero starts at rest.
        gameMain.ResetHeroTransform();
        gameMain.HeroObj.SetActive(true);
        gameMain.Hero.Relive(false);
        gameMain.AddRigid();
        gameMain.Hero.m_Rigidbody.velocity = Vector2.zero;
        gameMain.Hero.ChangeState("idle");
        // BeginGame sets IsGameStart again, which the fail handler had cleared.
        BeginGame();
    }
}
