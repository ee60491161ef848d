// Stand-in for the Unity engine (UnityEngine): objects, components and frames on a simulated clock, enough
// to run the scripts in src/. Engine is the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<Transform> roots = new List<Transform>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    static readonly List<(double at, int frame, Action action)> timers = new List<(double, int, Action)>();
    internal static readonly List<GameObject> doomed = new List<GameObject>();
    internal static bool loading;
    static int frame;
    public static double time;

    public static void Reset()
    {
        roots.Clear();
        behaviours.Clear();
        timers.Clear();
        doomed.Clear();
        Resources.assets.Clear();
        SceneManager.Builders.Clear();
        SceneManager.ActiveScene = SceneManager.requested = null;
        time = frame = 0;
    }

    public static void Frame(float deltaTime = 0.02f)
    {
        frame++;
        time += deltaTime;
        var live = Live<MonoBehaviour>();
        foreach (var b in live.Where(b => !b.started && b.gameObject.Live))
        {
            b.started = true;
            Guard(() => Send(b, "Start"));
        }
        foreach (var b in live.Where(b => b.gameObject.Live))
        {
            Guard(() => Send(b, "Update"));
        }
        foreach (var t in timers.Where(t => t.frame < frame && t.at <= time + 1e-4).OrderBy(t => t.at).ToList())
        {
            timers.Remove(t);
            Guard(t.action);
        }
        foreach (var g in doomed)
        {
            (g.transform.parent != null ? g.transform.parent.children : roots).Remove(g.transform);
        }
        doomed.Clear();
        if (SceneManager.requested != null)
        {
            Load(SceneManager.requested);
        }
        Input.pressed.Clear();
    }

    public static void Run(float seconds)
    {
        for (var end = time + seconds - 1e-4; time < end;)
        {
            Frame();
        }
    }

    public static void Quit()
    {
        foreach (var b in Live<MonoBehaviour>())
        {
            Send(b, "OnApplicationQuit");
        }
    }

    // Makes an object an asset (a prefab): out of the scene, it gets no messages.
    public static GameObject Asset(GameObject gameObject)
    {
        roots.Remove(gameObject.transform);
        return gameObject;
    }

    /// <summary>
    /// Awake is never sent here, and the old scene's objects are dropped with no OnDisable or
    /// OnDestroy, while Unity sends all three.
    /// </summary>
    static void Load(string name)
    {
        SceneManager.requested = null;
        roots.Clear();
        behaviours.Clear();
        timers.Clear();
        loading = true;
        SceneManager.Builders[name]();
        loading = false;
        SceneManager.ActiveScene = name;
        foreach (var root in roots.ToList())
        {
            Broadcast(root.gameObject, "OnEnable");
        }
    }

    internal static void Later(float seconds, Action action) => timers.Add((time + seconds, frame, action));

    // The components of the scene's active objects, depth first.
    internal static IEnumerable<Component> Scene() => roots.ToList().SelectMany(r => r.gameObject.Tree());

    internal static List<T> Live<T>() => behaviours.Where(b => b.gameObject.Live).OfType<T>().ToList();

    internal static void Broadcast(GameObject gameObject, string message)
    {
        foreach (var b in gameObject.Tree().OfType<MonoBehaviour>().ToList())
        {
            Send(b, message);
        }
    }

    internal static void Send(object target, string message) => Call(target, target.GetType().GetMethod(message, All, Type.EmptyTypes), null);

    internal static void Call(object target, MethodInfo method, object[] args) => method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

    internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // As in Unity, a script's exception is logged and the frame goes on.
    static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
}

public class Object
{
    public string name;

