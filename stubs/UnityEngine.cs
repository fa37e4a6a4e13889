// A plain stand-in for the Unity engine: only the members that src/ calls, and Engine.Frame for its player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 up => new(0, 1, 0);
    public float magnitude => ((N.Vector3)this).Length();

    public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
    public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
    public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
    public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);

    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) =>
        Distance(current, target) <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / Distance(current, target));

    public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
    {
        N.Vector3 from = N.Vector3.Normalize(current), to = N.Vector3.Normalize(target), axis = N.Vector3.Cross(from, to);
        if (axis.Length() < 1e-6f)
            axis = N.Vector3.Cross(from, MathF.Abs(from.Y) < 0.9f ? N.Vector3.UnitY : N.Vector3.UnitX);
        float angle = MathF.Min(MathF.Acos(Math.Clamp(N.Vector3.Dot(from, to), -1, 1)), maxRadiansDelta);
        float length = current.magnitude + Math.Clamp(target.magnitude - current.magnitude, -maxMagnitudeDelta, maxMagnitudeDelta);
        return N.Vector3.Transform(from, N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle)) * length;
    }
}

public struct Quaternion
{
    N.Quaternion q;

    public static Quaternion identity => new() { q = N.Quaternion.Identity };

    public static Quaternion Euler(Vector3 e) => Turn(e.y * Degree, e.x * Degree, e.z * Degree);
    public static Quaternion LookRotation(Vector3 f) => Turn(MathF.Atan2(f.x, f.z), MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)), 0);
    public static Quaternion Inverse(Quaternion r) => new() { q = N.Quaternion.Inverse(r.q) };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new() { q = a.q * b.q };
    public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);

    const float Degree = MathF.PI / 180;

    static Quaternion Turn(float yaw, float pitch, float roll) => new() { q = N.Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll) };
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask m) => m.value;
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public class Material
{
    public string name;
}

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;

    public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    public static void Destroy(GameObject obj, float seconds = 0) => Engine.pending.Add((obj, Time.time + seconds));

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = original as GameObject ?? (original as Component).gameObject, copy = Copy(source, null);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy as T ?? copy.components[source.components.IndexOf(original as Component)] as T;
    }

    static GameObject Copy(GameObject source, Transform parent)
    {
        GameObject copy = new() { tag = source.tag, layer = source.layer };
        copy.transform.SetParent(parent);
        copy.transform.localPosition = source.transform.localPosition;
        copy.transform.localRotation = source.transform.localRotation;
        foreach (Component c in source.components.Skip(1))
        {
            // MemberwiseClone shares reference-type fields, such as lists, between the original
            // and the copy. Unity's Instantiate copies serialized fields instead.
            Component clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        foreach (Transform child in source.transform.children)
            Copy(child.gameObject, copy.transform);
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public readonly Transform transform;
    internal List<Component> components = new();

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new() { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// Without a matching method this does nothing. Unity's default SendMessage option requires a
    /// receiver and logs an error when none is found.
    /// </summary>
    public void SendMessage(string method, object argument = null)
    {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
            b.Call(method, argument);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
    internal bool started;

    /// <summary>
    /// An exception inside the invoked method escapes wrapped in TargetInvocationException. Unity
    /// logs exceptions from its messages and keeps running.
    /// </summary>
    internal void Call(string method, object argument = null) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, argument == null ? null : new[] { argument });
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    internal List<Transform> children = new();
    Transform parent;

    public Vector3 position
    {
        get => parent ? parent.position + parent.rotation * localPosition : localPosition;
        set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
    }

    public Quaternion rotation
    {
        get => parent ? parent.rotation * localRotation : localRotation;
        set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
    }

    public Vector3 forward => rotation * Vector3.forward;

    /// <summary>
    /// The local position and rotation are kept and the old parent keeps this child. Unity's
    /// SetParent keeps the world position by default and detaches from the old parent.
    /// </summary>
    public void SetParent(Transform p) => (parent = p)?.children.Add(this);
    public Transform GetChild(int index) => children[index];
    public void Translate(Vector3 v) => position += rotation * v;
    public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
}

public class Collider : Component
{
    public float radius = 0.5f;

    internal bool Touches(Vector3 centre, float r) => Vector3.Distance(centre, transform.position) <= r + radius;
}

public class MeshRenderer : Component
{
    public Material material;
}

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
        Object.FindObjectsOfType<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) == 1 && c.Touches(position, radius)).ToArray();
}

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<(GameObject obj, float time)> pending = new();
    static HashSet<(Collider, Collider)> touching = new();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        foreach (MonoBehaviour b in behaviours)
            b.Call("Update");
        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        HashSet<(Collider, Collider)> now = colliders
            .SelectMany(a => colliders.Where(b => b != a && b.Touches(a.transform.position, a.radius)).Select(b => (a, b))).ToHashSet();
        // Any pair of overlapping colliders triggers this, in both directions. Unity needs a
        // Rigidbody on one of them and a trigger collider.
        foreach ((Collider a, Collider b) in now.Except(touching).ToArray())
            a.gameObject.SendMessage("OnTriggerEnter", b);
        touching = now;
        foreach ((GameObject obj, float time) due in pending.Where(p => p.time <= Time.time).ToArray())
        {
            pending.Remove(due);
            Remove(due.obj, true);
        }
    }

    public static GameObject Prefab(GameObject root)
    {
        Remove(root, false);
        return root;
    }

    static void Remove(GameObject obj, bool destroy)
    {
        objects.Remove(obj);
        foreach (Object o in obj.components.Append<Object>(obj))
            o.destroyed |= destroy;
        foreach (Transform child in obj.transform.children)
            Remove(child.gameObject, destroy);
    }
}
