/*
 * Passing messages on the view UGUI/UGUI_Tips (a Text named "text"), shown over the UI under
 * Canvas. Add shows a message for the given seconds; while one shows, the next waits its turn,
 * unless isImmediately replaces it at once and drops the waiting ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsManager : BaseManager<TipsManager>
{
    private GameObject m_TipsObj;
    private Text m_Text;
    private float m_LeftTime;
    private Queue<KeyValuePair<string, float>> m_WaitList;

    public override bool Init(params object[] pParas)
    {
        m_TipsObj = Object.Instantiate(Resources.Load("UGUI/UGUI_Tips") as GameObject);
        m_TipsObj.SetParent(GameObject.Find("Canvas"));
        m_Text = m_TipsObj.ExtFindChild("text").GetComponent<Text>();
        m_TipsObj.SetActive(false);
        m_WaitList = new Queue<KeyValuePair<string, float>>();
        return true;
    }

    public void Add(string text, float time, bool isImmediately = false)
    {
        if (isImmediately)
        {
            m_WaitList.Clear();
            Show(text, time);
        }
        else if (m_TipsObj.activeSelf)
        {
            m_WaitList.Enqueue(new KeyValuePair<string, float>(text, time));
        }
        else
        {
            Show(text, time);
        }
    }

    public override void Update(float SecTime)
    {
        if (!m_TipsObj.activeSelf)
        {
            return;
        }
        m_LeftTime -= SecTime;
        if (m_LeftTime <= 0)
        {
            if (m_WaitList.Count > 0)
            {
                KeyValuePair<string, float> next = m_WaitList.Dequeue();
                Show(next.Key, next.Value);
            }
            else
            {
                m_TipsObj.SetActive(false);
            }
        }
    }

    private void Show(string text, float time)
    {
        m_Text.text = text;
        m_LeftTime = time;
        m_TipsObj.SetActive(true);
        m_TipsObj.transform.SetAsLastSibling();
    }
}
