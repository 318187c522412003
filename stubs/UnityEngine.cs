// Stand-in for the Unity engine: what src/ calls, and a frame loop for coroutines and tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
}

public class GameObject : Object
{
    public readonly Transform transform = new();
    private readonly List<Component> components = new();

    public GameObject(string name) => this.name = name;

    // Awake, then Start, run at once.
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this, name = name };
        components.Add(component);
        foreach (var message in new[] { "Awake", "Start" })
        {
            // A public Awake or Start is not found here, while Unity calls them whatever their
            // access.
            typeof(T).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Time.StartRoutine(routine);
}

public class Transform
{
    public Vector3 position;
    public Vector3 localScale = new(1, 1, 1);
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Color color = new() { a = 1 };
}

public class Sprite : Object { }

public struct Color
{
    public float a;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
}

public struct Vector2
{
    public float x, y;
    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => Vector3.Lerp(a, b, t);
    public static Vector2 operator *(Vector2 v, float d) => new() { x = v.x * d, y = v.y * d };
    public static implicit operator Vector2(Vector3 v) => new() { x = v.x, y = v.y };
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public static class Mathf
{
    /// <summary>
    /// Unlike Unity's Mathf.Lerp, t is not clamped to 0..1.
    /// </summary>
    public static float Lerp(float a, float b, float t) => a + (b - a) * t;
}

public static class Time
{
    public static float deltaTime;
    private static readonly List<IEnumerator> routines = new();

    // A routine runs up to its first yield at once, then one step a frame.
    internal static void StartRoutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add(routine);
        }
    }

    // One frame; true while a routine or tween is still running.
    public static bool RunFrame(float length)
    {
        deltaTime = length;
        // Whatever a routine yields, it resumes on the next frame, unlike Unity, where a yielded
        // wait delays it.
        routines.RemoveAll(routine => !routine.MoveNext());
        return routines.Count > 0;
    }
}

public static class Debug
{
    public static void LogWarning(object message, Object context) => Console.WriteLine(message);
}

public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

public class RequireComponent : Attribute
{
    public RequireComponent(Type type) { }
}
