/*
 * Runs timers driven by a per-frame delta. TimeTaskManager.Update passes the delta to each
 * TimeTask.Run and drops a task once Run reports it finished. A one-shot task calls back once its
 * accumulated time passes the target, while a cool task calls back at each cooldown interval until
 * its total time is reached. Adding a task switches the manager on, and NormalPlay pauses or
 * resumes all tasks at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Timer
{
    public class TimeTask
    {
        public enum TimeTaskType
        {
            eAimTimer,
            eCoolTimer,
        }
        TimeTaskType mType;
        System.Action mCallback;
        System.Action<bool> mCoolDownCallBack;
        float mCurTime;
        float mAimTime;
        float mCoolDown;
        float mCountTime;
        bool mIsFinished;

        public TimeTask(float time, System.Action callback)
        {
            mType = TimeTaskType.eAimTimer;
            mCurTime = 0;
            mAimTime = time;
            mCallback = callback;
            mIsFinished = false;
        }

        public TimeTask(float time, float cooldown, System.Action<bool> callback)
        {
            mType = TimeTaskType.eCoolTimer;
            mCurTime = 0;
            mAimTime = time;
            mCoolDown = cooldown;
            mCoolDownCallBack = callback;
            mIsFinished = false;
        }

        public bool Run(float deltaTime)
        {
            if (mIsFinished)
            {
                return true;
            }
            switch (mType)
            {
                case TimeTaskType.eAimTimer:
                    return AimRun(deltaTime);
                case TimeTaskType.eCoolTimer:
                    return CoolDownRun(deltaTime);
            }
            return true;
        }

        private bool AimRun(float deltaTime)
        {
            mCurTime += deltaTime;
            // The test is strictly greater than: with time 1 and deltas of 0.5, the callback fires
            // on the third frame at 1.5, not on the second at 1.0.
            if (mCurTime > mAimTime)
            {
                mIsFinished = true;
                if (mCallback != null)
                {
                    mCallback();
                }
                return true;
            }
            return false;
        }

        private bool CoolDownRun(float deltaTime)
        {
            mCurTime += deltaTime;
            mCountTime += deltaTime;
            // A task can finish without a callback on that frame. The callback receives true only
            // when the finishing frame also reaches a cooldown boundary.
            if (mCurTime >= mAimTime)
            {
                mIsFinished = true;
            }

            if (mCountTime >= mCoolDown)
            {
                // Subtracting keeps the remainder, so intervals do not drift. With cooldown 1 and
                // deltas of 0.4 the count goes 0.4, 0.8, then 1.2, which calls back and leaves
                // 0.2. At most one callback fires per frame, however large the delta.
                mCountTime -= mCoolDown;
                mCoolDownCallBack(mIsFinished);
            }

            return mIsFinished;
        }

        public void Reset()
        {
            // Reset does not put back a task that the manager has already removed from its list.
            mCurTime = 0;
            mIsFinished = false;
            mCountTime = 0;
        }
    }

}

public class TimeTaskManager : BaseManager<TimeTaskManager>
{
    public override bool Init(params object[] pParas)
    {
        mNormalTimeTask = new List<Timer.TimeTask>();
        mIsNormalRun = false;
        return true;
    }


    List<Timer.TimeTask> mNormalTimeTask;
    bool mIsNormalRun;
    int mIndexId;

    public Timer.TimeTask AddAimTimeTask(float time, System.Action callback)
    {
        Timer.TimeTask tk = new Timer.TimeTask(time, callback);
        mNormalTimeTask.Add(tk);
        mIsNormalRun = true;
        return tk;
    }

    public Timer.TimeTask AddCoolTimeTask(float time, float cool, System.Action<bool> callback)
    {
        Timer.TimeTask tk = new Timer.TimeTask(time, cool, callback);
        mNormalTimeTask.Add(tk);
        mIsNormalRun = true;
        return tk;
    }

    public void Stop(Timer.TimeTask tk)
    {
        // Stopping removes the task without calling its callback.
        if (mNormalTimeTask.Contains(tk))
        {
            mNormalTimeTask.Remove(tk);
        }
    }

    public void NormalPlay(bool isRun)
    {
        mIsNormalRun = isRun;
    }

    public bool CheckIsRunning()
    {
        return mIsNormalRun;
    }

    public void Clear()
    {
        mNormalTimeTask.Clear();
    }

    public override void Update(float SecTime)
    {
        if (!mIsNormalRun)
        {
            return;
        }
        // Runs a copy of the list, since a callback may Clear it or Stop tasks; a task stopped on the
        // way is not run, and a finished one is removed by itself, not by its old index.
        foreach (Timer.TimeTask tk in mNormalTimeTask.ToArray())
        {
            if (mNormalTimeTask.Contains(tk) && tk.Run(SecTime))
            {
                mNormalTimeTask.Remove(tk);
            }
        }
    }

}
