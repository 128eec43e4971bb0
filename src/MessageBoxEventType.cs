/// <summary>
/// The two outcomes of a message box: OK or cancel.
/// </summary>
public enum MessageBoxEventType
{
    eOk,
    eCancel
}
