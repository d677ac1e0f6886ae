/*
 * Passive state that only sets the hero upright on entry, with no animation change or movement.
 */
using UnityEngine;

public class HeroStateNoMind : HeroStateBase
{
    public HeroStateNoMind(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.NoMind;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.AdJustRotation();
    }
}
