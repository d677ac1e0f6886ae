/*
 * Drives a hero controlled by the player's voice. A looping microphone recording is turned into a
 * decibel level, and that level is compared with the idle, move and jump thresholds that
 * Global.SetActionValue supplies, which switches the hero's state machine. Update advances the
 * managers and runs StageManager.Update only when gameState is Gameing and IsGameStart is set.
 * FixedUpdate steps the hero and the follow camera under the same flags. The mode classes route
 * per-mode updates, such as StageModeUpdate, into this class. The reset methods put the hero back
 * at originalPos and rebuild its Rigidbody2D a few frames later.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;

public class GameMain : MonoBehaviour
{
	public enum GameState
	{
		Main,
		Gameing,
		End,
	};

	/// <summary>
	/// Gates both the StageManager updates and hero physics. Every StartGame variant leaves it
	/// false, and in this class only InGameReset's delayed callback sets it true.
	/// </summary>
	public bool IsGameStart = false;
	public GameState gameState = GameState.Main;
	public Hero Hero;
	public GameObject HeroObj;
	public GameObject HeroRoot;
    public SkeletonAnimation mHeroSk;
    public SkeletonAnimation mBgSk;
    public AudioSource AudioInput;	
	/// <summary>
	/// Hero spawn point restored by every reset, and the zero point for stage progress in
	/// StageModeUpdate.
	/// </summary>
	public Vector3 originalPos;
	/// <summary>
	/// Thresholds in the dB scale of GetAveragedVolume. At or below valueOfIdel the hero idles, up
	/// to valueOfMove it walks, and above that it jumps; valueOfMaxJump is the level that gives
	/// full jump force.
	/// </summary>
	public float valueOfIdel; 
	public float valueOfMove;
	public float valueOfMaxJump;

    public float JumpMinHeight;
    public float JumpMaxHeight;

	public int TestIndex;
	public FollowCamera2D camera;
	public int minF;
	public int maxF;
    public bool isCameraFollow;

    public float MarathonMinSoundValue = -5.0f;//马拉松离地条件
    public float MarathonManSoundValue = 5.0f;//马拉松声音匹配值
    /// <summary>
    /// Width of the marathon speed range, set in Start to 5 - (-5) = 10; GetMarathonRunSpeed
    /// divides by it.
    /// </summary>
    private float MarathonSoundDis = 0.0f;

	public UGUI_GameRun gr;
	/// <summary>
	/// While true, Update stops calling SetMicrophone each frame.
	/// </summary>
	public bool isShowAD;
	public bool isStopMic;
	
	private bool isPause = false;
	
	public float voiceValue;
    public bool voiceFlag;
	public int voiceCount = 0;
	public int voiceNeedNum;
    /// <summary>
    /// Jump strength handed to the jump state: 0 at valueOfMove, rising to a cap of 1 at
    /// valueOfMaxJump.
    /// </summary>
    public float jumpForceRate;

    /// <summary>
    /// Last marathon speed fraction; GetMarathonRunSpeed clamps it to 0..1, and a marathon failure
    /// sets it to zero.
    /// </summary>
    public float speedRate;

    //换人物一次随机数
    public int changeHeroIndex = 1;

    /// <summary>
    /// Filled by Pause and read back by Resume, so Resume depends on an earlier Pause.
    /// </summary>
    private float saveHeroAnimationSpeed;
    private Vector2 saveHeroVelocity;

	/// <summary>
	/// Global.Init runs before the hero is built. It finds this component through the GameObject
	/// named GameMain and pushes the voice thresholds into it, so the object must carry that name.
	/// The marathon values are assigned here, which overrides any values set in the Inspector.
	/// </summary>
	void Start()
	{
        isPause = false;
        Single<TipsManager>.m_Instance.Init();

        MarathonMinSoundValue = -5.0f;
        MarathonManSoundValue = 5.0f;
        MarathonSoundDis = MarathonManSoundValue - MarathonMinSoundValue;

        Single<Global>.m_Instance.Init();
		this.gameState = GameState.Main;
		this.IsGameStart = false;

        SetMicrophone();
		
		this.Hero = new Hero(this.HeroObj);
        // FixedUpdate steps this camera only while isCameraFollow is true.
        camera = new FollowCamera2D(Camera.main.gameObject, this.HeroObj, new Vector3(1.5f, 0f, -10f), -0.16f, 30.2f, 1f);

        // The hero stays hidden until a StartGame variant or a reset activates it.
        HeroObj.SetActive(false);
	}
	
	/// <summary>
	/// Called from Start, from every Update while no ad shows, and on regaining focus, so repeat
	/// calls return early. It does nothing unless the Android request flag is set. It asks the
	/// native SDK once whether a microphone exists, and it stops while a recording is already
	/// running. Without a microphone, IsRequestMicphone stays false and GetAveragedVolume returns
	/// -100, which is below every idle threshold SetActionValue produces (the lowest is -60).
	/// </summary>
	public void SetMicrophone()
	{
        if (!Single<Global>.m_Instance.AndroidRequestMicFlag)
        {
            return;
        }

        if (!Single<Global>.m_Instance.IsRequestMicphone)
        {
            int isHaveMic = TallaFen.Tools.IAP.IxlatorIAPSDK.isHaveMicrophone();     
            if(isHaveMic == 0)
            {
                return;
            }

            Single<Global>.m_Instance.IsRequestMicphone = true;
        }

		if(Microphone.IsRecording(null))
		{
			return;
		}
        
		Microphone.End(null);
        Debug.Log("*****Get Mic:" + DateTime.Now.ToString());
        // Records from the default device into a 999-second looping clip at 44.1 kHz. The loop
        // after this line blocks the frame until the write position passes zero, so the first
        // volume read has samples.
        AudioInput.clip = Microphone.Start(null, true, 999, 44100);
        AudioInput.loop = true;
        
        while (!(Microphone.GetPosition(string.Empty) > 0));
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            iPhoneSpeaker.ForceToSpeaker();
	}
    
    /// <summary>
    /// Restarts the recording unconditionally, without the permission flags or the
    /// already-recording check that SetMicrophone applies.
    /// </summary>
    public void ForceGetMicphone()
    {
        Microphone.End(null);
        AudioInput.clip = Microphone.Start(null, true, 999, 44100);
        AudioInput.loop = true;

        while (!(Microphone.GetPosition(string.Empty) > 0)) ;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
	            iPhoneSpeaker.ForceToSpeaker();
    }
    
	public void StopMicrophone()
	{
		
	}
	
	/// <summary>
	/// Stores the three thresholds and, if the run screen is already open, shows them on it.
	/// </summary>
	public void SetActionValue(float _valueOfIdel, float _valueOfMove, float _valueOfMaxJump)
	{
		valueOfIdel = _valueOfIdel;
		valueOfMove = _valueOfMove;
		valueOfMaxJump = _valueOfMaxJump;
		
		UGUI_GameRun grun = Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun");
		if(grun!=null)
		{
			grun.UpdateInfo(_valueOfIdel, _valueOfMove, _valueOfMaxJump);	
		}
	}

    /// <summary>
    /// Prepares a stage run. It clears the hero's last memory and the relive flag, shows the hero
    /// looping StandBy, and sets Gameing while leaving IsGameStart false, so neither stage updates
    /// nor hero physics run yet.
    /// </summary>
    public void StartGame()
    {
        Single<Global>.m_Instance.mGameMain.Hero.ResetLastMemory();
        Single<StageManager>.m_Instance.isHaveRelive = false;
        HeroObj.SetActive(true);
        IsGameStart = false;
        gameState = GameState.Gameing;
        mHeroSk = HeroObj.GetComponent<SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);
    }

    /// <summary>
    /// The marathon and hurdle starts differ from StartGame only in keeping the hero's last memory
    /// and the relive flag.
    /// </summary>
    public void MarathonStartGame()
    {
        HeroObj.SetActive(true);
        IsGameStart = false;
        gameState = GameState.Gameing;
        mHeroSk = HeroObj.GetComponent<SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);
    }

    public void HurdleStartGame()
    {
        HeroObj.SetActive(true);
        IsGameStart = false;
        gameState = GameState.Gameing;
        mHeroSk = HeroObj.GetComponent<SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);
    }

    /// <summary>
    /// Same steps as StartGame.
    /// </summary>
    public void EndlessStartGame()
    {
        Single<Global>.m_Instance.mGameMain.Hero.ResetLastMemory();
        Single<StageManager>.m_Instance.isHaveRelive = false;
        HeroObj.SetActive(true);
        IsGameStart = false;
        gameState = GameState.Gameing;
        mHeroSk = HeroObj.GetComponent<SkeletonAnimation>();
        mHeroSk.state.ClearTracks();
        mHeroSk.state.SetAnimation(0, "StandBy", true);
    }

	public void PauseProcess()
	{
        isPause = true;
	}

	public void ResumeProcess()
	{
        isPause = false;
	}
	
	/// <summary>
	/// Order per frame: tips, microphone re-acquire, stage logic during an active game only, then
	/// UI, timed tasks and fades, each advanced by Time.deltaTime.
	/// </summary>
	void Update () 
	{
        Single<TipsManager>.m_Instance.Update(Time.deltaTime);

        if(Input.GetKeyDown(KeyCode.A))
        {
            Single<TipsManager>.m_Instance.Add("123123", 1.2f,true);
        }

		if(!isShowAD)
		{
            SetMicrophone();
		}

        if(gameState == GameState.Gameing)
        {
            if(IsGameStart)
            {
                Single<StageManager>.m_Instance.Update();    
            }  
        }

        Single<UGUIManager>.m_Instance.Update(Time.deltaTime);
        Single<TimeTaskManager>.m_Instance.Update(Time.deltaTime);

        Single<FadeManager>.m_Instance.Update(Time.deltaTime);
	}
	
	/// <summary>
	/// One frame of stage play. It reads the volume, checks for a win by progress, maps the volume
	/// to idle, move or jump, then checks for a fall. The R key forces the same win path as
	/// reaching 100%.
	/// </summary>
	public void StageModeUpdate()
	{
		voiceValue = this.GetAveragedVolume();
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			this.Hero.m_Machine.ChangeState("win");
			Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
            
            Single<StageManager>.m_Instance.FinishGame();
            return;
		}
		
		if(gr != null)
		{
            // Progress percent along x from originalPos, truncated to an int. For example, 45
            // units moved with a totalDis of 90 gives 50. Here the rate only rises and is clamped
            // to 0..100, so stepping back never lowers the displayed rate.
            int rate = (int)((this.HeroObj.transform.position - originalPos).x / Single<StageManager>.m_Instance.totalDis *100);

			if(Single<StageManager>.m_Instance.stageRate < rate)
			{
				Single<StageManager>.m_Instance.stageRate = rate;
				
				if(Single<StageManager>.m_Instance.stageRate > 100)
				{
					Single<StageManager>.m_Instance.stageRate = 100;
				}
                if(Single<StageManager>.m_Instance.stageRate < 0)
				{
					Single<StageManager>.m_Instance.stageRate = 0;
				}
				gr.UpdateStageRate(Single<StageManager>.m_Instance.stageRate);
			}
		}
		
		// The win state change, UI lock and FinishGame run once; the state check stops repeats on
		// later frames.
		if(Single<StageManager>.m_Instance.stageRate >= 100)//到终点
		{
			if(!this.Hero.IsState(HeroStateBase.StateType.Win))
			{
				this.Hero.m_Machine.ChangeState("win");
				Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");

                Single<StageManager>.m_Instance.FinishGame();
				return;
			}
		}
		
		// Example with thresholds of -20, 0 and 6 dB: -25 idles a moving hero, -10 starts an idle
		// hero walking, and 3 jumps with force (3 - 0) / (6 - 0) = 0.5.
		if(voiceValue <= valueOfIdel) //不动
		{
			if(this.Hero.IsState(HeroStateBase.StateType.Move))
			{
				this.Hero.m_Machine.ChangeState("idle");	
			}
		}
		else if(voiceValue > valueOfIdel && voiceValue <= valueOfMove)//向前移动
		{
            if (!Single<Global>.m_Instance.isShowTips)
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }
			if(this.Hero.IsState(HeroStateBase.StateType.Idle))
			{
				this.Hero.m_Machine.ChangeState("move");
			}
		}
		else //大于moveValue 跳跃
		{
            // Above valueOfMaxJump the ratio passes 1 and is capped; with the thresholds above, 9
            // dB gives 1.5, which is cut to 1.
            jumpForceRate = (voiceValue - valueOfMove) / (valueOfMaxJump - valueOfMove);
            jumpForceRate = Mathf.Min(jumpForceRate, 1);
            if (!Single<Global>.m_Instance.isShowTips)
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }
			// A jump needs both CheckIsCouldJump and an idle or moving hero, so a hero already in
			// the jump state is not launched again.
			if(Single<StageManager>.m_Instance.CheckIsCouldJump())
			{
				if(this.Hero.IsState(HeroStateBase.StateType.Idle) || this.Hero.IsState(HeroStateBase.StateType.Move))
				{
                    Debug.Log("dasd");
                    this.Hero.m_Machine.ChangeState("jump", jumpForceRate);
					Single<StageManager>.m_Instance.SetJumpCooler();
				}
			}
		}
		
		// Dropping below y = -6 plays the over sound, hides the model and fails the stage.
		if(HeroObj.transform.position.y < -6f)
		{
			Single<AudioManager>.m_Instance.AddSound("over");
			
			this.Hero.m_HeroModel.SetActive(false);
            Single<StageManager>.m_Instance.FailGame();
		}

        //增加键盘模拟控制，方便调试
        if (Input.GetKey(KeyCode.RightArrow))
        {
            // Holding Right Arrow starts an idle hero walking without voice input.
            if (this.Hero.IsState(HeroStateBase.StateType.Idle))
            {
                this.Hero.m_Machine.ChangeState("move");
            }
        }
	}
	
	/// <summary>
	/// Uses the same volume bands as StageModeUpdate but has no progress or win checks. The
	/// keyboard check runs before the fall check, and a fall calls ForeverModeFail instead of
	/// FailGame.
	/// </summary>
	public void EndlessModeUpdate()
	{
		voiceValue = this.GetAveragedVolume();

		if(voiceValue <= valueOfIdel) //不动
		{
			if(this.Hero.IsState(HeroStateBase.StateType.Move))
			{
				this.Hero.m_Machine.ChangeState("idle");	
			}
		}
		else if(voiceValue > valueOfIdel && voiceValue <= valueOfMove)//向前移动
		{
            if (!Single<Global>.m_Instance.isShowTips)
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }
			if(this.Hero.IsState(HeroStateBase.StateType.Idle))
			{
				this.Hero.m_Machine.ChangeState("move");
			}
		}
        else //大于moveValue 跳跃
        {
            jumpForceRate = (voiceValue - valueOfMove) / (valueOfMaxJump - valueOfMove);
            jumpForceRate = Mathf.Min(jumpForceRate, 1);
            if (!Single<Global>.m_Instance.isShowTips)
            {
                Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun").StartHideTips();
            }
            if (Single<StageManager>.m_Instance.CheckIsCouldJump())
            {
                if (this.Hero.IsState(HeroStateBase.StateType.Idle) || this.Hero.IsState(HeroStateBase.StateType.Move))
                {
                    this.Hero.m_Machine.ChangeState("jump", jumpForceRate);
                    Single<StageManager>.m_Instance.SetJumpCooler();
                }
            }
        }

        //增加键盘模拟控制，方便调试
        if (Input.GetKey(KeyCode.RightArrow))
        {
            if (this.Hero.IsState(HeroStateBase.StateType.Idle))
            {
                this.Hero.m_Machine.ChangeState("move");
            }
        }

        if (HeroObj.transform.position.y < -6f)
		{
			Single<AudioManager>.m_Instance.AddSound("over");
			
			this.Hero.m_HeroModel.SetActive(false);
            Single<StageManager>.m_Instance.ForeverModeFail();
        }
	}

    /// <summary>
    /// In hurdle play the hero only jumps. Any level above valueOfMove launches hurdleJump from the
    /// HurdleMove state, with force scaled as in the other modes; quieter input changes nothing.
    /// </summary>
    public void HurdleUpdate()
    {
        voiceValue = this.GetAveragedVolume();
        if (voiceValue > valueOfMove && Single<StageManager>.m_Instance.CheckIsCouldJump())
        {
            if (this.Hero.IsState(HeroStateBase.StateType.HurdleMove))
            {
                float rate = (voiceValue - valueOfMove) / (valueOfMaxJump - valueOfMove);
                rate = Mathf.Min(rate, 1);
                this.Hero.m_Machine.ChangeState("hurdleJump",rate);
            }
        }
    }
	
	/// <summary>
	/// Before the marathon begins, reaching MarathonMinSoundValue (-5 dB) marks the start and
	/// switches to maraMove. After that, any frame below it fails the hero, zeroes speedRate and
	/// finishes the marathon, so the sound has to be kept up.
	/// </summary>
	public void MarathonUpdate()//马拉松mode
    {
        voiceValue = GetAveragedVolume();
        if (Single<StageManager>.m_Instance.checkMarathonIsBegin() == false)
        {
            if (voiceValue >= MarathonMinSoundValue)
            {
                Single<StageManager>.m_Instance.MarathonBeginMark();
                this.Hero.ChangeState("maraMove");
            }
        }
        else
        {
            if (voiceValue < MarathonMinSoundValue)
            {
                this.Hero.ChangeState("fail");
                speedRate = 0;
                Single<StageManager>.m_Instance.FinishMarathon();
            }
        }
    }

    /// <summary>
    /// Maps voiceValue linearly onto 0..1 over -5..5 dB. For example, 0 dB gives (0 + 5) / 10 =
    /// 0.5, and anything at or above 5 dB gives 1. It reuses the level from the latest
    /// MarathonUpdate instead of sampling again.
    /// </summary>
    public float GetMarathonRunSpeed()
    {
        speedRate = (voiceValue - MarathonMinSoundValue) / MarathonSoundDis;

        if (speedRate < 0)
            speedRate = 0;
        if (speedRate > 1)
            speedRate = 1;

        return speedRate;
    }
	
	/// <summary>
	/// Identical steps to ResetGame.
	/// </summary>
	public void MarathonResetGame()
    {
        gameState = GameState.End;
        this.IsGameStart = false;
        HeroObj.SetActive(true);
        HeroObj.transform.position = originalPos;
        HeroObj.transform.rotation = Quaternion.identity;
		Rigidbody2D rigid = HeroObj.GetComponent<Rigidbody2D>();
		if(rigid != null)
			rigid.velocity = Vector2.zero;
        // Destroy takes effect only after the current frame, so the new body is added five frames
        // later; until then the hero has no physics body.
        UnityEngine.Object.Destroy(HeroObj.GetComponent<Rigidbody2D>());
        isCameraFollow = true;
        CoroutineHelper.Instance.DelayRunByFrame(5, () =>
            {
                HeroObj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                gameState = GameState.Gameing;
            }
        );
        this.Hero.ChangeState("idle");
    }

	/// <summary>
	/// Hero logic steps at the physics rate only after IsGameStart is set. The camera follows
	/// whenever gameState is Gameing and isCameraFollow is on.
	/// </summary>
	void FixedUpdate () 
	{
		if(gameState == GameState.Gameing)
		{
			if(IsGameStart)
			{
				this.Hero.Update(Time.fixedDeltaTime);
			}   

            if(isCameraFollow)
                this.camera.Update();
			
		}
	}

	/// <summary>
	/// Takes the 256 samples just behind the microphone write position, computes their RMS and
	/// returns it in dB relative to 0.1. For example, an RMS of 0.1 gives 0 dB, 0.01 gives -20 dB,
	/// and silence (a log of negative infinity) is clamped to -160. Full-scale samples of RMS 1 top
	/// out at 20 dB.
	/// </summary>
	private float GetAveragedVolume()
	{      
        if(!Single<Global>.m_Instance.IsRequestMicphone)
        {
            return -100f;
        }

		float[] data = new float[256]; float sumOfSquares = 0; 
		// Adding clip.samples before the modulo keeps the start index non-negative when the write
		// position is below 255, so the read wraps to the tail of the looping buffer.
		AudioInput.clip.GetData(data,(Microphone.GetPosition(null) - 255 + AudioInput.clip.samples) % AudioInput.clip.samples);

		int i = 0; 
		while(i < 256)
		{
			sumOfSquares += data[i] * data[i]; 
			i++; 
		}

		float rmsValue, refValue; 
		rmsValue = Mathf.Sqrt(sumOfSquares / 256); 
		refValue = 0.1f; 
		float dbValue = 20 * Mathf.Log10(rmsValue / refValue); 
		if (dbValue < -160) dbValue = -160; 
		return dbValue; 
	}
	
	/// <summary>
	/// Uses the level from the latest mode update rather than sampling again.
	/// </summary>
	public bool JudgeIsCouldForwardMove()
	{
		return voiceValue > valueOfIdel;
	}

    /// <summary>
    /// Like ResetGame, but it does not reactivate the hero or touch camera follow. Its delayed
    /// callback also sets IsGameStart, so play resumes on its own once the new body exists.
    /// </summary>
    public void InGameReset()
    {
        gameState = GameState.End;
        this.IsGameStart = false;
        HeroObj.transform.position = originalPos;
        HeroObj.transform.rotation = Quaternion.identity;
        Rigidbody2D rigid = HeroObj.GetComponent<Rigidbody2D>();
        if (rigid != null)
            rigid.velocity = Vector2.zero;
        UnityEngine.Object.Destroy(HeroObj.GetComponent<Rigidbody2D>());
        CoroutineHelper.Instance.DelayRunByFrame(5, () =>
        {
            HeroObj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            IsGameStart = true;
            gameState = GameState.Gameing;
        }
        );
        this.Hero.ChangeState("idle");
    }

    /// <summary>
    /// Hides and freezes the background animation; OpenBg shows it again at half speed.
    /// </summary>
    public void CloseBg()
    {
        mBgSk.gameObject.SetActive(false);
        mBgSk.timeScale = 0;
    }

    public void OpenBg()
    {
        mBgSk.gameObject.SetActive(true);
        mBgSk.timeScale = 0.5f;
    }

    /// <summary>
    /// Must be paired with Resume. It saves the hero's velocity and animation speed before
    /// destroying the body and freezing the animation, and it expects a Rigidbody2D to be present.
    /// </summary>
    public void Pause()
    {
        saveHeroVelocity = HeroObj.GetComponent<Rigidbody2D>().velocity;
        RemoveRigid();
        saveHeroAnimationSpeed = mHeroSk.timeScale;
        mHeroSk.timeScale = 0;
    }

    public void Resume()
    {
        AddRigid();
        HeroObj.GetComponent<Rigidbody2D>().velocity = saveHeroVelocity;
        mHeroSk.timeScale = saveHeroAnimationSpeed;
    }

    public void RemoveRigid()
    {
        UnityEngine.Object.Destroy(HeroObj.GetComponent<Rigidbody2D>());
       
    }

    /// <summary>
    /// Returns early when a body still exists, so repeated calls never stack two Rigidbody2D
    /// components.
    /// </summary>
    public void AddRigid()
    {
        if (HeroObj.GetComponent<Rigidbody2D>() != null)
            return;
        HeroObj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    /// <summary>
    /// SetParent keeps the hero's world position by default, so only its parent changes.
    /// </summary>
    public void ResetHeroTransform()
    {
        HeroObj.transform.SetParent(HeroRoot.transform);
    }

    /// <summary>
    /// Puts the hero at originalPos with no rotation and zero velocity, sets End, then rebuilds the
    /// Rigidbody2D after five frames and returns to Gameing. IsGameStart stays false, so hero logic
    /// and stage updates wait for a later start.
    /// </summary>
    public void ResetGame()
    {
        gameState = GameState.End;
        this.IsGameStart = false;
        HeroObj.SetActive(true);
        HeroObj.transform.position = originalPos;
        HeroObj.transform.rotation = Quaternion.identity;
		Rigidbody2D rigid = HeroObj.GetComponent<Rigidbody2D>();
		if(rigid != null)
			rigid.velocity = Vector2.zero;
        UnityEngine.Object.Destroy(HeroObj.GetComponent<Rigidbody2D>());
        isCameraFollow = true;
        CoroutineHelper.Instance.DelayRunByFrame(5, () =>
            {
                HeroObj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                gameState = GameState.Gameing;
            }
        );
        this.Hero.ChangeState("idle");
    }

    private void OnApplicationQuit()
    {
        Single<Global>.m_Instance.mPlayerData.SaveData();
    }

    /// <summary>
    /// Losing focus during play pauses the stage and opens the pause screen over a locked run UI.
    /// Player data is saved on every focus loss, and regaining focus re-acquires the microphone.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
            if (IsGameStart)
            {
                Single<StageManager>.m_Instance.PauseGame();
				
                Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
                
			    Single<UGUIManager>.m_Instance.OpenUI<UGUI_Pause>("UGUI_Pause", false, null, 1);
            }

            Single<Global>.m_Instance.mPlayerData.SaveData();
        }else
        {
			SetMicrophone();
        }
    }

    /// <summary>
    /// Awake runs before Start, so the SDK manager object is created ahead of Global.Init.
    /// </summary>
    public void Awake()
    {
        AddSDKComp();
        ChineseUI();
    }

    /// <summary>
    /// Creates the persistent SDK manager object only when none with that name exists.
    /// DontDestroyOnLoad keeps it across scene loads, so reloading this scene skips the setup and
    /// the three online-value requests.
    /// </summary>
    public void AddSDKComp()
    {
        if (GameObject.Find("WFSDKMgr") == null)
        {
            GameObject mgr = new GameObject("WFSDKMgr");
            mgr.AddComponent<AppInit>();
            DontDestroyOnLoad(mgr);
            WFSDKMgr.Instance.GetOnlineValue();
            WFSDKMgr.Instance.GetSDKOpenValue();
            WFSDKMgr.Instance.GetIsHaveMoreGame();
        }
    }

    public void ChineseUI()
    {

    }
}
public class iPhoneSpeaker : MonoBehaviour
{
    public static void ForceToSpeaker()
    {
    }
}
