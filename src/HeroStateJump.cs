/*
 * Ground jump: turns the press rate into an upward force, then passes straight to the air state.
 */
using UnityEngine;

public class HeroStateJump : HeroStateBase
{

    public float minHeight;

    public float maxHeight;

    public HeroStateJump(Hero _hero, HeroMachine _host,float min,float max)
    {
        minHeight = min;
        maxHeight = max;
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Jump;
    }

    public override void OnEnter(params object[] pParas)
    {
        float pForceRate = (float)pParas[0];

        // pParas[0] must be a boxed float; rate 0 gives minHeight, and 1 or more gives maxHeight
        // because Lerp clamps.
        float height = Mathf.Lerp(minHeight, maxHeight, pForceRate);
        //跳跃时需要强行把之前的速度勫0

        m_Hero.m_Rigidbody.velocity = Vector2.zero;
        m_Hero.m_Rigidbody.AddForce(Vector2.up * height);

        m_Hero.ChangeState("air");

        if (m_Hero.land != null)
        {
            m_Hero.land.moveGroundCooler = 10;
            m_Hero.land = null;
        }

        m_Hero.ActiveFixedForce(pForceRate);

        Single<StageManager>.m_Instance.SetJumpCooler();
    }

    public override void Update(float pDeltaTime)
    {

    }
}
