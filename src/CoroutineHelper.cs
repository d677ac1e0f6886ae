/*
 * Runs coroutines for code that is not a MonoBehaviour, on a GameObject it creates the first
 * time Instance is read.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoroutineHelper : MonoBehaviour
{
    private static CoroutineHelper m_Instance;

    public static CoroutineHelper Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("CoroutineHelper");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<CoroutineHelper>();
            }
            return m_Instance;
        }
    }

    public Coroutine Begin(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }

    /// <summary>
    /// 延迟frameCount帧后执行
    /// </summary>
    public void DelayRunByFrame(int frameCount, Action action)
    {
        StartCoroutine(_DelayRunByFrame(frameCount, action));
    }

    private IEnumerator _DelayRunByFrame(int frameCount, Action action)
    {
        for (int i = 0; i < frameCount; i++)
        {
            yield return null;
        }
        action();
    }
}
