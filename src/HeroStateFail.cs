/*
 * Failure state: plays the "over" sound and the "fail" animation once; unlike the dead state it
 * keeps the Rigidbody2D.
 */
using UnityEngine;

public class HeroStateFail : HeroStateBase
{
    public HeroStateFail(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Fail;
    }

    public override void OnEnter(params object[] pParas)
    {
        Single<AudioManager>.m_Instance.AddSound("over");
        m_Hero.ChangeAnimation("fail",false);
    }
}
