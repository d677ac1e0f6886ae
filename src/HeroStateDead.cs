/*
 * Death state: plays the "over" sound and a one-shot "death" animation, then destroys the hero's
 * Rigidbody2D so physics stops moving the body.
 */
using UnityEngine;

public class HeroStateDead : HeroStateBase
{
    public HeroStateDead(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Dead;
    }

    public override void OnEnter(params object[] pParas)
    {
        //换动画
        Single<AudioManager>.m_Instance.AddSound("over");
        m_Hero.ChangeAnimation("death",false);
        GameObject.Destroy(m_Hero.m_Rigidbody);
    }
}
