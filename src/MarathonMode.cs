/*
 * Marathon-mode hooks: update, reset and release forward to StageManager's marathon methods, while
 * activation reuses the shared BeginGame call.
 */
using System;
using UnityEngine;

public class MarathonMode : ModeBase
{
    public MarathonMode(GameMain _gameMain)
    {
        gameMain = _gameMain;
    }

    public override void Update()
    {
        Single<StageManager>.m_Instance.MarathonUpdate();
    }

    public override void Reset()
    {
        Single<StageManager>.m_Instance.MarathonReset();
    }

    public override void Realease()
    {
        Single<StageManager>.m_Instance.MarathonRealse();
    }
    public override void ActiveGame()
    {
        Single<StageManager>.m_Instance.BeginGame();
    }
}
