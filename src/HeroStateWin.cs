/*
 * Victory state: loops the "win" animation at normal speed on entry.
 */
using UnityEngine;

public class HeroStateWin : HeroStateBase
{
    public HeroStateWin(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Win;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.ChangeAnimation("win",true,1f);
    }
}
