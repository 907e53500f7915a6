/*
 * Stand-in for the Unity engine, not Unity itself: objects, components and transforms. A destroyed
 * object tests false and equals null, as in Unity. Instantiate copies a whole object with its
 * children and components, copying public fields and pointing references inside the original at
 * the copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }
		public override string ToString() => name;

		public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		internal virtual void Kill() => destroyed = true;

		public static void Destroy(Object o, float t = 0) => Engine.doomed.Add((o, Time.time + t));
		public static void DestroyImmediate(Object o) => o.Kill();

		/// <summary>
		/// Searches only components, unlike Unity. Asking for GameObject here returns an empty
		/// array.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).Cast<Object>().ToArray();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Accepts only a GameObject, and a component throws on the cast. Unity would copy the
		/// component's object and return the copy's component. Only public fields are carried over.
		/// Non-public fields keep their defaults, even those Unity serializes.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			var copy = Copy((GameObject)original, map);
			copy.name += "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component))
				foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			foreach (var c in original.components)
				map[c] = c is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (var child in original.transform.children)
				Copy(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Array array) {
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value != null && map.TryGetValue(value, out var mapped) ? mapped : value;
		}
	}

	public enum PrimitiveType { Cube }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = (Transform)Add(new Transform());
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();

		/// <summary>
		/// Matches only the exact name. Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.Active().Find(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().Find(g => g.tag == tag);

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var g = new GameObject(type.ToString());
			g.AddComponent<Renderer>();
			g.AddComponent<Collider>();
			return g;
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (var c in components)
				c.destroyed = true;
			foreach (var child in transform.children.ToList())
				child.gameObject.Kill();
			transform.parent = null;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		internal override void Kill()
		{
			base.Kill();
			gameObject.components.Remove(this);
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// Keeps the local position, rotation and scale.
		public Transform parent {
			get => parentTransform;
			// Unity's parent setter keeps the world position instead. Here, a child moved under a
			// moved or scaled parent ends up somewhere else in the world.
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
			set {
				if (parent == null) {
					localPosition = value;
					return;
				}
				Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? rotation * translation : translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		// Turns forward toward the target, keeping world up: pitch and yaw, no roll.
		public void LookAt(Vector3 target)
		{
			var f = (target - position).normalized;
			rotation = Quaternion.Euler(-(float)Math.Asin(f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
		}
		public void LookAt(Transform target) => LookAt(target.position);

		public Transform GetChild(int index) => children[index];
		public int GetChildCount() => children.Count;
		/// <summary>
		/// Checks direct children only. Unity's Transform.Find also follows paths with slashes.
		/// </summary>
		public Transform Find(string name) => children.Find(c => c.name == name);
		public Transform FindChild(string name) => Find(name);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// The routine runs to its first yield at once. A yield that is not WaitForSeconds, such as
		/// null, resumes in the same frame's routine pass, after Update. Unity would resume it on
		/// the next frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		// Calls the script's message method of that name, public or not, where it has one.
		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class Collider : Component { }
	public class Renderer : Component { }

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	public class Animation : Component
	{
		public bool playAutomatically, isPlaying;
		public void Play() => isPlaying = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) => Engine.Report("sound " + clip.name);
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are ignored, unlike Unity, where the texture keeps and reports them.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;

		// The active camera tagged MainCamera.
		public static Camera main => Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public static Camera mainCamera => main;

		// Perspective with a vertical field of view: pixels from the bottom left, z the depth.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / v.z;
			return new Vector3(Screen.width / 2f + v.x * k, Screen.height / 2f + v.y * k, v.z);
		}
	}
}
