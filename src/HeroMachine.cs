/*
 * Empty FsmMachine subclass; Hero registers all its states from outside.
 */
using UnityEngine;

/// <summary>
/// 英雄状态机
/// </summary>
public class HeroMachine : FsmMachine
{
    public HeroMachine()
    {
    }

    public override void Init()
    {

    }
}
