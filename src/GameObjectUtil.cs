/*
 * Searches a GameObject hierarchy depth-first for an object by name, optionally returning one of
 * its components, and destroys an object's children. Each MonoBehaviour overload forwards to its
 * GameObject overload.
 */
using UnityEngine;

static class GameObjectUtil {
    public static T FindComponentInChildren<T>(MonoBehaviour mono, string name) {
        return FindComponentInChildren<T>(mono.gameObject, name);
    }

    public static T FindComponentInChildren<T>(GameObject parent, string name) {
        GameObject obj = FindObjectInChildren(parent, name);
        if (obj == null) {
            // When no object has that name, this returns default(T), which is null for reference
            // types, and GetComponent is not called.
            return default(T);
        }
        return obj.GetComponent<T>();
    }

    public static GameObject FindObjectInChildren(MonoBehaviour mono, string name) {
        return FindObjectInChildren(mono.gameObject, name);
    }

    public static GameObject FindObjectInChildren(GameObject parent, string name) {
        // Only the starting object is compared case-sensitively; descendants are compared after
        // ToLower, so searching "Panel" finds a child named "panel".
        if (parent == null || parent.name == name)
            return parent;
        for (int i = 0; i < parent.transform.childCount; i++) {
            Transform childTransform = parent.transform.GetChild(i);
            GameObject child = childTransform.gameObject;
            if (child.name.ToLower() == name.ToLower())
                return child;
            // A child's whole subtree is searched before its next sibling.
            var target = FindObjectInChildren(child, name);
            if (target)
                return target;
        }
        return null;
    }

    /// <summary>
    /// 削除
    /// </summary>
    public static void RemoveChildren(MonoBehaviour mono) {
        if (mono == null) {
            return;
        }
        RemoveChildren(mono.gameObject);
    }

    /// <summary>
    /// 削除
    /// </summary>
    public static void RemoveChildren(GameObject parent) {
        if (parent == null) {
            return;
        }
        for (int i = parent.transform.childCount - 1; 0 <= i; --i) {
            Transform child = parent.transform.GetChild(i);
            // Destroy takes effect at frame end, so the detach below is what empties childCount at
            // once.
            UnityEngine.Object.Destroy(child.gameObject);
        }

        // 子供を放す
        parent.transform.DetachChildren();
    }
}
