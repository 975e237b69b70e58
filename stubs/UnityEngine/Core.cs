// Stand-in for the Unity engine: objects, components, transforms and the script base class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }

		// As in Unity, a destroyed object compares equal to null and converts to false.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name;

		public static void Destroy(Object o, float t = 0f) => SceneManager.Destroy(o, t);
		/// <summary>
		/// A child object marks its root as persistent here, whereas Unity's DontDestroyOnLoad only
		/// works on root objects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}
		/// <summary>
		/// Always returns the cloned GameObject, even when given a component, whereas Unity returns
		/// the matching component of the clone.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			return SceneManager.Clone(src, position, rotation);
		}
		public static T FindObjectOfType<T>() where T : Object => SceneManager.Active<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => SceneManager.Active<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, persistent, active = true;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		internal GameObject(bool bare) { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			SceneManager.Add(this);
			foreach (Type t in types)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			active = value;
			if (value) SceneManager.Activated(this);
		}

		Component Attach(Component c) { c.gameObject = this; components.Add(c); return c; }
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			Component c = Attach((Component)Activator.CreateInstance(t, true));
			SceneManager.Added(c);
			return c;
		}

		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree())
					yield return g;
		}

		public bool CompareTag(string t) => tag == t;
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string t) => SceneManager.objects.FirstOrDefault(g => g.activeInHierarchy && g.inScene && g.tag == t);

		/// <summary>Calls the method on every script of this object and its parents; logs an error when none has it.</summary>
		public void SendMessageUpwards(string methodName)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
					received |= SceneManager.Send(mb, methodName);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public void SendMessageUpwards(string methodName) => gameObject.SendMessageUpwards(methodName);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => SceneManager.StartCoroutine(this, routine);

		/// <summary>Calls the named method whatever its access, and runs what it returns when that is a coroutine.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			object result = SceneManager.Call(this, methodName);
			return result is IEnumerator routine ? StartCoroutine(routine) : new Coroutine { done = true };
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get => _parent;
			// Keeps localPosition, so the world position moves with the new parent; Unity's parent
			// setter keeps the world position instead.
			set
			{
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
			}
		}
		public Transform root => _parent == null ? this : _parent.root;
		public Vector3 position
		{
			// Only the parents' offsets are added: unlike Unity, parent rotation and scale don't
			// enter the world position.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

		/// <summary>A direct child by name, active or not.</summary>
		public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);
		/// <summary>
		/// Rotate ignores its space argument and just adds Euler angles, and Translate moves along
		/// world axes, whereas Unity's default for both is the object's local axes.
		/// </summary>
		public void Rotate(Vector3 euler, Space space = Space.Self) { eulerAngles += euler; }
		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		bool _allow = true;
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0.9f;
		public bool allowSceneActivation
		{
			get => _allow;
			set { _allow = value; if (value && scene != null) SceneManager.Queue(scene, this); }
		}
	}
}
