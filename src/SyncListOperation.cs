/// <summary>
/// Byte-sized codes for the kind of change made to a synchronized list.
/// </summary>
public enum SyncListOperation : byte
{
    OP_ADD = 0,
    OP_CLEAR,
    OP_INSERT,
    OP_REMOVE,
    OP_REMOVEAT,
    OP_SET,
    OP_DIRTY
}
