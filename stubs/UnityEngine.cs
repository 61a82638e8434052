// Stand-in for the Unity engine, not a rebuilt engine: only the members that src/ and the example
// call, enough to run the game's scripts here. Engine.Frame is the stand-in's own entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;
    internal static List<GameObject> live = new();
    internal const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static bool Gone(Object o) => (object)o == null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static T[] FindObjectsOfType<T>() where T : Object => live.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = Instantiate(original, null);
        (clone.transform.position, clone.transform.rotation) = (position, rotation);
        return clone;
    }

    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var map = new Dictionary<Object, Object>();
        var clone = Copy(original, map);
        clone.name += "(Clone)";
        // A field that pointed into the original points into the clone.
        foreach (var o in map.Values)
            for (var t = o.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(all | BindingFlags.DeclaredOnly))
                    if (f.GetValue(o) is Object v && map.TryGetValue(v, out var c))
                        f.SetValue(o, c);
        clone.transform.parent = parent;
        foreach (var m in map.Values.OfType<MonoBehaviour>())
            m.Call("Awake");
        return clone;
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
    {
        var clone = (GameObject)(map[original] = (Object)original.MemberwiseClone());
        live.Add(clone);
        clone.components = original.components.Select(k => (Component)(map[k] = (Object)k.MemberwiseClone())).ToList();
        clone.transform.children = original.transform.children.Select(t => Copy(t.gameObject, map).transform).ToList();
        return clone;
    }

    /// <summary>
    /// Destroy takes effect at once here, and a destroyed component stays in its object's list so
    /// GetComponent can still return it, unlike Unity, which destroys at the end of the frame and
    /// then removes the component.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject g)
        {
            foreach (Transform child in g.transform)
                Destroy(child.gameObject);
            g.transform.parent = null;
            live.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
        }
        obj.destroyed = true;
    }
}

public class GameObject : Object
{
    internal List<Component> components = new();
    /// <summary>
    /// SetActive only flips this flag, so an inactive object still gets Start and Update and is
    /// still found by FindObjectsOfType in this stub, unlike Unity, which skips inactive objects
    /// for both.
    /// </summary>
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        live.Add(this);
        AddComponent<Transform>();
    }

    public Transform transform => (Transform)components[0];
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        (c as MonoBehaviour)?.Call("Awake");
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
}

public class MonoBehaviour : Component
{
    // Unity calls Awake, Start and Update by name, though they are private.
    internal void Call(string method) => GetType().GetMethod(method, all)?.Invoke(this, null);
}

public class Transform : Component, IEnumerable
{
    /// <summary>
    /// Position is a plain world value that does not follow the parent, unlike Unity, where moving
    /// a parent moves its children.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new(1, 1, 1);
    internal List<Transform> children = new();
    Transform parentTransform;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    N.Quaternion q;
    Quaternion(N.Quaternion q) => this.q = q;
    public static Quaternion identity => new(N.Quaternion.Identity);
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));

    public static Quaternion AngleAxis(float angle, Vector3 axis)
        => new(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new(axis.x, axis.y, axis.z)), angle * MathF.PI / 180));

    // Degrees from 0 to 360, in Unity's order: z, then x, then y.
    public Vector3 eulerAngles => new(
        Deg(MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
        Deg(MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
        Deg(MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));

    static float Deg(float radians) => (radians * 180 / MathF.PI + 360) % 360;
}

public static class Mathf
{
    public static float Sin(float f) => MathF.Sin(f);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float timeSinceLevelLoad { get; internal set; }
    public static float realtimeSinceStartup { get; internal set; }
}

public static class Engine
{
    static HashSet<MonoBehaviour> started = new();

    // One frame of a fixed 60th of a second: each new component's Start, then every Update.
    public static void Frame()
    {
        Time.deltaTime = 1 / 60f;
        Time.timeSinceLevelLoad += Time.deltaTime;
        Time.realtimeSinceStartup += Time.deltaTime;
        var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (var m in behaviours)
            if (!m.destroyed && started.Add(m))
                m.Call("Start");
        foreach (var m in behaviours)
            if (!m.destroyed)
                m.Call("Update");
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class Animator : Component
{
    HashSet<string> triggers = new();
    /// <summary>
    /// Triggers are never cleared here, unlike Unity, where a transition consumes a trigger.
    /// </summary>
    public void SetTrigger(string name) => triggers.Add(name);
    public bool GetBool(string name) => triggers.Contains(name);
}

public class Sprite : Object { }

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class SerializeFieldAttribute : Attribute { }

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
    public int order;
}
