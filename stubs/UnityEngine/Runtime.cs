// Stand-in for Unity's runtime services: Time, Application, Screen, Debug, Resources and assets, audio, JsonUtility, Input, coroutines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using StandIn;

namespace UnityEngine
{
    // Simulated clock: every frame is one fixed step of Host.FrameSeconds.
    public static class Time
    {
        public static float time { get { return (float)((decimal)Host.FrameSeconds * Host.Frame); } }
        /// <summary>
        /// Unlike Unity, where this is wall-clock time that runs on between frames, here it is the
        /// same simulated time as Time.time.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float deltaTime { get { return Host.FrameSeconds; } }
        public static float fixedDeltaTime { get { return Host.FrameSeconds; } }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        /// <summary>
        /// A fixed "1.0", where Unity gives the version set for the build.
        /// </summary>
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// Always Android here, where Unity reports the platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return Host.Reachability; } }

        public static void Quit()
        {
            Host.Write("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Write(message == null ? "Null" : message.ToString());
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        static readonly Texture2D s_black = new Texture2D();

        public static Texture2D blackTexture { get { return s_black; } }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture, rect and pivot are ignored and an empty sprite comes back, where Unity
            // builds the sprite from that part of the texture.
            return new Sprite();
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                Host.Write("Sound: " + clip.name);
            }
        }
    }

    // Loads from the Resources folder beside the running assembly; a loaded asset is kept, as Unity does.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return Host.FindPrefab(path) as T;
            }
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!s_loaded.TryGetValue(key, out asset))
            {
                asset = LoadFile(typeof(T), path);
                if (asset != null)
                {
                    s_loaded[key] = asset;
                }
            }
            return asset as T;
        }

        // Unity's list includes the prefabs (assets); the scene's objects come first here.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Host.FindAll<T>();
        }

        static Object LoadFile(Type type, string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only a .json file becomes a TextAsset here, while Unity also loads .txt, .bytes and
            // other text files.
            if (type == typeof(TextAsset) && File.Exists(file + ".json"))
            {
                var asset = new TextAsset();
                asset.name = Path.GetFileName(path);
                asset.text = File.ReadAllText(file + ".json");
                return asset;
            }
            if (type == typeof(Sprite) && File.Exists(file + ".png"))
            {
                var sprite = new Sprite();
                // The sprite is named by its whole path, where Unity names a loaded asset by its
                // file name; the image file itself is never read.
                sprite.name = path;
                return sprite;
            }
            if (type == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                var clip = new AudioClip();
                clip.name = path;
                return clip;
            }
            return null;
        }
    }

    // Reads as Unity's JsonUtility does: fields only (public or SerializeField), by name; unknown names ignored.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings {
            ContractResolver = new FieldResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, s_settings);
        }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Writable = true;
                return property;
            }
        }
    }

    public enum TouchPhase
    {
        Began,
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
    }

    // This frame's input, set by the host for one frame (Host.KeyUp, Host.Tap).
    public static class Input
    {
        internal static readonly HashSet<KeyCode> PendingKeys = new HashSet<KeyCode>();
        internal static Vector2? PendingTap;
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static bool s_tapped;

        // A host key press goes down and up within the frame.
        public static bool GetKeyUp(KeyCode key) { return s_keys.Contains(key); }

        public static int touchCount { get { return s_tapped ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!s_tapped || index != 0)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            var touch = new Touch();
            touch.phase = TouchPhase.Began;
            return touch;
        }

        public static bool GetMouseButtonDown(int button) { return s_tapped && button == 0; }

        internal static void BeginFrame()
        {
            s_keys.UnionWith(PendingKeys);
            PendingKeys.Clear();
            s_tapped = PendingTap.HasValue;
            PendingTap = null;
        }

        internal static void EndFrame()
        {
            s_keys.Clear();
            s_tapped = false;
        }

        internal static void Clear()
        {
            EndFrame();
            PendingKeys.Clear();
            PendingTap = null;
        }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        Plus = 43,
        Minus = 45,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Equals = 61,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 282, F2, F5 = 286,
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_predicate = predicate;
        }
    }

    // A running coroutine; Host steps it after Update each frame.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<System.Collections.IEnumerator> m_stack = new Stack<System.Collections.IEnumerator>();
        internal bool m_done;
        internal int m_nextFrame;
        internal float m_waitUntil;
        internal WaitWhile m_waitWhile;
        internal Coroutine m_waitFor;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }
    }
}
