/*
 * Airborne state for hurdle stages: swaps "Jump" for "fall" once vertical velocity stops rising,
 * and keeps the model moving right at StageManager's hurdleSpeed.
 */
using UnityEngine;

public class HeroStateHurdleAir : HeroStateBase
{

    public bool isFall;

    public HeroStateHurdleAir(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.HurdleAir;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.ChangeAnimation("Jump");
        ///是否下降
        isFall = false;

    }

    public override void Update(float pDeltaTime)
    {

        if (!isFall)
        {
            // isFall makes the switch happen once, so the fall animation is not restarted every
            // frame.
            if (m_Hero.m_Rigidbody.velocity.y <= 0)
            {
                isFall = true;
                m_Hero.ChangeAnimation("fall");
            }
        }


        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (Single<StageManager>.m_Instance.hurdleSpeed * pDeltaTime), Space.World);


    }
}
