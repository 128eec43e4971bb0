/// <summary>
/// Holds one current state for an owner. Configure sets and enters the first state and must come
/// before Update or ChangeState. Update executes the current state, and ChangeState exits the old
/// state before entering the new one.
/// </summary>
public class FiniteStateMachine<T>
{
    private T owner;
    private FSMState<T> curState;

    public void Configure(T owner, FSMState<T> first)
    {
        this.owner = owner;
        curState = first;
        curState.Enter(owner);
    }

    public void Update()
    {
        curState.Execute(owner);
    }

    public void ChangeState(FSMState<T> state)
    {
        curState.Exit(owner);
        curState = state;
        curState.Enter(owner);
    }

    public FSMState<T> GetCurState()
    {
        return curState;
    }
}
