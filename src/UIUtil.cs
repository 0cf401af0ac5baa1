using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows, hides and enables UI objects, and finds dialogs while they are hidden.
/// </summary>
public static class UIUtil
{
    /// <summary>
    /// The first T in the scene, active or not (FindObjectOfType only sees active objects).
    /// </summary>
    public static T FindDialog<T>() where T : Component
    {
        T[] found = Resources.FindObjectsOfTypeAll<T>();
        return (found.Length > 0) ? found[0] : null;
    }

    public static void SetVisible(Component component, bool on)
    {
        if (component == null)
        {
            return;
        }
        SetVisible(component.gameObject, on);
    }

    public static void SetVisible(GameObject gameObject, bool on)
    {
        if (gameObject == null)
        {
            return;
        }
        gameObject.SetActive(on);
    }

    public static bool IsVisible(Component component)
    {
        return (component != null) && component.gameObject.activeSelf;
    }

    public static void ToggleVisible(Component component)
    {
        SetVisible(component, !IsVisible(component));
    }

    public static void SetEnable(Component component, bool enable)
    {
        if (component == null)
        {
            return;
        }
        SetEnable(component.gameObject, enable);
    }

    /// <summary>
    /// Makes every button on and under the object take taps or not, hidden ones included.
    /// </summary>
    public static void SetEnable(GameObject gameObject, bool enable)
    {
        if (gameObject == null)
        {
            return;
        }
        foreach (Selectable selectable in gameObject.GetComponentsInChildren<Selectable>(true))
        {
            selectable.interactable = enable;
        }
    }
}
