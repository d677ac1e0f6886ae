/*
 * Standing state: loops the "StandBy" animation on entry and does nothing per frame.
 */
using UnityEngine;

public class HeroStateIdle : HeroStateBase
{
    public HeroStateIdle(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Idle;
    }

    public override void OnEnter(params object[] pParas)
    {
        /// 改英雄动作 acitve待机动作
        m_Hero.ChangeAnimation("StandBy");
    }

    public override void Update(float pDeltaTime)
    {

    }
}
