/*
 * Finite state machine with states registered by name. ChangeState exits the current state and
 * enters the new one; m_CurState is set before OnEnter, so a state that changes state inside its
 * OnEnter leaves the later state current.
 */
using System.Collections.Generic;

public class FsmMachine
{
    public FsmState m_CurState;
    private Dictionary<string, FsmState> m_StateList = new Dictionary<string, FsmState>();

    public virtual void Init()
    {
    }

    public void Register(string name, FsmState state)
    {
        m_StateList[name] = state;
    }

    public void ChangeState(string name, params object[] pParas)
    {
        if (m_CurState != null)
        {
            m_CurState.OnExit(pParas);
        }
        m_CurState = m_StateList[name];
        m_CurState.OnEnter(pParas);
    }

    public void Update(float pDeltaTime)
    {
        if (m_CurState != null)
        {
            m_CurState.Update(pDeltaTime);
        }
    }
}
