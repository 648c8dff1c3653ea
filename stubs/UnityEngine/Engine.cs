// Stands in for the Unity engine, as far as the crane scripts and their host use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool activeSelf = true;
		public string name;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool active
		{
			get => activeSelf && (transform.parent == null || transform.parent.gameObject.active);
			set => activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.active && g.name == name);
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	// A child's position is its parent's plus its local one; rotations are not handed down.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation;
		/// <summary>
		/// Both names read and write one field, unlike Unity, where localRotation is relative to
		/// the parent and rotation is in world space.
		/// </summary>
		public Quaternion localRotation { get => rotation; set => rotation = value; }

		public Transform parent
		{
			get;
			set
			{
				Vector3 kept = position;
				field = value;
				position = kept;
			}
		}

		public Vector3 position
		{
			get => (parent?.position ?? default) + localPosition;
			set => localPosition = value - (parent?.position ?? default);
		}

		List<Transform> children => GameObject.all.Select(g => g.transform).Where(t => t.parent == this).ToList();
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform GetChild(int index) => children[index];
	}

	public class MonoBehaviour : Component { public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine); }

	public class Camera : Component { public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }

	public static class Time { public static float timeScale = 1, deltaTime; }

	public static class Input { public static bool multiTouchEnabled; }

	// The host loads the scene asked for; -1 while none is.
	public static class Application
	{
		public static int loadedLevel = -1;
		/// <summary>
		/// Only records the index for the host to act on, unlike Unity, which loads the scene;
		/// loadedLevel is also writable here and starts at -1.
		/// </summary>
		public static void LoadLevel(int index) => loadedLevel = index;
	}

	public class Rigidbody : Component { public bool isKinematic; }

	public class AudioSource : Component { public float pitch = 1, volume = 1; }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// A box of size around its transform's position, moved by center.
	public class Collider : Component
	{
		public Vector3 center, size;
		public bool isTrigger;
		/// <summary>
		/// The box stays aligned with the world axes and ignores rotation, unlike Unity's
		/// BoxCollider, which turns with its transform.
		/// </summary>
		internal Vector3 min => transform.position + center - size * 0.5f;
		internal Vector3 max => transform.position + center + size * 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public static class Physics
	{
		// The nearest box along the ray, leaving out a box that the ray starts in.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = default;
			float nearest = float.MaxValue;
			foreach (Collider box in Engine.Active<Collider>())
			{
				float near = 0, far = float.MaxValue;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					float a = (box.min[i] - origin[i]) / direction[i], b = (box.max[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
					inside &= origin[i] >= box.min[i] && origin[i] <= box.max[i];
				}
				if (!inside && near <= far && near < nearest)
				{
					nearest = near;
					hit = new RaycastHit { point = origin + direction * near, transform = box.transform };
				}
			}
			return hit.transform != null;
		}
	}

	public class Terrain : Component { public TerrainData terrainData; }

	// Heights are fractions of size.y, indexed [y, x].
	public class TerrainData
	{
		float[,] heights = new float[1, 1];
		public Vector3 size;
		public int heightmapResolution { get => heights.GetLength(0); set => heights = new float[value, value]; }

		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			float[,] values = new float[height, width];
			for (int i = 0; i < values.Length; i++)
				values[i / width, i % width] = heights[yBase + i / width, xBase + i % width];
			return values;
		}

		public void SetHeights(int xBase, int yBase, float[,] values)
		{
			int width = values.GetLength(1);
			for (int i = 0; i < values.Length; i++)
				heights[yBase + i / width, xBase + i % width] = values[i / width, i % width];
		}
	}

	// The frame driver: the host builds a scene, then runs it a frame at a time.
	public static class Engine
	{
		static HashSet<Component> started = new HashSet<Component>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<(IEnumerator routine, float until)> routines = new List<(IEnumerator, float)>();
		static float scaledTime;

		public static void Clear()
		{
			GameObject.all.Clear();
			started.Clear();
			routines.Clear();
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			scaledTime += Time.deltaTime;
			Send(null);
			if (Time.timeScale > 0)
				Send("FixedUpdate");
			var boxes = Active<Collider>();
			var now = boxes.Where(t => t.isTrigger).SelectMany(t => boxes.Where(o => o != t && Enumerable.Range(0, 3).All(i => t.min[i] <= o.max[i] && o.min[i] <= t.max[i])).Select(o => (t, o))).ToHashSet();
			// OnTriggerEnter goes only to the trigger's own object and needs no Rigidbody, unlike
			// Unity, which sends it to both objects and needs a Rigidbody on one.
			foreach (var (trigger, other) in now.Except(touching))
				foreach (MonoBehaviour behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().Where(b => b.gameObject.active))
					Call(behaviour, "OnTriggerEnter", other);
			touching = now;
			Send("Update");
			foreach (var waiting in routines.Where(r => r.until <= scaledTime).ToList())
			{
				routines.Remove(waiting);
				Resume(waiting.routine);
			}
		}

		internal static List<T> Active<T>() => GameObject.all.Where(g => g.active).SelectMany(g => g.components).OfType<T>().ToList();

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((routine, scaledTime + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.gameObject.active))
			{
				if (started.Add(behaviour))
					Call(behaviour, "Start");
				if (message != null)
					Call(behaviour, message);
			}
		}

		static void Call(Component behaviour, string message, params object[] args) =>
			behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
	}
}

namespace UnityEngine.UI
{
	public class Slider : Component { public float value; }

	public class Text : Component { }
}
