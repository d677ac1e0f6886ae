/*
 * Marathon running: each update maps GetMarathonRunSpeed, clamped to 0..1, to animation speed 4 to
 * 7 and movement 2 to 5 units per second; a rate of 0.5 gives 5.5 and 3.5.
 */
using UnityEngine;

public class HeroStateMaraRun : HeroStateBase
{
    public HeroStateMaraRun(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.MaraRun;
    }

    public override void OnEnter(params object[] pParas)
    {
        //和MaraRun不同的有 速度要调的猛点，动作也要换换
        m_Hero.ChangeAnimation("Run", true, 4f);

    }

    public override void Update(float pDeltaTime)
    {
        //速度开方增加，到后面感觉很乏味，改成线性增加
        float lerpRate = Single<Global>.m_Instance.mGameMain.GetMarathonRunSpeed();
        m_Hero.SetAnimationSpeed(Mathf.Lerp(4f, 7f, lerpRate));
        float speed = Mathf.Lerp(2f, 5f, lerpRate);

        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (speed * pDeltaTime), Space.World);



    }
}
