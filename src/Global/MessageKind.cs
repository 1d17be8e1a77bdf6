/// <summary>
/// What a message box says: its icon and, for a question, its OK and Cancel buttons.
/// </summary>
public enum MessageKind
{
    Information,
    Success,
    Warning,
    Error,
    Question
}
