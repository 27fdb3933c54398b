// Stand-in for the Unity engine (UnityEngine), not Unity itself: only the members that src/ and the
// host use. The objects live in one scene; Engine is the host's side: it clears the scene, holds
// the layer names and runs frames as Unity's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		/// <summary>Layer names by index, as the project's settings hold them.</summary>
		public static readonly string[] layerNames = new string[32];
		/// <summary>False in the editor's edit mode: AddComponent then calls no Awake.</summary>
		public static bool playing = true;

		/// <summary>Destroys every object of the scene.</summary>
		public static void Clear()
		{
			foreach (GameObject gameObject in objects)
			{
				gameObject.destroyed = true;
				gameObject.components.ForEach(component => component.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			Gizmos.lines.Clear();
			playing = true;
		}

		/// <summary>One frame: Start once, Update on enabled behaviours of active objects, then each coroutine resumes once.</summary>
		public static void Frame()
		{
			List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(behaviour => behaviour.enabled).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			behaviours.ForEach(behaviour => behaviour.Call("Update"));
			foreach (var coroutine in coroutines.ToList())
			{
				if (coroutines.Contains(coroutine) && !coroutine.routine.MoveNext())
					coroutines.Remove(coroutine);
			}
			Input.keysUp.Clear();
		}
	}

	/// <summary>A destroyed object is == null and false, as in Unity.</summary>
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (!Alive(a) && !Alive(b)) || ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(gameObject => gameObject.activeSelf).SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			if (Engine.playing)
				(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the named method on each behaviour that has it; an error when none has it.</summary>
		public void SendMessage(string methodName, object value)
		{
			List<MonoBehaviour> receivers = components.OfType<MonoBehaviour>().Where(behaviour => behaviour.Method(methodName) != null).ToList();
			if (receivers.Count == 0)
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
			receivers.ForEach(behaviour => behaviour.Method(methodName).Invoke(behaviour, new[] { value }));
		}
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
		internal bool started;

		internal MethodInfo Method(string methodName) =>
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		internal void Call(string methodName) => Method(methodName)?.Invoke(this, null);

		/// <summary>Runs the routine to its first yield, then once a frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.coroutines.Add((this, routine));
		}

		public void StopAllCoroutines() => Engine.coroutines.RemoveAll(coroutine => coroutine.owner == this);
	}

	public sealed class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.AngleAxis(angle, axis);
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public Material material;
		public Bounds bounds => GetComponent<BoxCollider>().bounds;
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		/// <summary>The world box: position, and size times localScale; rotation is left out.</summary>
		public Bounds bounds => new Bounds(transform.position,
			new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z));
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float aspect = 16f / 9;
		public static Camera main => Object.FindObjectOfType<Camera>();
		/// <summary>No screen here: the point on the camera's axis at depth position.z.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * Vector3.forward * position.z;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest box collider on the mask's layers within maxDistance; one holding the origin is skipped.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float nearest = maxDistance;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				Bounds bounds = box.bounds;
				if ((layerMask & 1 << box.gameObject.layer) != 0 && !bounds.Contains(ray.origin)
					&& bounds.IntersectRay(ray, out float distance) && distance <= nearest)
				{
					nearest = distance;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		public static int NameToLayer(string layerName) => Array.IndexOf(Engine.layerNames, layerName);
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static readonly List<(Color color, Vector3 from, Vector3 to)> lines = new List<(Color, Vector3, Vector3)>();
		public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((color, from, to));
	}

	public enum KeyCode { I = 105, K = 107, U = 117 }

	public static class Input
	{
		/// <summary>The keys released this frame, set by the host.</summary>
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
	}

	public static class Time
	{
		public static readonly float deltaTime = 1f / 60;
	}

	public static class Debug
	{
		public static bool isDebugBuild;
	}

	public static class Application
	{
		public static string identifier = "";
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class WaitForEndOfFrame { }
}
