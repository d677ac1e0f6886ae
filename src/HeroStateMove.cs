/*
 * Normal running: loops "Run" and moves the model right in world space at speed, 3.5 units per
 * second by default.
 */
using UnityEngine;

public class HeroStateMove : HeroStateBase
{
    public float speed = 3.5f;

    public HeroStateMove(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Move;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.ChangeAnimation("Run");

    }

    public override void Update(float pDeltaTime)
    {
        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (speed * pDeltaTime), Space.World);


    }
}
