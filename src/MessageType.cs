/// <summary>
/// The kinds of message; plain text is the only one.
/// </summary>
public enum MessageType
{
    eOnlyText
}
