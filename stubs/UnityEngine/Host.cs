// Stand-in for the Unity player itself: the host's calls (scenes, prefabs, frames, input) and the life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class Host
    {
        public const float FrameSeconds = 0.02f;

        public static bool Echo;
        public static List<string> Log { get; } = new List<string>();
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitRequested { get; internal set; }
        public static string SceneName { get; private set; }

        internal static bool Building { get; private set; }
        internal static int Frame { get; private set; }

        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly List<GameObject> s_objects = new List<GameObject>();   // every object, in creation order
        static readonly HashSet<GameObject> s_kept = new HashSet<GameObject>();
        static readonly List<UnityEngine.Object> s_destroyQueue = new List<UnityEngine.Object>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static string s_pendingScene;

        public static void Write(string line)
        {
            Log.Add(line);
            if (Echo)
            {
                Console.WriteLine(line);
            }
        }

        public static void Reset()
        {
            // A tear-down, not a Unity event: the objects go without OnDisable / OnDestroy.
            foreach (var obj in s_objects.ToArray())
            {
                if (!obj.m_asset && obj.transform.parent == null)
                {
                    Forget(obj);
                }
            }
            s_destroyQueue.Clear();
            s_coroutines.Clear();
            s_kept.Clear();
            s_pendingScene = null;
            SceneName = null;
            Building = false;
            Frame = 0;
            Input.Clear();
            Log.Clear();
            QuitRequested = false;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityEngine.Random.InitState(0);
            UnityEngine.Social.ResetStandIn();
            UnityEngine.Advertisements.Advertisement.ResetStandIn();
            StandIn.Store.ResetStandIn();
        }

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        public static GameObject NewPrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.m_asset = true;
            return prefab;
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            s_prefabs[path] = prefab;
        }

        internal static GameObject FindPrefab(string path)
        {
            GameObject prefab;
            s_prefabs.TryGetValue(path, out prefab);
            return prefab;
        }

        public static void LoadScene(string name)
        {
            s_pendingScene = name;
            EndOfFrame();
        }

        internal static void RequestScene(string name)
        {
            s_pendingScene = name;
        }

        /// <summary>
        /// Each step runs Start, then FixedUpdate exactly once, then Update, then the coroutines.
        /// Unity can run FixedUpdate zero or several times in a frame, and a step here calls no
        /// LateUpdate.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; ++i)
            {
                ++Frame;
                Input.BeginFrame();
                foreach (var b in LiveBehaviours())
                {
                    if (b.m_live && !b.m_started)
                    {
                        b.m_started = true;
                        Call(b, "Start");
                    }
                }
                foreach (var b in LiveBehaviours())
                {
                    if (b.m_live && b.m_started)
                    {
                        Call(b, "FixedUpdate");
                    }
                }
                foreach (var b in LiveBehaviours())
                {
                    if (b.m_live && b.m_started)
                    {
                        Call(b, "Update");
                    }
                }
                RunCoroutines();
                EndOfFrame();
                Input.EndFrame();
            }
        }

        public static void Run(float seconds)
        {
            Step((int)Math.Ceiling((decimal)seconds / (decimal)FrameSeconds));
        }

        public static void Seed(int seed)
        {
            UnityEngine.Random.InitState(seed);
        }

        public static void KeyUp(KeyCode code)
        {
            Input.PendingKeys.Add(code);
        }

        public static void Tap(Vector2 position)
        {
            Input.PendingTap = position;
        }

        /// <summary>
        /// A click calls onClick directly, with no EventSystem or raycast as in Unity, so an object
        /// lying over the button does not block it.
        /// </summary>
        public static bool Click(GameObject target)
        {
            var button = target == null ? null : target.GetComponent<Button>();
            if (button == null || !target.activeInHierarchy || !button.enabled || !button.interactable)
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        public static void PointerDown(GameObject target, Vector2 position)
        {
            Fire(target, EventTriggerType.PointerDown, position);
        }

        public static void PointerUp(GameObject target, Vector2 position)
        {
            Fire(target, EventTriggerType.PointerUp, position);
        }

        static void Fire(GameObject target, EventTriggerType type, Vector2 position)
        {
            var trigger = target == null ? null : target.GetComponent<EventTrigger>();
            if (trigger == null || !target.activeInHierarchy)
            {
                return;
            }
            var data = new PointerEventData();
            data.position = position;
            foreach (var entry in trigger.triggers.ToArray())
            {
                if (entry.eventID == type)
                {
                    entry.callback.Invoke(data);
                }
            }
        }

        public static IEnumerable<GameObject> Roots
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (var obj in s_objects)
                {
                    if (!obj.m_asset && obj.transform.parent == null)
                    {
                        roots.Add(obj);
                    }
                }
                return roots;
            }
        }

        // ---- objects ----

        internal static void Register(GameObject obj)
        {
            s_objects.Add(obj);
        }

        internal static void Keep(UnityEngine.Object target)
        {
            var obj = target as GameObject ?? (target as Component)?.gameObject;
            if (obj == null)
            {
                return;
            }
            var root = obj.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            s_kept.Add(root.gameObject);
        }

        internal static T FindObjectOfType<T>()
        {
            foreach (var obj in s_objects.ToArray())
            {
                if (obj.IsLive)
                {
                    T found = obj.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        // Every object and component of type T, hidden ones too: the scene's first, then the prefabs'.
        internal static T[] FindAll<T>() where T : UnityEngine.Object
        {
            var found = new List<T>();
            foreach (bool assets in new[] { false, true })
            {
                foreach (var obj in s_objects)
                {
                    if (obj.IsAsset != assets)
                    {
                        continue;
                    }
                    if (obj is T o)
                    {
                        found.Add(o);
                    }
                    foreach (var c in obj.m_components)
                    {
                        if (c is T t)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        internal static void DestroyLater(UnityEngine.Object obj)
        {
            if (obj && !s_destroyQueue.Contains(obj))
            {
                s_destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(UnityEngine.Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is GameObject obj)
            {
                if (obj.IsLive)
                {
                    Disable(obj);
                }
                CallOnDestroy(obj);
                if (obj.transform.parent != null)
                {
                    obj.transform.parent.m_children.Remove(obj.transform);
                    obj.transform.m_parent = null;
                }
                Forget(obj);
            }
            else if (target is Component component)
            {
                // Destroying a Transform is ignored here without any message, while Unity refuses
                // it and logs an error.
                if (component is Transform)
                {
                    return;
                }
                if (component is Behaviour b)
                {
                    if (b.m_live)
                    {
                        b.m_live = false;
                        Call(b, "OnDisable");
                    }
                    if (b.m_awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                component.gameObject.m_components.Remove(component);
                component.m_destroyed = true;
            }
            else
            {
                target.m_destroyed = true;
            }
        }

        static void CallOnDestroy(GameObject obj)
        {
            foreach (var c in obj.m_components.ToArray())
            {
                if (c is Behaviour b && b.m_awoken && !b.m_destroyed)
                {
                    Call(b, "OnDestroy");
                }
            }
            foreach (var child in obj.transform.m_children.ToArray())
            {
                CallOnDestroy(child.gameObject);
            }
        }

        // Marks the tree destroyed and drops it from the lists.
        static void Forget(GameObject obj)
        {
            obj.m_destroyed = true;
            foreach (var c in obj.m_components)
            {
                c.m_destroyed = true;
                if (c is Behaviour b)
                {
                    b.m_live = false;
                }
            }
            s_objects.Remove(obj);
            s_kept.Remove(obj);
            foreach (var child in obj.transform.m_children.ToArray())
            {
                Forget(child.gameObject);
            }
        }

        static void EndOfFrame()
        {
            while (s_destroyQueue.Count > 0)
            {
                var queue = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (var obj in queue)
                {
                    DestroyNow(obj);
                }
            }
            if (s_pendingScene != null)
            {
                string name = s_pendingScene;
                s_pendingScene = null;
                BuildScene(name);
            }
        }

        static void BuildScene(string name)
        {
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Write("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Write("Scene: " + name);
            foreach (var root in Roots)
            {
                if (!s_kept.Contains(root))
                {
                    DestroyNow(root);
                }
            }
            SceneName = name;
            Building = true;
            try
            {
                build();
            }
            finally
            {
                Building = false;
            }
            foreach (var obj in s_objects.ToArray())
            {
                WakeObject(obj);
            }
        }

        // ---- copies ----

        internal static UnityEngine.Object Instantiate(UnityEngine.Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var copy = CopyTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Activate(copy);
            return (UnityEngine.Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveRaw(source.activeSelf);
            map[source] = copy;
            for (int i = 0; i < source.m_components.Count; ++i)
            {
                var from = source.m_components[i];
                var to = i == 0 ? copy.transform : (Component)Activator.CreateInstance(from.GetType(), true);
                to.m_gameObject = copy;
                if (i > 0)
                {
                    copy.m_components.Add(to);
                }
                map[from] = to;
                pairs.Add(new KeyValuePair<Component, Component>(from, to));
            }
            foreach (var child in source.transform.m_children)
            {
                var childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked [NonSerialized] is copied, private ones
                    // included. Unity's Instantiate copies only serialised fields (public or
                    // [SerializeField]), so private state that Unity would leave at its initial
                    // value is carried into the copy here.
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// References into the copied tree go to their copies, and arrays and List&lt;&gt; are
        /// rebuilt, as in Unity. Any other reference, such as a Dictionary or a plain serialisable
        /// class, is shared with the original here, whereas in Unity the copy gets its own
        /// instance.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null)
            {
                return null;
            }
            if (value is UnityEngine.Events.UnityEventBase e)
            {
                return e.Copy();
            }
            if (value is UnityEngine.Object && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            var type = value.GetType();
            if (value is Array array && !type.GetElementType().IsValueType)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; ++i)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            return value;
        }

        // ---- life cycle ----

        // Called after an object's activeSelf or parent changed; was = it was live before.
        internal static void LiveChanged(GameObject obj, bool was)
        {
            bool now = obj.IsLive;
            if (!was && now)
            {
                Activate(obj);
            }
            else if (was && !now)
            {
                Disable(obj);
            }
        }

        static void Activate(GameObject obj)
        {
            if (Building || !obj.IsLive)
            {
                return;
            }
            WakeObject(obj);
            foreach (var child in obj.transform.m_children.ToArray())
            {
                if (child.m_parent == obj.transform)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void WakeObject(GameObject obj)
        {
            foreach (var c in obj.m_components.ToArray())
            {
                if (!obj.IsLive)
                {
                    return;
                }
                if (c is Behaviour b && !b.m_destroyed)
                {
                    Wake(b);
                }
            }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake");
            }
            if (!b.m_live && b.enabled && !b.m_destroyed && b.gameObject.IsLive)
            {
                b.m_live = true;
                Call(b, "OnEnable");
            }
        }

        static void Disable(GameObject obj)
        {
            foreach (var c in obj.m_components.ToArray())
            {
                if (c is Behaviour b && b.m_live)
                {
                    b.m_live = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (var child in obj.transform.m_children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Disable(child.gameObject);
                }
            }
        }

        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var obj in s_objects)
            {
                foreach (var c in obj.m_components)
                {
                    if (c is Behaviour b && b.m_live)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        // Calls the most derived declaration of a life-cycle method, whatever its access.
        internal static void Call(Behaviour b, string method)
        {
            var type = b.GetType();
            var key = (type, method);
            MethodInfo info;
            if (!s_methods.TryGetValue(key, out info))
            {
                for (var t = type; info == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[key] = info;
            }
            if (info == null)
            {
                return;
            }
            // An exception from the method reaches the caller of Step and ends the rest of that
            // frame, whereas Unity logs an exception from a message method and goes on with the
            // other scripts.
            try
            {
                // A Start or other message declared to return IEnumerator only creates its
                // iterator here, so its body never runs; Unity runs such a Start as a coroutine.
                info.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (!owner.gameObject.IsLive)
            {
                Write("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.m_done = true;
                return co;
            }
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_coroutines)
            {
                if (co.m_owner == owner)
                {
                    co.m_done = true;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (!co.m_done && (!co.m_owner || !co.m_owner.gameObject.activeInHierarchy))
                {
                    co.m_done = true;
                }
                if (co.m_done || Frame < co.m_nextFrame || Time.time + 1e-4f < co.m_waitUntil)
                {
                    continue;
                }
                if (co.m_waitWhile != null && co.m_waitWhile.m_predicate())
                {
                    continue;
                }
                if (co.m_waitFor != null && !co.m_waitFor.m_done)
                {
                    continue;
                }
                Advance(co);
            }
            s_coroutines.RemoveAll(co => co.m_done);
        }

        // Runs the coroutine to its next yield.
        static void Advance(Coroutine co)
        {
            co.m_waitUntil = 0f;
            co.m_waitWhile = null;
            co.m_waitFor = null;
            co.m_nextFrame = Frame + 1;
            while (co.m_stack.Count > 0)
            {
                var top = co.m_stack.Peek();
                if (!top.MoveNext())
                {
                    co.m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    co.m_waitUntil = Time.time + wait.m_seconds;
                }
                // Any other yielded value, such as Unity's WaitForEndOfFrame or
                // WaitForFixedUpdate, just resumes on the next step rather than at its own point
                // in the frame.
                co.m_waitWhile = current as WaitWhile;
                co.m_waitFor = current as Coroutine;
                return;
            }
            co.m_done = true;
        }
    }
}
