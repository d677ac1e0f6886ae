/*
 * Base of the game's singleton managers: Init with optional parameters and Update with the
 * elapsed seconds, both overridden where a manager needs them.
 */
using UnityEngine;

public class BaseManager<T> : Single<T> where T : new()
{
    public virtual bool Init(params object[] pParas)
    {
        return true;
    }

    public virtual void Update(float SecTime)
    {
    }

    /// <summary>
    /// 切换场景时不销毁
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
        Object.DontDestroyOnLoad(target);
    }
}
