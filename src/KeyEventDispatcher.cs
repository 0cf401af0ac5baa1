using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene object that calls the registered handlers of the keys that went up this frame.
/// </summary>
public class KeyEventDispatcher : MonoBehaviour
{
    public delegate void Handler(KeyEvent key);

    /// <summary>
    /// Made here, not in Awake, since scene scripts register from their own Awake, which may run
    /// first.
    /// </summary>
    private List<KeyValuePair<KeyEvent, Handler>> m_handlers = new List<KeyValuePair<KeyEvent, Handler>>();

    public void Register(KeyCode code, KeyEvent.eTypes type, Handler handler)
    {
        m_handlers.Add(new KeyValuePair<KeyEvent, Handler>(new KeyEvent(code, type), handler));
    }

    void Update()
    {
        // A copy, so a handler may register more keys.
        var handlers = m_handlers.ToArray();
        foreach (var pair in handlers)
        {
            KeyEvent key = pair.Key;
            if (key.Type == KeyEvent.eTypes.KeyUp && Input.GetKeyUp(key.Code))
            {
                pair.Value(key);
            }
        }
    }
}
