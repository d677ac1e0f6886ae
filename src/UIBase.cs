/*
 * Base class for screens driven by a per-frame Update state machine. OnEnter rebinds the Animator,
 * plays "Enter" from the start and locks the screen. In the Enter state, OnEnterAnimation waits
 * for the clip to reach normalized time 1, or proceeds at once without an Animator, then unlocks,
 * fires the finish callbacks and switches to Run. In the Exit state, the screen waits for the exit
 * clip unless skipping was requested, then settles in Destroy or DontDestroy. The AutoUnlock
 * countdown is ticked at the end of every Update, whatever the state.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;

public class UIBase
{
    public enum UIState
    {
        None,
        Enter,
        Run,
        Exit,
        Destroy,
        DontDestroy,
    }

    public GameObject resource = null;
    public Animator animator = null;
    public bool isNeedJumpEnterAniamtion = false;
    public bool isNeedJumpExitAnimation = false;
    public bool isNeedDestroy = false;
    public bool isExitAniFinish = false;

    //当前界面状态
    public UIState state = UIState.None;
    //回调函数
    public Action callBack = null;
    //是否被锁定
    public bool isLock = false;
    //动画速度
    public float animationSpeed;

    /// <summary>
    /// Close builds the manager key by prefixing "UGUI_", so a name of "Clear" closes "UGUI_Clear".
    /// </summary>
    public string name;
    public string gameanalyticsName;

    public Action EnterFinishCb;
    public Action ExitFinishCb;

    #region 界面加锁计数函数
    private int AllLockCount = 3;
    private int CurLockCount = 0;
    #endregion
    #region 自动解锁
    private float LockTime = 0.0f;
    private bool AutoUnlockFlag = false;
    protected Action autoUnlockCallBack = null;
    /// <summary>
    /// Arms a countdown in seconds. A later call replaces the remaining time.
    /// </summary>
    public void AutoUnlock(float time)
    {
        AutoUnlockFlag = true;
        LockTime = time;
    }
    public void CancelAutoUnlock()
    {
        AutoUnlockFlag = false;
    }
    void AutoUnlockUpdate(float SecTime)
    {
        if (AutoUnlockFlag)
        {
            // Example: AutoUnlock(4) at a steady 60 frames per second unlocks after about 240
            // Updates. The callback runs after the unlock.
            LockTime -= SecTime;
            if (LockTime <= 0)
            {
                UnLock();
                AutoUnlockFlag = false;
                if (autoUnlockCallBack != null)
                {
                    autoUnlockCallBack();
                }
            }
        }
    }
    #endregion
    public virtual void Init() { }


    public virtual void OnEnter(params System.Object[] paras)
    {
        state = UIState.Enter;
        // Rebind resets the Animator to its defaults, so "Enter" always plays from time 0 at the
        // configured animationSpeed.
        animator = resource.GetComponent<Animator>();
        if (animator != null)
        {
            animator.Rebind();
            animator.speed = animationSpeed;
            animator.Play("Enter", 0, 0f);
        }
        Lock();
    }

    public virtual void OnExit(params System.Object[] paras)
    {
        if (isNeedJumpExitAnimation == false)
        {
            Animator a = resource.GetComponent<Animator>();
            if (a != null)
            {
                resource.GetComponent<Animator>().Rebind();
                a.speed = animationSpeed;
                resource.GetComponent<Animator>().Play("Exit", 0, 0f);
            }
        }
        // The screen stays locked until OnExitAnition sees the exit clip finish.
        Lock();
    }

    public virtual void virtualEnter(params System.Object[] paras)
    {
    }

    public virtual void Destroy()
    {
        if (resource != null)
        {
            // The reference is cleared afterwards, so a second call does nothing.
            GameObject.DestroyImmediate(resource);
            resource = null;
        }
    }

    public bool CheckIsLock()
    {
        return isLock;
    }

    public void Lock()
    {
        isLock = true;
        CurLockCount = 0;
    }

    public void UnLock()
    {
        isLock = false;
        CurLockCount = 0;
    }

    /// <summary>
    /// 关闭这个UI
    /// </summary>
    public void Close(bool isJumpAnimation = false, bool isDestroy = false, Action callback = null, float animationSpeed = 1, params System.Object[] paras)
    {
        Single<UGUIManager>.m_Instance.CloseUI("UGUI_" + name, isJumpAnimation, isDestroy, callback, animationSpeed, paras);
    }

    public void OpenBtnSound()
    {
        Single<AudioManager>.m_Instance.AddSound("btn");
    }

    public void OpenInvalidSound()
    {
        Single<AudioManager>.m_Instance.AddSound("invalid");
    }

    public void gameAnalyticsButton(string ButtonName)
    {
        Single<SDKManager>.m_Instance.gameAnalyticsButton(gameanalyticsName, ButtonName);
    }

    public virtual void Update(float SecTime)
    {
        switch (state)
        {
            case UIState.Enter:
                OnEnterAnimation(SecTime);
                break;
            case UIState.Run:
                Run(SecTime);
                break;
            case UIState.Exit:
                // With a skipped exit animation the state settles on the same Update, and neither
                // UnLock nor ExitFinishCb runs here.
                if (isNeedJumpExitAnimation)
                {
                    if (isNeedDestroy)
                    {
                        state = UIState.Destroy;
                    }
                    else
                    {
                        state = UIState.DontDestroy;
                    }
                }
                else
                {
                    if (isExitAniFinish)
                    {
                        if (isNeedDestroy)
                        {
                            state = UIState.Destroy;
                        }
                        else
                        {
                            state = UIState.DontDestroy;
                        }
                    }
                    else
                    {
                        OnExitAnition(SecTime);
                    }
                }
                break;
        }
        AutoUnlockUpdate(SecTime);
    }

    public virtual void OnEnterAnimation(float SecTime)
    {
        Animator a = resource.GetComponent<Animator>();
        if (a == null || resource.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            // Order matters: the state becomes Run and the screen unlocks before EnterFinishCb and
            // callBack fire, so those callbacks see an unlocked screen.
            state = UIState.Run;
            UnLock();
            if (EnterFinishCb != null)
            {
                EnterFinishCb();
            }
            if (callBack != null)
            {
                callBack();
            }
            if (a != null)
            {
                // After entering, the Animator is rebound and switched to the "Update" clip.
                a.Rebind();
                a.Play("Update", 0, 0f);
            }
        }
    }

    public virtual void Run(float SecTime)
    {
        // The default Run drops the state to None, so a screen that doesn't override Run gets a
        // single Run tick. UGUI_Clear overrides it without calling the base, so it keeps running.
        state = UIState.None;
    }

    public virtual void OnExitAnition(float SecTime)
    {
        Animator a = resource.GetComponent<Animator>();
        if (a == null || resource.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            isExitAniFinish = true;
            UnLock();
            if (ExitFinishCb != null)
            {
                ExitFinishCb();
            }
        }
    }

    public virtual void OnApplicationPause(bool isPause)
    {

    }

    public virtual void OnApplicationFocus(bool isFocus)
    {

    }
}
