using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A touch that began this frame.
/// </summary>
public class FingerTouch
{
    private FingerTouch()
    {
    }

    /// <summary>
    /// The touches that began this frame; without any, a press of the left mouse button counts
    /// as one.
    /// </summary>
    public static List<FingerTouch> Get()
    {
        List<FingerTouch> touches = new List<FingerTouch>();

        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                touches.Add(new FingerTouch());
            }
        }

        if (touches.Count == 0 && Input.GetMouseButtonDown(0))
        {
            touches.Add(new FingerTouch());
        }

        return touches;
    }
}
