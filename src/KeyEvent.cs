using UnityEngine;

/// <summary>
/// A key that KeyEventDispatcher hands to its handlers.
/// </summary>
public class KeyEvent
{
    public enum eTypes
    {
        KeyUp,
    }

    public KeyCode Code { get; private set; }
    public eTypes Type { get; private set; }

    public KeyEvent(KeyCode code, eTypes type)
    {
        Code = code;
        Type = type;
    }
}
