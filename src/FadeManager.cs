/*
 * Screen fade on the view UGUI/UGUI_Fade (a full-screen Image) under Canvas. StartFade darkens
 * the screen over the first half of the time, calls onCovered, clears it over the second half
 * and calls onClear.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : BaseManager<FadeManager>
{
    private GameObject m_FadeObj;
    private Image m_Image;
    /// <summary>
    /// One timer serves both halves of the fade. It first runs forward from 0 to 1 over time * 0.5
    /// seconds, then runs in reverse. For example, StartFade(1f, …) darkens for 0.5 s and clears
    /// for 0.5 s.
    /// </summary>
    private clTimerBetweenValue m_Tbv;
    /// <summary>
    /// False while darkening and true while clearing. Update uses it to choose the direction of the
    /// timer.
    /// </summary>
    private bool m_IsCovered;
    private Action m_OnCovered;
    private Action m_OnClear;

    public override bool Init(params object[] pParas)
    {
        // Init needs a GameObject named "Canvas" in the scene. SetParent keeps the view's local
        // layout under it.
        m_FadeObj = UnityEngine.Object.Instantiate(Resources.Load("UGUI/UGUI_Fade") as GameObject);
        m_FadeObj.SetParent(GameObject.Find("Canvas"));
        m_Image = m_FadeObj.GetComponent<Image>();
        m_FadeObj.SetActive(false);
        return true;
    }

    public void StartFade(float time, Action onCovered, Action onClear)
    {
        m_Tbv = new clTimerBetweenValue(time * 0.5f, 0f, 1f);
        m_IsCovered = false;
        m_OnCovered = onCovered;
        m_OnClear = onClear;
        // The view starts transparent, so the first shown frame does not carry the alpha the last
        // fade ended on.
        SetAlpha(0f);
        m_FadeObj.SetActive(true);
        // As the last sibling, the fade draws above the other UI under Canvas.
        m_FadeObj.transform.SetAsLastSibling();
    }

    public override void Update(float SecTime)
    {
        // An inactive view means no fade is running. Calling StartFade during a fade restarts it
        // from transparent.
        if (!m_FadeObj.activeSelf)
        {
            return;
        }
        if (!m_IsCovered)
        {
            SetAlpha(m_Tbv.fRun(SecTime));
            if (m_Tbv.mbIsFinished)
            {
                m_IsCovered = true;
                // The timer is reset here, so the clearing half starts over on the next frames
                // instead of finishing at once.
                m_Tbv.reset();
                if (m_OnCovered != null)
                {
                    m_OnCovered();
                }
            }
        }
        else
        {
            SetAlpha(m_Tbv.fRunReverse(SecTime));
            if (m_Tbv.mbIsFinished)
            {
                m_FadeObj.SetActive(false);
                if (m_OnClear != null)
                {
                    m_OnClear();
                }
            }
        }
    }

    private void SetAlpha(float alpha)
    {
        Color c = m_Image.color;
        c.a = alpha;
        m_Image.color = c;
    }
}
