// A stand-in for the Unity engine, not Unity: what the scripts call, and Host, the editor's and player's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    static bool Dead(Object obj) => (object)obj == null || obj.destroyed;

    public static bool operator ==(Object x, Object y) => Dead(x) ? Dead(y) : ReferenceEquals(x, y);

    public static bool operator !=(Object x, Object y) => !(x == y);

    public static implicit operator bool(Object exists) => !Dead(exists);

    public static Object[] FindObjectsOfType(Type type) => Host.Live<Component>().Where(type.IsInstanceOfType).ToArray();

    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

    /// <summary>
    /// The rotation argument is ignored and child objects are not copied in this stub, unlike
    /// Unity, which applies the rotation and clones the whole hierarchy.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var prefab = (GameObject)original;
        var copy = new GameObject(prefab.name) { tag = prefab.tag, layer = prefab.layer };
        // All but the Transform; behaviours start afresh
        foreach (var part in prefab.components.Skip(1))
        {
            var clone = (Component)part.MemberwiseClone();
            clone.gameObject = copy;
            (clone as MonoBehaviour)?.coroutines = new();
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        return copy;
    }

    /// <summary>
    /// Marks the object destroyed at once, while Unity delays destruction until after the current
    /// Update loop, so here a destroyed object fails the bool test in the same frame.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
        if (obj is GameObject thing)
        {
            thing.components.ForEach(part => part.destroyed = true);
            Host.objects.Remove(thing);
        }
    }

    /// <summary>
    /// Takes only a component here and throws on a GameObject, unlike Unity, which accepts either.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((Component)target).gameObject.keep = true;
}

public class GameObject : Object
{
    internal List<Component> components = new();
    internal bool keep;
    public string name;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)AddComponent(typeof(Transform));
        Host.objects.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    /// <summary>
    /// Only sets the flag; Unity also calls OnEnable or OnDisable and deactivates children.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public Component AddComponent(Type componentType)
    {
        var part = (Component)Activator.CreateInstance(componentType);
        part.gameObject = this;
        components.Add(part);
        return part;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Host.objects.FirstOrDefault(thing => thing.activeSelf && thing.name == name);

    public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(thing => thing.activeSelf && thing.tag == tag);

    internal void SendMessage(string methodName, object value) => components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => behaviour.Send(methodName, value));
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;
    // Each running coroutine, with the time it waits for
    internal Dictionary<IEnumerator, float> coroutines = new();

    // Calls a method by name, handing on the value only to one that takes it
    internal object Send(string methodName, params object[] values)
    {
        var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return method?.Invoke(this, method.GetParameters().Length == 0 ? null : values);
    }

    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

    public Coroutine StartCoroutine(string methodName, object value)
    {
        Resume((IEnumerator)Send(methodName, value));
        return new Coroutine();
    }

    internal void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines[routine] = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
        else
        {
            coroutines.Remove(routine);
        }
    }

    public void StopAllCoroutines() => coroutines.Clear();
}

public sealed class Coroutine
{
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 s here, unlike Unity, where it is the measured length of the previous frame.
    /// </summary>
    public static float deltaTime => 0.02f;

    public static float time { get; internal set; }
}

public enum KeyCode { Space, Return, UpArrow, W }

public static class Input
{
    internal static HashSet<KeyCode> down = new();

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public static class Random
{
    static System.Random numbers = new();

    public static void InitState(int seed) => numbers = new(seed);

    public static int Range(int minInclusive, int maxExclusive) => numbers.Next(minInclusive, maxExclusive);
}

public static class Resources
{
    public static Object Load(string path) => Host.prefabs.TryGetValue(path, out var prefab) ? prefab : null;
}

public static class Host
{
    internal static List<GameObject> objects = new();
    internal static Dictionary<string, GameObject> prefabs = new();
    internal static string sceneToLoad;
    static Dictionary<string, Action> scenes = new();
    static int frame;

    public static readonly List<string> layers = new() { "Default" };

    public static void AddScene(string name, Action layOut) => scenes[name] = layOut;

    public static void AddPrefab(string path, GameObject prefab)
    {
        objects.Remove(prefab);
        prefabs[path] = prefab;
    }

    public static void OpenScene(string name)
    {
        objects.Clear();
        sceneToLoad = null;
        Time.time = frame = 0;
        scenes[name]();
    }

    public static void RunFrame(params KeyCode[] keys)
    {
        Input.down = new HashSet<KeyCode>(keys);
        // A scene loads in the frame after the call
        if (sceneToLoad != null)
        {
            objects.Where(thing => !thing.keep).ToList().ForEach(Object.Destroy);
            scenes[sceneToLoad]();
            sceneToLoad = null;
        }
        var fresh = Live<MonoBehaviour>().Where(behaviour => !behaviour.started).ToList();
        // Awake waits for the next RunFrame here, while Unity calls it as soon as the object is
        // created or instantiated.
        fresh.ForEach(behaviour => behaviour.Send("Awake"));
        fresh.ForEach(behaviour => behaviour.Send("Start"));
        fresh.ForEach(behaviour => behaviour.started = true);
        Physics2D.Step();
        foreach (var behaviour in Live<MonoBehaviour>())
        {
            if (behaviour && behaviour.gameObject.activeSelf)
            {
                behaviour.Send("Update");
            }
        }
        foreach (var behaviour in Live<MonoBehaviour>())
        {
            behaviour.coroutines.Where(routine => routine.Value <= Time.time).Select(routine => routine.Key).ToList().ForEach(behaviour.Resume);
        }
        Time.time = ++frame * Time.deltaTime;
    }

    internal static List<T> Live<T>() => objects.Where(thing => thing.activeSelf).SelectMany(thing => thing.components.OfType<T>()).ToList();
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => new(0, 0);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);

    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);

    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(float d, Vector3 a) => new(d * a.x, d * a.y, d * a.z);
}

public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion identity => new();

    public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new(x, y, z) };
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

// Nothing is drawn or heard; a sound writes a line
public class Animator : Component
{
    public float speed = 1;
    Dictionary<string, bool> bools = new();

    public void SetBool(string name, bool value) => bools[name] = value;

    public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
}

public class AudioSource : Component
{
    public void Play() => Console.WriteLine($"~ {gameObject.name} plays its sound ~");
}

public class Material
{
    public Vector2 mainTextureOffset;
}

public class MeshRenderer : Component
{
    public Material material = new();
}
