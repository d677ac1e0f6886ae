/*
 * Stage-mode hooks: the per-frame update runs GameMain.StageModeUpdate directly, while reset,
 * release and activation go through StageManager.
 */
using System;
using UnityEngine;

public class StageMode : ModeBase
{
	public StageMode(GameMain _gameMain)
	{
		gameMain = _gameMain;
	}
	
	public override void Update()
	{
		gameMain.StageModeUpdate();
	}
	
	public override void Reset()
	{
		Single<StageManager>.m_Instance.StageModeReset();
	}
	
	public override void Realease()
	{
		Single<StageManager>.m_Instance.Release();
	}

    public override void ActiveGame()
    {
        Single<StageManager>.m_Instance.BeginGame();
    }
}
