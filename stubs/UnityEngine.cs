// Stand-in for the Unity engine (UnityEngine), not Unity's code: only the members that the game's
// scripts call, working as far as they need, and a player loop (PlayerLoop) that example/ drives
// in the place of Unity's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal static readonly List<Object> destroyed = new List<Object>();

        // A deep copy of the object and its children; the copied components' references to parts
        // of the original point at the copy's parts.
        public static GameObject Instantiate(GameObject original)
        {
            var twins = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(twins);
            copy.name = original.name + "(Clone)";
            foreach (var component in twins.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object part && twins.TryGetValue(part, out var twin))
                            field.SetValue(component, twin);
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => destroyed.Add(obj);

        public static T FindObjectOfType<T>() => GameObject.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        internal Object Clone() => (Object)MemberwiseClone();

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity would also call OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Dictionary<Object, Object> twins)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            twins[this] = copy;
            twins[transform] = copy.transform;
            foreach (var component in components.Skip(1))
            {
                var twin = (Component)component.Clone();
                twin.gameObject = copy;
                copy.components.Add(twin);
                twins[component] = twin;
            }
            foreach (var child in transform.children)
                child.gameObject.Copy(twins).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal void Remove()
        {
            activeSelf = false;
            scene.Remove(this);
            foreach (var child in transform.children)
                child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// worldPositionStays is ignored, since this stub keeps no positions.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Only a direct child's exact name matches here; Unity also accepts a path of names
        /// separated by slashes.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Unlike Unity, this returns no Coroutine, and the routine is not tied to the behaviour,
        /// so it keeps running after its object is deactivated or destroyed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) PlayerLoop.coroutines.Add(routine);
        }
    }

    public class ScriptableObject : Object { }

    public abstract class YieldInstruction
    {
        internal abstract bool keepWaiting { get; }
    }

    public class WaitForSeconds : YieldInstruction
    {
        readonly float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
        internal override bool keepWaiting => Time.time < until;
    }

    public class WaitUntil : YieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        internal override bool keepWaiting => !predicate();
    }

    // Unity's part: Awake once, Start before the first Update, then each frame Update, the
    // coroutines and OnGUI of the behaviours on active objects; destroyed objects go at its end.
    public static class PlayerLoop
    {
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        public static void Frame()
        {
            // Awake waits for the next Frame call here, whereas Unity calls it as soon as an
            // active object is created.
            foreach (var behaviour in Live().Where(b => !b.awoken)) { behaviour.awoken = true; Call(behaviour, "Awake"); }
            foreach (var behaviour in Live().Where(b => !b.started)) { behaviour.started = true; Call(behaviour, "Start"); }
            foreach (var behaviour in Live()) Call(behaviour, "Update");
            foreach (var routine in coroutines.ToList())
                if (!(routine.Current is YieldInstruction wait && wait.keepWaiting) && !routine.MoveNext())
                    coroutines.Remove(routine);
            // OnGUI runs once a frame here; Unity may call it several times a frame, once for each
            // GUI event.
            foreach (var behaviour in Live()) Call(behaviour, "OnGUI");
            // Only GameObjects are removed; a destroyed component stays on its object, unlike in
            // Unity, which removes it.
            foreach (var gameObject in Object.destroyed.OfType<GameObject>())
            {
                gameObject.transform.SetParent(null, false);
                gameObject.Remove();
            }
            Object.destroyed.Clear();
            Input.keysDown.Clear();
            Time.time += Time.deltaTime;
        }

        // A new play: no objects, no time passed, and the stand-ins' state as at a fresh start.
        public static void Reset()
        {
            GameObject.scene.Clear();
            Object.destroyed.Clear();
            coroutines.Clear();
            Input.keysDown.Clear();
            Time.time = 0;
            Application.Reset();
            AndroidJavaObject.startedActivities.Clear();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
        }

        static List<MonoBehaviour> Live() =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Call(MonoBehaviour behaviour, string message)
        {
            if (!behaviour.gameObject.activeInHierarchy) return;
            try
            {
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, so each frame advances Time.time by 0.05 seconds; in Unity this value
        /// changes with the frame rate.
        /// </summary>
        public static float deltaTime => 0.05f;
        internal static float time;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        // The host's keyboard: the key is down for the next frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // The setting: PERSISTENT_DATA_PATH, or a folder of the user's.
        public static string dataFolder = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PictureWord");
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested { get; private set; }

        public static string persistentDataPath => Directory.CreateDirectory(dataFolder).FullName;

        /// <summary>
        /// Nothing is opened here; the URL is only recorded and logged, whereas Unity would hand it
        /// to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("Application: URL opened " + url);
        }

        /// <summary>
        /// Only the flag that the host's loop checks is set; Unity would close the player.
        /// </summary>
        public static void Quit() => quitRequested = true;

        internal static void Reset()
        {
            openedURLs.Clear();
            quitRequested = false;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        float playingUntil;

        public bool isPlaying => Time.time < playingUntil;
        public void Play() => playingUntil = Time.time + (clip?.length ?? 0);
        public void PlayOneShot(AudioClip oneShot) => playingUntil = Math.Max(playingUntil, Time.time + oneShot.length);
    }

    public class AnimationClip : Object { }

    public class Animation : Component
    {
        public AnimationClip clip;
        public void RemoveClip(AnimationClip removed)
        {
            if (clip == removed) clip = null;
        }
    }

    public class Sprite : Object { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
    }

    // The Android bridge: records the calls made on Java objects, and the intents that
    // startActivity is handed.
    public class AndroidJavaObject
    {
        public static readonly List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();
        public readonly string className;
        public readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args) => this.className = className;

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // Returns this object when it is a T, and default otherwise, where Unity would return
            // the Java method's result.
            return this is T self ? self : default;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName != "startActivity") return;
            startedActivities.Add((AndroidJavaObject)args[0]);
            Debug.Log("Android: startActivity " + args[0]);
        }

        // Android's names of the constants read here (Intent.ACTION_SEND is "android.intent.action.SEND"),
        // and the current activity.
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("android.app.Activity");
            string[] parts = fieldName.Split('_', 2);
            return (T)(object)("android.intent." + parts[0].ToLowerInvariant() + "." + parts[1]);
        }

        public override string ToString() => className + " " + string.Join(" ", calls);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts only name this namespace.
    public static class SceneManager { }
}
