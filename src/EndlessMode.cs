/*
 * Endless-mode hooks: update, reset and release forward to StageManager's endless methods, and
 * activation calls the shared BeginGame.
 */
using System;
using UnityEngine;

public class EndlessMode : ModeBase
{
	public EndlessMode(GameMain _gameMain)
	{
		gameMain = _gameMain;
	}
	
	public override void Update()
	{
		Single<StageManager>.m_Instance.EndlessUpdate();
	}
	
	public override void Reset()
	{
		Single<StageManager>.m_Instance.EndlessReset();
	}
	
	public override void Realease()
	{
		Single<StageManager>.m_Instance.EndlessRealease();
	}

    public override void ActiveGame()
    {
        Single<StageManager>.m_Instance.BeginGame();
    }
}
