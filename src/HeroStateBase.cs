/*
 * Common fields for hero states: the StateType tag read by Hero.IsState and GetStateName, the
 * owning hero and its machine.
 */
using UnityEngine;

/// <summary>
/// 英雄状态类
/// </summary>
public class HeroStateBase : FsmState
{
    public enum StateType
    {
        Idle = 1,
        Move = 2,
        Jump = 3,
        Air = 4,
        NoMind = 5,
        Dead = 6,
        Win=7,
        Fail=8,

        MaraRun=9,

        HurdleMove=10,
        HurdleJump=11,
        HurdleAir=12,
    }

    public StateType m_StateType;
    public Hero m_Hero;
    public HeroMachine m_Host;
}
