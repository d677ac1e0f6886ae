/*
 * Base for game modes: four no-op virtual hooks and the owning GameMain.
 */
using UnityEngine;

public class ModeBase
{
	public virtual void Update()
	{
		
	}
	
	public virtual void Reset()
	{
		
	}
	
	public virtual void Realease()
	{
		
	}

    public virtual void ActiveGame()
    {
		
    }
	
	public GameMain gameMain;
}
