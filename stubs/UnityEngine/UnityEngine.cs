// A stand-in for the Unity engine, not the engine: only the members that the game's scripts and the
// example call, with a plain frame loop (Engine) that the example drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> objects = new();
    internal static int scene, load = -1;
    static Action[] scenes;

    // Starts play with the scenes in build order and loads scene 0.
    public static void Play(params Action[] buildOrder)
    {
        scenes = buildOrder;
        objects.Clear();
        Time.frameCount = 0;
        Application.isPlaying = true;
        load = 0;
        Load();
    }

    // One frame: a scene asked for last frame is loaded, then Start, the events of this frame
    // (contacts, clicks), Update, coroutines, physics and LateUpdate.
    public static void Frame(Action events)
    {
        if (load >= 0) Load();
        Time.frameCount++;
        Each(m => { if (!m.started) { m.started = true; m.Send("Start"); } });
        events();
        Each(m => m.Send("Update"));
        Each(m => m.Resume());
        foreach (var body in Live<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
        Each(m => m.Send("LateUpdate"));
    }

    static void Load()
    {
        objects.RemoveAll(o => !o.kept);
        scene = load;
        load = -1;
        scenes[scene]();
        Each(m => { if (!m.awoken) { m.awoken = true; m.Send("Awake"); } });
    }

    static void Each(Action<MonoBehaviour> message)
    {
        // Unity sends Start, Update and LateUpdate only to enabled behaviours; this loop ignores
        // enabled, so disabled scripts still get them.
        foreach (var m in Live<MonoBehaviour>())
            if (m.gameObject.active && objects.Contains(m.gameObject)) message(m);
    }

    internal static T[] Live<T>() => objects.Where(o => o.active).SelectMany(o => o.components).OfType<T>().ToArray();
}

public class Object
{
    /// <summary>
    /// Unity destroys an object after the current Update loop and, given a component, removes only
    /// that component. This removes the object from the list at once and throws
    /// InvalidCastException for a component.
    /// </summary>
    public static void Destroy(Object obj) => Engine.objects.Remove((GameObject)obj);
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal bool active = true, kept;

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    // The stand-in has no child objects: an object's own components are all it holds.
    public T GetComponentInChildren<T>() => GetComponent<T>();
    public void SetActive(bool value) => active = value;

    public void SendMessage(string methodName, object value)
    {
        // A message that no script answers is dropped silently here, whereas Unity's SendMessage
        // logs an error by default.
        foreach (var m in components.OfType<MonoBehaviour>().ToArray()) m.Send(methodName, value);
    }

    /// <summary>
    /// Any tag is accepted here and one with no object gives null, unlike Unity, which throws for a
    /// tag that is not defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.active && o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    readonly List<(IEnumerator routine, float at)> waiting = new();

    public void StartCoroutine(IEnumerator routine) => Next(routine);

    void Next(IEnumerator routine)
    {
        if (routine.MoveNext()) waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    internal void Resume()
    {
        foreach (var w in waiting.Where(w => w.at <= Time.time).ToArray())
        {
            waiting.Remove(w);
            Next(w.routine);
        }
    }

    // Unity's messages are found by name, private ones included.
    internal void Send(string message, object arg = null)
    {
        var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg });
    }
}

public record WaitForSeconds(float seconds);

public class Transform : Component
{
    public Vector3 position;
    Quaternion rotation = Quaternion.Euler(0, 0, 0);

    public Vector3 forward => TransformDirection(new Vector3(0, 0, 1));
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Rotate(float xAngle, float yAngle, float zAngle) => rotation.q *= Quaternion.Euler(xAngle, yAngle, zAngle).q;
    public void LookAt(Transform target) => LookAt(target.position);

