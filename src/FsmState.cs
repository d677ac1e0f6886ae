/*
 * One state of an FsmMachine: OnEnter gets the parameters given to ChangeState, Update runs each
 * frame while the state is current.
 */
public class FsmState
{
    public virtual void OnEnter(params object[] pParas)
    {
    }

    public virtual void OnExit(params object[] pParas)
    {
    }

    public virtual void Update(float pDeltaTime)
    {
    }
}
