/*
 * Base component that owns an FSM, ticks it each frame and passes its state calls through to other
 * code.
 */
using UnityEngine;


public class BaseFSMCom : MonoBehaviour
{
    protected FSM fsm;

    /// <summary>
    /// Subclasses that override Awake must call this, since the wrappers below use fsm without a
    /// null check.
    /// </summary>
    protected virtual void Awake()
    {
        fsm = new FSM();
    }

    protected virtual void Update()
    {
        if (fsm != null)
        {
            // Ticks only once a current or default state has been set.
            if (fsm.GetCurrentState() != null || fsm.GetDefaultState() != null)
            {
                fsm.Update();
            }
        }
    }

    public void ChangeState(BaseState s)
    {
        fsm.ChangeState(s);
    }

    public void StopCurrentState()
    {
        fsm.StopCurrentState();
    }

    public void SetDefaultState(BaseState s)
    {
        fsm.SetDefaultState(s);
    }

    public void SetNextState(BaseState s)
    {
        fsm.SetNextState(s);
    }

    public BaseState GetCurrentState()
    {
        return fsm.GetCurrentState();
    }

    public BaseState GetDefaultState()
    {
        return fsm.GetDefaultState();
    }

    public BaseState GetNextState()
    {
        return fsm.GetNextState();
    }
}