    public void LookAt(Vector3 worldPosition)
    {
        var d = N.Vector3.Normalize((worldPosition - position).n);
        rotation = Quaternion.Euler(-MathF.Asin(d.Y) / Quaternion.Radians, MathF.Atan2(d.X, d.Z) / Quaternion.Radians, 0);
    }
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => default;
    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal N.Vector3 n => new(x, y, z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.n + b.n);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.n - b.n);
    public static Vector3 operator *(Vector3 a, float d) => new(a.n * d);
    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    internal const float Radians = MathF.PI / 180;
    internal N.Quaternion q;

    // Degrees, applied about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        new() { q = N.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians) };

    public static Vector3 operator *(Quaternion rotation, Vector3 point) => new(N.Vector3.Transform(point.n, rotation.q));
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

// Set by the example once a frame; GetKeyDown and GetKeyUp compare with the frame before.
public static class Input
{
    static HashSet<string> held = new(), before = new();
    static float mouseX, mouseY;

    public static void Set(IEnumerable<string> keys, float x, float y)
    {
        before = held;
        held = new(keys);
        mouseX = x;
        mouseY = y;
    }

    public static bool anyKey => held.Count > 0;
    public static bool GetKey(string name) => held.Contains(name);
    public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
    public static bool GetKeyUp(string name) => !held.Contains(name) && before.Contains(name);

    /// <summary>
    /// The keyboard axes jump straight to -1, 0 or 1 here, where Unity's input manager eases them
    /// toward those values over several frames.
    /// </summary>
    public static float GetAxis(string axisName) => axisName switch
    {
        "Horizontal" => Axis("d", "a"),
        "Vertical" => Axis("w", "s"),
        "Mouse X" => mouseX,
        "Mouse Y" => mouseY,
        _ => 0
    };

    static float Axis(string positive, string negative) => (held.Contains(positive) ? 1 : 0) - (held.Contains(negative) ? 1 : 0);
}

public static class Time
{
    public static int frameCount { get; internal set; }
    /// <summary>
    /// Fixed at one sixtieth of a second, unlike Unity, where it is measured each frame, so
    /// Time.time is exactly frameCount / 60.
    /// </summary>
    public static float deltaTime => 1 / 60f;
    public static float time => frameCount * deltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static bool isPlaying { get; internal set; }
    public static void Quit() => isPlaying = false;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1, pitch = 1;
    public bool loop;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
}

// Mass 1, no gravity: a force over one frame changes the velocity, which moves the body each frame.
public class Rigidbody : Component
{
    public Vector3 velocity;
    public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
}

public class Collider : Component { }

public class Collision
{
    public GameObject gameObject;
}

// The ground is flat at y = 0.
public class CharacterController : Collider
{
    public bool isGrounded { get; private set; }

    public void Move(Vector3 motion)
    {
        var p = transform.position + motion;
        isGrounded = p.y <= 0;
        transform.position = isGrounded ? p with { y = 0 } : p;
    }
}

public class Animator : Component
{
    readonly Dictionary<string, int> integers = new();
    public void SetInteger(string name, int value) => integers[name] = value;
    public int GetInteger(string name) => integers.GetValueOrDefault(name);
}

public class LineRenderer : Behaviour
{
    readonly Vector3[] positions = new Vector3[2];
    public float startWidth;
    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
    public void SetWidth(float start, float end) => startWidth = start;
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color red => new(1, 0, 0);
    public static Color green => new(0, 1, 0);
    internal Color(N.Vector4 v) : this(v.X, v.Y, v.Z, v.W) { }
    internal N.Vector4 v => new(r, g, b, a);
    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public record struct GradientColorKey(Color color, float time);

public class Gradient
{
    public GradientColorKey[] colorKeys;

    public Color Evaluate(float time)
    {
        var from = colorKeys.LastOrDefault(k => k.time <= time, colorKeys[0]);
        var to = colorKeys.FirstOrDefault(k => k.time >= time, colorKeys[^1]);
        float t = to.time > from.time ? (time - from.time) / (to.time - from.time) : 0;
        return new(N.Vector4.Lerp(from.color.v, to.color.v, t));
    }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class HideInInspector : Attribute { }
