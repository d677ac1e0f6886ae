/*
 * Wraps the hero GameObject, its Spine skeleton and Rigidbody2D, and owns the HeroMachine whose
 * named states drive it; the owner calls Update each frame to run the current state. Jump states
 * call ActiveFixedForce, after which the air state asks GetJumpFixedForce for extra lift as the
 * player presses harder. lastEnter and lastExit remember ground so Relive can place the hero back
 * on it. The constructor reads mGameMain from Single<Global>, so that must exist before a Hero is
 * built.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 英雄
/// </summary>
public class Hero
{

    /// <summary>
    /// True while the air state should ask GetJumpFixedForce for lift; cleared when the press is
    /// full, after 30 steps, or on leaving the air state.
    /// </summary>
    public bool isNeedFixedJump;
    public int jumpFixedNumCount;
    /// <summary>
    /// Highest press rate applied so far in the current jump, on a 0..1 scale.
    /// </summary>
    public float JumpForceCount;
    public float MaxJumpForce;
    bool delayFlag;
    
    /// <summary>
    /// 用来重生《反》路线用的
    /// </summary>
    public GameObject lastEnter;//是指上次进入的移动地面
    public GameObject lastExit;

    public HeroMachine m_Machine;
    public GameObject m_HeroModel;

    //动画组件
    public SkeletonAnimation m_Sk;

    //移动地面记录

    public MoveGround land;
    public Hero(GameObject heroModel)
    {
        BindHeroModel(heroModel);

        // States are keyed by string, and ChangeState callers must use exactly these names.
        m_Machine = new HeroMachine();
        m_Machine.Register("idle", new HeroStateIdle(this, m_Machine));
        m_Machine.Register("move", new HeroStateMove(this, m_Machine));
        m_Machine.Register("jump", new HeroStateJump(this, m_Machine, Single<Global>.m_Instance.mGameMain.JumpMinHeight, Single<Global>.m_Instance.mGameMain.JumpMaxHeight));
        m_Machine.Register("air", new HeroStateAir(this, m_Machine, Single<Global>.m_Instance.mGameMain.JumpMinHeight, Single<Global>.m_Instance.mGameMain.JumpMaxHeight));
        m_Machine.Register("nomind", new HeroStateNoMind(this, m_Machine));
        m_Machine.Register("dead", new HeroStateDead(this, m_Machine));
        m_Machine.Register("win", new HeroStateWin(this, m_Machine));
        m_Machine.Register("fail", new HeroStateFail(this, m_Machine));
        m_Machine.Register("maraMove", new HeroStateMaraRun(this, m_Machine));
        m_Machine.Register("hurdleMove", new HeroStateHurdleMove(this, m_Machine));
        m_Machine.Register("hurdleJump", new HeroStateHurdleJump(this, m_Machine, Single<Global>.m_Instance.mGameMain.JumpMinHeight, Single<Global>.m_Instance.mGameMain.JumpMaxHeight));
        m_Machine.Register("hurdleAir", new HeroStateHurdleAir(this, m_Machine));

        m_Machine.ChangeState("idle");

        // With min 300 and max 600 this is 300, so pressing from rate 0.5 up to 1 mid-air adds 150
        // force in total.
        MaxJumpForce = Single<Global>.m_Instance.mGameMain.JumpMaxHeight - Single<Global>.m_Instance.mGameMain.JumpMinHeight;

    }
    /// <summary>
    /// Clearing both makes a later Relive leave the hero where it is.
    /// </summary>
    public void ResetLastMemory() {
        lastEnter = null;
        lastExit = null;
    }



    /// <summary>
    /// 英雄对象
    /// </summary>
    ///
    private Rigidbody2D mRigidbody;
    public Rigidbody2D m_Rigidbody
    {
        get
        {
            // With no Rigidbody2D on the model, one is added with rotation frozen; an existing
            // body is used as is.
            if (mRigidbody == null)
            {
                var rb = m_HeroModel.GetComponent<Rigidbody2D>();
                if (rb == null)
                {
                    mRigidbody = m_HeroModel.AddComponent<Rigidbody2D>();
                    mRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
                }
                else
                {
                    mRigidbody = rb;
                }
            }

            return mRigidbody;
        }

        set
        {
            mRigidbody = value;
        }
    }
    /// <summary>
    /// 为了绑定不同的角色，添加
    /// </summary>
    /// <param name="heroModel"></param>
    public void BindHeroModel(GameObject heroModel)
    {
        m_HeroModel = heroModel;

        // This may store null when the model has no body; the getter then adds one on first use.
        m_Rigidbody = m_HeroModel.GetComponent<Rigidbody2D>();

        m_Sk = m_HeroModel.GetComponent<SkeletonAnimation>();
         
    }

    #region 状态机相关接口
    /// <summary>
    /// 判断是否是某个状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public bool IsState(HeroStateBase.StateType state)
    {
        return ((HeroStateBase)m_Machine.m_CurState).m_StateType == state ? true : false;
    }

    /// <summary>
    /// 返回当前状态的名称
    /// </summary>
    /// <returns></returns>
    public string GetStateName()
    {
        return ((HeroStateBase)m_Machine.m_CurState).m_StateType.ToString();
    }

    /// <summary>
    /// The name and pars go to the machine; jump states read pars[0] as the press rate.
    /// </summary>
    public void ChangeState(string stateName, params object[] pars)
    {
        m_Machine.ChangeState(stateName, pars);
    }

    public void Update(float _SecTime)
    {
        m_Machine.Update(_SecTime);
    }
    #endregion

    /// <summary>
    /// 重新生成
    /// </summary>
    /// <param name="isBackRoad"></param>
    public void Relive(bool isBackRoad)
    {
        Vector3 vec = new Vector3(1, 1, 1);
        // The last exited ground wins over the last entered one; with neither, the hero is not
        // moved.
        if (lastExit != null)
        {
            BoxCollider2D col = lastExit.GetComponent<BoxCollider2D>();
            float w = col.size.x * lastExit.gameObject.transform.lossyScale.x;
            float h = col.size.y * lastExit.gameObject.transform.lossyScale.y;
            vec = lastExit.transform.position;

            // Spawn height is the ground's y plus 1 plus half its scaled collider height: a ground
            // at y 0 and 2 units tall gives y 2.
            vec.y += 1 + h / 2;//生成位置y

            if (isBackRoad)
            {
                // On the back road the hero shifts right by a quarter of the scaled width, 2 units
                // on an 8-wide ground.
                vec.x += w / 4;
            }

            m_HeroModel.transform.position = vec;
            Debug.Log("relive lastExit");

        }
        else if (lastEnter != null)
        {
            BoxCollider2D col = lastEnter.GetComponent<BoxCollider2D>();
            float w = col.size.x * lastEnter.gameObject.transform.lossyScale.x;
            float h = col.size.y * lastEnter.gameObject.transform.lossyScale.y;
            vec = lastEnter.transform.position;

            vec.y += 1 + h / 2;
            if (isBackRoad)
            {
                vec.x += w / 4;
            }
            m_HeroModel.transform.position = vec;
            Debug.Log("relive lastEnter");
        }
        else
        {
            Debug.Log("relive no");
        }


    }

    /// <summary>
    /// 播放动作
    /// </summary>
    /// <param name="animationName">动作名</param>
    /// <param name="isLoop">是不是循环</param>
    public void ChangeAnimation(string animationName,bool isLoop = true,float speed =1f)
    {
        // Clearing tracks first means the new animation starts at once with no mix from the
        // previous one.
        m_Sk.state.ClearTracks();
        m_Sk.state.SetAnimation(0, animationName, isLoop);
        // Each call resets playback speed; SetAnimationSpeed changes speed without restarting the
        // animation.
        m_Sk.timeScale = speed;
    }

    public void SetAnimationSpeed(float speed)
    {
        m_Sk.timeScale = speed;
    }

    /// <summary>
    /// 调整角度
    /// </summary>
    public void AdJustRotation()
    {
        //adjust for player rotation

        m_HeroModel.transform.rotation = Quaternion.identity;
    }

    public void ActiveFixedForce(float forceRate)
    {
        isNeedFixedJump = true;
        jumpFixedNumCount = 0;
        JumpForceCount = forceRate;
        //如果是按压强度已经是点，则取消持续加力
        if (JumpForceCount >= 1)
        {
            isNeedFixedJump = false;
        }

        // delayFlag makes the first GetJumpFixedForce call return 0, so the first air update adds
        // no extra force.
        delayFlag = true;

    }
   

    public float GetJumpFixedForce()
    {
        if (delayFlag)
        {
            delayFlag = false;
            return 0;
        }

        //当前按压强度值
        float nowForce = Single<Global>.m_Instance.mGameMain.jumpForceRate;

        float addForceRate = 0;

        //如果当前按压强度大于初始按压强度，则继续添加力
        if (nowForce > JumpForceCount)
        {
            addForceRate = nowForce - JumpForceCount;
            JumpForceCount = nowForce;
        }
        //计算最终添加的力值
        addForceRate *= MaxJumpForce;
        //如果次数满了，则不再继续
        if (++jumpFixedNumCount >= 30 || JumpForceCount >= 1)
        {
            isNeedFixedJump = false;
        }

        return addForceRate;
    }
}
