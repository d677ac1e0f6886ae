/*
 * Gives Image and RawImage buttons a short press flash. Each registered graphic gets a Unit that
 * fades its color from white to light grey and back, then restores white. Update must be called
 * each frame with the elapsed time; it advances every Unit and removes those that have finished or
 * whose object is gone or inactive. Registering a graphic that is already flashing restarts its
 * flash instead of adding a second one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ButtonManager : BaseManager<ButtonManager>
{

    public override bool Init(params object[] pParas)
    {
        imageList = new Dictionary<Image, Unit>();
        rawList = new Dictionary<RawImage, Unit>();
        return true;
    }

    Dictionary<Image, Unit> imageList;
    Dictionary<RawImage, Unit> rawList;

    public void AddButtonClickEffect(Image img)
    {
        if (imageList.ContainsKey(img))
        {
            // Restarting sets the color back to white and returns the fade to its start.
            imageList[img].Reset();
        }
        else
        {
            imageList.Add(img, new Unit(img));
        }
    }

    public void AddButtonClickEffect(RawImage img)
    {
        if (rawList.ContainsKey(img))
        {
            rawList[img].Reset();
        }
        else
        {
            rawList.Add(img, new Unit(img));
        }
    }
    

    public override void Update(float SecTime)
    {
        // The keys are copied so that finished entries can be removed from the dictionary inside
        // the loop.
        List<Image> imgTempList = new List<Image>(imageList.Keys);
        int i;
        for (i = 0; i < imgTempList.Count; i++)
        {
            if (imageList[imgTempList[i]].Run(SecTime))
            {
                // Release sets the color back to beginColor before the entry is dropped.
                imageList[imgTempList[i]].Release();
                imageList.Remove(imgTempList[i]);
            }
        }
        List<RawImage> rawTempList = new List<RawImage>(rawList.Keys);
        for (i = 0; i < rawTempList.Count; i++)
        {
            if (rawList[rawTempList[i]].Run(SecTime))
            {
                rawList[rawTempList[i]].Release();
                rawList.Remove(rawTempList[i]);
            }
        }
    }

    public class Unit
    {
        enum state
        {
            Enter,
            Exit,
            Finish,
        }
        state st;
        enum type
        {
            Image,
            RawImage
        }
        type tp;
        public Image img;
        public RawImage raw;
        /// <summary>
        /// Supplies the Lerp factor for both halves of the flash: fRun drives the fade toward
        /// endColor, and after reset, fRunReverse drives it back.
        /// </summary>
        public clTimerBetweenValue tbv;
        public Color beginColor;
        public Color endColor;

        public Unit(Image _img)
        {
            st = state.Enter;
            tp = type.Image;
            img = _img;
            tbv = new clTimerBetweenValue(0.1f, 0, 1, false);
            beginColor = Color.white;
            endColor = new Color(0.8f, 0.8f, 0.8f);
            img.color = beginColor;
        }

        public Unit(RawImage _img)
        {
            // st is not set here, but an enum field defaults to its first member, so this Unit
            // also starts in Enter.
            tp = type.RawImage;
            raw = _img;
            tbv = new clTimerBetweenValue(0.1f, 0, 1, false);
            beginColor = Color.white;
            endColor = new Color(0.8f, 0.8f, 0.8f);
            raw.color = beginColor;
        }

        public bool Run(float _SecTime)
        {
            // A destroyed or hidden graphic counts as done at once, so the manager drops it on
            // that frame. The != null check relies on Unity treating destroyed objects as null.
            if (!CheckIsActive())
            {
                return true;
            }
            switch (st)
            {
                case state.Enter:
                    Enter(_SecTime);
                    break;
                case state.Exit:
                    Exit(_SecTime);
                    break;
            }
            // In the Finish state the switch does nothing, and Run keeps returning true.
            return st == state.Finish;
        }

        bool CheckIsActive()
        {
            switch (tp)
            {
                case type.Image:
                    return img != null && img.gameObject.activeSelf;
                case type.RawImage:
                    return raw != null && raw.gameObject.activeSelf;
            }
            return false;
        }

        void Enter(float _SecTime)
        {
            switch (tp)
            {
                case type.Image:
                    img.color = Color.Lerp(beginColor, endColor, tbv.fRun(_SecTime));
                    break;
                case type.RawImage:
                    raw.color = Color.Lerp(beginColor, endColor, tbv.fRun(_SecTime));
                    break;
            }
            if (tbv.mbIsFinished)
            {
                // The timer is reset so the same timer can drive the return fade.
                tbv.reset();
                st = state.Exit;
            }
        }

        void Exit(float _SecTime)
        {
            switch (tp)
            {
                case type.Image:
                    img.color = Color.Lerp(beginColor, endColor, tbv.fRunReverse(_SecTime));
                    break;
                case type.RawImage:
                    raw.color = Color.Lerp(beginColor, endColor, tbv.fRunReverse(_SecTime));
                    break;
            }
            if (tbv.mbIsFinished)
            {
                // Finish is reached on the frame the reverse fade completes; the manager then
                // calls Release and removes the entry.
                st = state.Finish;
            }
        }

        public void Release()
        {
            switch (tp)
            {
                case type.Image:
                    if (img != null)
                    {
                        img.color = beginColor;
                    }
                    break;
                case type.RawImage:
                    if (raw != null)
                    {
                        raw.color = beginColor;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the Unit to the start of the press flash: white color, Enter state and a fresh
        /// timer.
        /// </summary>
        public void Reset()
        {
            switch (tp)
            {
                case type.Image:
                    img.color = beginColor;
                    break;
                case type.RawImage:
                    raw.color = beginColor;
                    break;
            }
            st = state.Enter;
            tbv.reset();
        }
    }

}
