/*
 * Frame animation on a SpriteRenderer: named motions, each a list of sprite names (taken from
 * SpriteManager) played over a total time, looping or ending with a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Motions must be added with AddMotion before ChangeMotion names them, because an unknown name
    /// throws KeyNotFoundException. Run must be called every frame with the elapsed seconds.
    /// </summary>
    public class SRAnimationAgent
    {
        private class Motion
        {
            public Sprite[] frames;
            public float time;
            public bool isLoop;
            public Action endCallBack;
        }

        private SpriteRenderer m_Sr;
        private Dictionary<string, Motion> m_MotionList = new Dictionary<string, Motion>();
        private Motion m_CurMotion;
        /// <summary>
        /// Seconds since the current motion started. For a looping motion it is kept below the
        /// motion's time.
        /// </summary>
        private float m_CurTime;

        public SRAnimationAgent(SpriteRenderer sr)
        {
            m_Sr = sr;
        }

        public void AddMotion(string name, string[] spriteNames, float time, bool isLoop, Action endCallBack = null)
        {
            Motion motion = new Motion();
            motion.frames = new Sprite[spriteNames.Length];
            for (int i = 0; i < spriteNames.Length; i++)
            {
                // Sprites are looked up once, when the motion is added, not on every frame.
                motion.frames[i] = Single<SpriteManager>.m_Instance.GetSpriteByName(spriteNames[i]);
            }
            motion.time = time;
            motion.isLoop = isLoop;
            motion.endCallBack = endCallBack;
            // Adding a motion under a name that already exists replaces the old one.
            m_MotionList[name] = motion;
        }

        public void ChangeMotion(string name)
        {
            m_CurMotion = m_MotionList[name];
            m_CurTime = 0;
            // The first frame shows at once. A motion with no sprites throws here.
            m_Sr.sprite = m_CurMotion.frames[0];
        }

        public void Run(float SecTime)
        {
            if (m_CurMotion == null)
            {
                return;
            }
            m_CurTime += SecTime;
            if (m_CurTime >= m_CurMotion.time)
            {
                if (!m_CurMotion.isLoop)
                {
                    // m_CurMotion is cleared before the callback, so a ChangeMotion call inside
                    // the callback stays in effect.
                    Motion ended = m_CurMotion;
                    m_CurMotion = null;
                    m_Sr.sprite = ended.frames[ended.frames.Length - 1];
                    if (ended.endCallBack != null)
                    {
                        ended.endCallBack();
                    }
                    return;
                }
                // The modulo keeps the overshoot. For example, with a time of 1 s, m_CurTime of
                // 1.1 becomes 0.1.
                m_CurTime %= m_CurMotion.time;
            }
            // Time is mapped to a frame index. For example, 4 frames over 1 s at 0.6 s gives 2.4,
            // which becomes frame 2. Min keeps rounding from reaching the frame count.
            int index = (int)(m_CurTime / m_CurMotion.time * m_CurMotion.frames.Length);
            m_Sr.sprite = m_CurMotion.frames[Mathf.Min(index, m_CurMotion.frames.Length - 1)];
        }
    }
}
