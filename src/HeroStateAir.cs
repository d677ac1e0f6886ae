/*
 * Airborne state after a normal jump: plays "Jump", swaps to "fall" once vertical velocity stops
 * rising, adds the hero's extra hold-to-jump force while isNeedFixedJump is set, and drifts the
 * model right when the game allows forward motion.
 */
using UnityEngine;

public class HeroStateAir : HeroStateBase
{

    public bool isFall;
    public float minHeight;
    public float maxHeight;
    public float speed = 3.5f;

    public HeroStateAir(Hero _hero, HeroMachine _host, float min, float max)
    {
        minHeight = min;
        maxHeight = max;
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Air;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.ChangeAnimation("Jump");
        ///是否下降
        isFall = false;
    }

    public override void OnExit(params object[] pParas)
    {
        // Clearing the flag on exit stops leftover hold force from applying in the next state.
        m_Hero.isNeedFixedJump = false;
    }

    public override void Update(float pDeltaTime)
    {
        if (m_Hero.isNeedFixedJump)
        {
            float fixedForce = m_Hero.GetJumpFixedForce();
            m_Hero.m_Rigidbody.AddForce(Vector2.up * fixedForce);
        }

        if (!isFall)
        {
            // Zero counts too, so the apex itself starts the fall; isFall keeps the animation from
            // restarting every frame.
            if (m_Hero.m_Rigidbody.velocity.y <= 0)
            {
                isFall = true;
                m_Hero.ChangeAnimation("fall");
            }
        }

        if (Single<Global>.m_Instance.mGameMain.JudgeIsCouldForwardMove())
        {
            ///空中向前加力
            m_Hero.m_Rigidbody.AddForce(Vector2.up * 3);

            m_Hero.m_HeroModel.transform.Translate(Vector2.right * (speed * pDeltaTime), Space.World);

        }
        ///保持水平
        m_Hero.AdJustRotation();

    }
}
