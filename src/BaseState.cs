/// <summary>
/// State contract: FSM calls Enter on switch-in, Execute per Update, Exit on leave.
/// </summary>
public abstract class BaseState
{
	public abstract void Enter();
	public abstract void Execute();
	public abstract void Exit();
}