    /// <summary>
    /// Only null counts as false here, while Unity's operator also gives false for a destroyed
    /// object.
    /// </summary>
    public static implicit operator bool(Object obj) => obj != null;

    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var map = new Dictionary<Object, Object>();
        var copy = Clone(original, parent, map);
        foreach (var pair in map.Where(p => p.Key is Component))
        {
            // Only Object references, strings and value types are copied, private fields included;
            // Unity copies serialized fields, arrays and lists among them, which here stay as
            // Attach left them.
            for (var t = pair.Key.GetType(); t != typeof(Component) && t != typeof(Transform) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Engine.All | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(pair.Key);
                    if (value is Object o)
                    {
                        field.SetValue(pair.Value, map.TryGetValue(o, out var inCopy) ? inCopy : o);
                    }
                    else if (value is string || field.FieldType.IsValueType)
                    {
                        field.SetValue(pair.Value, value);
                    }
                }
            }
        }
        if (!Engine.loading && copy.Live)
        {
            Engine.Broadcast(copy, "OnEnable");
        }
        return copy;
    }

    static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(original.name);
        copy.activeSelf = original.activeSelf;
        copy.transform.parent = parent;
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (var component in original.components.Skip(1))
        {
            map[component] = copy.Attach(component.GetType());
        }
        foreach (var child in original.transform.children)
        {
            Clone(child.gameObject, copy.transform, map);
        }
        return copy;
    }

    /// <summary>
    /// This takes only a GameObject, so passing a component throws InvalidCastException here, while
    /// Unity's Destroy removes just that component.
    /// </summary>
    public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

    public static T FindObjectOfType<T>() => Engine.Scene().OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public readonly Transform transform;

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        // Every object gets a RectTransform here, while a GameObject made with new in Unity gets a
        // plain Transform.
        transform = (Transform)Attach(typeof(RectTransform));
        Engine.roots.Add(transform);
        foreach (var type in components)
        {
            AddComponent(type);
        }
    }

    public bool activeSelf { get; internal set; } = true;
    public GameObject gameObject => this;
    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal bool Live
    {
        get
        {
            var root = transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            return activeInHierarchy && Engine.roots.Contains(root);
        }
    }

    /// <summary>
    /// Deactivating sends no OnDisable here, while Unity sends it.
    /// </summary>
    public void SetActive(bool value)
    {
        var was = activeInHierarchy;
        activeSelf = value;
        if (!was && !Engine.loading && Live)
        {
            Engine.Broadcast(this, "OnEnable");
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() => (activeInHierarchy ? Tree() : new Component[0]).OfType<T>().ToArray();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var component = Attach(type);
        if (!Engine.loading && Live)
        {
            Engine.Send(component, "OnEnable");
        }
        return component;
    }

    // As Unity's serializer does, public and [SerializeField] strings and arrays start empty, never null.
    internal Component Attach(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        for (var t = type; t != typeof(Component); t = t.BaseType)
        {
            foreach (var field in t.GetFields(Engine.All | BindingFlags.DeclaredOnly))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && field.GetValue(component) == null)
                {
                    if (field.FieldType == typeof(string))
                    {
                        field.SetValue(component, "");
                    }
                    else if (field.FieldType.IsArray)
                    {
                        field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    }
                }
            }
        }
        components.Add(component);
        if (component is MonoBehaviour behaviour)
        {
            Engine.behaviours.Add(behaviour);
        }
        return component;
    }

    // The components of this object and its active descendants, depth first.
    internal IEnumerable<Component> Tree()
    {
        return activeSelf ? components.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree())) : new Component[0];
    }

    public static GameObject Find(string name) => Engine.Scene().OfType<Transform>().FirstOrDefault(t => t.gameObject.name == name)?.gameObject;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();

    public T GetComponentInParent<T>()
    {
        for (var t = transform; t != null; t = t.parent)
        {
            var found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default;
            if (found != null)
            {
                return found;
            }
        }
        return default;
    }
}

public class Transform : Component, IEnumerable
{
    internal readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 eulerAngles;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            (parentTransform != null ? parentTransform.children : Engine.roots).Remove(this);
            parentTransform = value;
            (value != null ? value.children : Engine.roots).Add(this);
        }
    }

    public Transform Find(string path)
    {
        var found = this;
        foreach (var part in path.Split('/'))
        {
            found = found?.children.FirstOrDefault(c => c.gameObject.name == part);
        }
        return found;
    }

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
    /// <summary>
    /// This rect always starts at 0, 0, while Unity's rect is offset by the pivot.
    /// </summary>
    public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time) => Engine.Later(time, () => Engine.Send(this, methodName));

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.Later(routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => StartCoroutine(routine));
        }
    }

    public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.All).Invoke(this, null));
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute
{
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
}

public struct Quaternion
{
    /// <summary>
    /// All four components are zero here, while Unity's identity has w equal to 1.
    /// </summary>
    public static Quaternion identity => new Quaternion();
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);

    public Vector2 size
    {
        set => (width, height) = (value.x, value.y);
    }
}

public static class Mathf
{
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Debug
{
    /// <summary>
    /// This writes to standard output rather than to Unity's log.
    /// </summary>
    public static void Log(object message) => Console.WriteLine(message);
}

public enum KeyCode
{
    Return,
}

public static class Input
{
    internal static readonly HashSet<string> pressed = new HashSet<string>();

    // The host presses a key (by Unity's name: "return", "o") for the next frame.
    public static void Press(string name) => pressed.Add(name);

    public static bool GetKeyDown(string name) => pressed.Contains(name);

    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString().ToLower());
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    public static void Register(string path, Object asset) => assets[path] = asset;

    public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? asset as T : null;
}

public class Sprite : Object
{
}

public class AudioClip : Object
{
}

public class Texture : Object
{
    public int width, height;
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height) => (this.width, this.height) = (width, height);
}

public class AudioSource : Component
{
    /// <summary>
    /// This plays nothing and ignores both arguments, while Unity plays the clip at the given
    /// volume scale.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
    }
}

public class Animator : Component
{
    readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) => parameters[name] = value;

    public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
}

public class Canvas : Component
{
    /// <summary>
    /// This does nothing, while Unity brings every canvas's layout up to date.
    /// </summary>
    public static void ForceUpdateCanvases()
    {
    }
}
