using UnityEngine;

/// <summary>
/// Shows a message box above the field in the inspector.
/// </summary>
public class InfoboxAttribute : PropertyAttribute
{
    public enum MessageType
    {
        None,
        Info,
        Error,
    }

    public InfoboxAttribute(string message, MessageType type = MessageType.Info)
    {
    }
}
