/*
 * Hurdle-mode hooks: update, reset and release forward to StageManager's hurdle methods, and
 * activation calls HurdleBeginGame instead of the shared BeginGame.
 */
using System;
using UnityEngine;

public class HurdleMode : ModeBase
{
    public HurdleMode(GameMain _gameMain)
    {
        gameMain = _gameMain;
    }

    public override void Update()
    {
        Single<StageManager>.m_Instance.HurdleUpdate();
    }

    public override void Reset()
    {
        Single<StageManager>.m_Instance.HurdleReset();
    }

    public override void Realease()
    {
        Single<StageManager>.m_Instance.HurdleRealease();
    }

    public override void ActiveGame()
    {
        Single<StageManager>.m_Instance.HurdleBeginGame();
    }
}
