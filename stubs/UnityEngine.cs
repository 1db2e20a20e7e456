// Stand-in for the Unity engine: the members this project calls, on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	bool destroyed;

	public string name;

	// False when null or destroyed.
	public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

	/// <summary>
	/// Takes effect at once in this stub, while Unity destroys the object after the current Update
	/// loop.
	/// </summary>
	public static void Destroy(Object obj)
	{
		obj.destroyed = true;
		(obj as GameObject)?.SetActive(false);
	}
}

public class GameObject : Object
{
	public string tag;
	public Transform transform;
	public bool activeSelf { get; private set; } = true;
	readonly List<Component> components = new();

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
	}

	public T AddComponent<T>() where T : Component, new()
	{
		T component = new T { gameObject = this };
		components.Add(component);
		// Awake runs even on an inactive object in this stub, while Unity waits for its first
		// activation; Start and Update are never called here.
		Call(component, "Awake", null);
		if (activeSelf) Call(component, "OnEnable", null);
		return component;
	}

	public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

	public void SetActive(bool value)
	{
		if (activeSelf == value) return;
		// No OnDisable is sent on deactivation in this stub, unlike Unity.
		activeSelf = value;
		if (value) SendMessage("OnEnable", null);
		else MonoBehaviour.routines.RemoveAll(routine => routine.owner?.gameObject == this);
	}

	public void SendMessage(string methodName, object value) => components.ToList().ForEach(component => Call(component, methodName, value));

	// Private and inherited methods count.
	internal static object Call(Component target, string methodName, object value)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
		}
		return null;
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;

	public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

	/// <summary>
	/// Inactive children are searched in this stub, while Unity's default skips them.
	/// </summary>
	public T GetComponentInChildren<T>() where T : class =>
		GetComponent<T>() ?? transform.Cast<Transform>().Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

	public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();

	public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component, IEnumerable
{
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 localScale = Vector3.one;
	Transform parentTransform;
	readonly List<Transform> children = new();

	/// <summary>
	/// The old parent keeps this child in its list in this stub, unlike Unity.
	/// </summary>
	public Transform parent { get => parentTransform; set => (parentTransform = value)?.children.Add(this); }

	public Vector3 up => new Vector3(-Mathf.Sin(rotation.angle), Mathf.Cos(rotation.angle), 0);

	public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class MonoBehaviour : Component
{
	internal record Routine(MonoBehaviour owner, string name, IEnumerator body)
	{
		public Func<bool> ready;
	}

	internal static readonly List<Routine> routines = new();

	public void StartCoroutine(string methodName, object value = null) => Run((IEnumerator)GameObject.Call(this, methodName, value), this, methodName);

	public void StopCoroutine(string methodName) => routines.RemoveAll(routine => routine.owner == this && routine.name == methodName);

	// Runs the coroutine at once up to its first yield.
	internal static void Run(IEnumerator body, MonoBehaviour owner, string name)
	{
		Routine routine = new Routine(owner, name, body);
		routines.Add(routine);
		Resume(routine);
	}

	internal static void Resume(Routine routine)
	{
		if (!routine.body.MoveNext())
		{
			routines.Remove(routine);
			return;
		}
		object current = routine.body.Current;
		float due = current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
		routine.ready = current is WaitUntil until ? until.predicate : () => Time.Reached(due);
		// A condition that holds already does not wait a frame.
		if (current is WaitUntil && routine.ready()) Resume(routine);
	}
}

public record WaitForSeconds(float seconds);

public record WaitUntil(Func<bool> predicate);

public static class Time
{
	public static float time;
	public static float deltaTime;

	// The host's call: one frame, resuming what is due.
	public static void RunFrame(float length)
	{
		deltaTime = length;
		time += length;
		foreach (MonoBehaviour.Routine routine in MonoBehaviour.routines.ToArray())
		{
			if (MonoBehaviour.routines.Contains(routine) && routine.ready()) MonoBehaviour.Resume(routine);
		}
	}

	// Within a millisecond, as float sums drift.
	internal static bool Reached(float moment) => time >= moment - 0.001f;
}

// Orthographic; screen z is the distance in front of it.
public class Camera : Component
{
	public static Camera main;
	public float orthographicSize;
	public int pixelWidth, pixelHeight;

	float PixelsPerUnit => pixelHeight / (2f * orthographicSize);

	public Vector3 WorldToScreenPoint(Vector3 point)
	{
		Vector3 d = point - transform.position;
		return new Vector3(d.x * PixelsPerUnit + pixelWidth / 2f, d.y * PixelsPerUnit + pixelHeight / 2f, d.z);
	}

	public Vector3 ScreenToWorldPoint(Vector3 point) =>
		transform.position + new Vector3((point.x - pixelWidth / 2f) / PixelsPerUnit, (point.y - pixelHeight / 2f) / PixelsPerUnit, point.z);
}

public class SpriteRenderer : Component
{
	public Color color = new Color(1, 1, 1, 1);
}

public class Collider2D : Component { }

public class AudioClip : Object { }

public class AudioSource : Component
{
	/// <summary>
	/// Only prints the clip's name in this stub, where Unity plays the sound.
	/// </summary>
	public void PlayOneShot(AudioClip clip) => Console.WriteLine("AudioSource: " + clip.name);
}

public record struct Vector3(float x, float y, float z)
{
	public static Vector3 zero => default;
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
	{
		Vector3 d = target - current;
		float distance = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
	}

	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Only the turn about z, as in a 2D game.
public struct Quaternion
{
	internal float angle;

	public static Quaternion identity => default;
	/// <summary>
	/// Keeps only the z angle in this stub, while Unity's Euler combines all three axes.
	/// </summary>
	public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z * Mathf.Deg2Rad };
}

public record struct Color(float r, float g, float b, float a);

public static class Mathf
{
	public const float Deg2Rad = MathF.PI / 180f;

	public static float Sin(float f) => MathF.Sin(f);
	public static float Cos(float f) => MathF.Cos(f);
}

public static class Random
{
	public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
}
