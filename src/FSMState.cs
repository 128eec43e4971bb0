/// <summary>
/// The hooks of one state, each given the owner: Enter on entry, Execute on every update, and Exit
/// on leaving.
/// </summary>
public abstract class FSMState<T>
{
    public abstract void Enter(T owner);

    public abstract void Execute(T owner);

    public abstract void Exit(T owner);
}
