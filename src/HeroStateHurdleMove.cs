/*
 * Hurdle running state: loops "Run" at four times normal speed and moves the model right each
 * update by StageManager's hurdleSpeed times the frame time.
 */
using UnityEngine;

public class HeroStateHurdleMove : HeroStateBase
{
    public HeroStateHurdleMove(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.HurdleMove;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.ChangeAnimation("Run", true, 4f);
        
    }

    public override void Update(float pDeltaTime)
    {
        m_Hero.m_HeroModel.transform.Translate(Vector2.right*(Single<StageManager>.m_Instance.hurdleSpeed*pDeltaTime),Space.World);
    }
}
