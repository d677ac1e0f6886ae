/*
 * Launches the hero on hurdle stages and immediately hands over to hurdleAir.
 */
using UnityEngine;

public class HeroStateHurdleJump : HeroStateBase
{

    public float minHeight;

    public float maxHeight;

    public HeroStateHurdleJump(Hero _hero, HeroMachine _host, float min, float max)
    {
        minHeight = min;
        maxHeight = max;
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.HurdleJump;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.ChangeAnimation("Jump");

        // pParas[0] must be a boxed float; Lerp clamps it to 0..1, so with min 300, max 600 and
        // rate 0.5 the force is 450.
        float height = Mathf.Lerp(minHeight, maxHeight, (float)pParas[0]);

        // Existing velocity is kept here, unlike HeroStateJump, which zeroes it first.
        m_Hero.m_Rigidbody.AddForce(Vector2.up * height);

        m_Hero.ChangeState("hurdleAir");

        Single<StageManager>.m_Instance.SetJumpCooler();

    }

    public override void Update(float pDeltaTime)
    {
        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (Single<StageManager>.m_Instance.hurdleSpeed * pDeltaTime), Space.World);
    }
}
