// Stand-in for the Unity engine: scene loading, the frame loop (Start, Update, OnGUI, coroutines)
// and message calls. The host (the example, the tests) registers scenes and runs frames here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public float resumeAt;
			public Coroutine handle = new Coroutine();
		}

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly List<(string name, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();
		static bool building;

		public static string activeScene { get; private set; }

		public static void Register(string name, Action build) { scenes[name] = build; }

		/// <summary>Unloads all but the DontDestroyOnLoad objects, builds the scene, then calls every Awake.</summary>
		public static void LoadScene(string name)
		{
			// Builds the scene and calls every Awake within this call, whereas Unity's LoadScene
			// finishes only in the next frame; an unregistered name is only logged here, while
			// Unity logs an error.
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			foreach (GameObject go in objects.Where(g => g.inScene && g.transform.parent == null && !g.persistent).ToList())
				Kill(go);
			routines.RemoveAll(r => !r.owner);
			activeScene = name;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToList())
				Awake(go);
		}

		/// <summary>Takes an object out of the scene so it only serves as a prefab for Instantiate.</summary>
		public static void MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.Tree()) { g.inScene = false; objects.Remove(g); }
		}

		/// <summary>Finds a scene object by name, active or not.</summary>
		public static GameObject Find(string name) => objects.FirstOrDefault(g => g.inScene && !g.destroyed && g.name == name);

		/// <summary>One frame: pending Start, FixedUpdate and Update, OnGUI, coroutines, then destroys and scene loads.</summary>
		public static void Frame()
		{
			// FixedUpdate runs once per frame rather than on its own fixed timestep as in Unity,
			// Time.time grows by deltaTime without Time.timeScale, and no LateUpdate is ever
			// called.
			Time.time += Time.deltaTime;
			// As in Unity, a coroutine started during this frame resumes from its yield next frame.
			var waiting = routines.ToList();
			var live = Behaviours().ToList();
			foreach (MonoBehaviour mb in live.Where(m => !m.started && m.enabled && m.gameObject.activeInHierarchy))
			{
				mb.started = true;
				Send(mb, "Start");
			}
			foreach (string step in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour mb in Behaviours().Where(m => m.started && m.enabled).ToList())
					Send(mb, step);
			GUI.labels.Clear();
			// OnGUI is called once a frame, where Unity calls it for each GUI event, at least for
			// layout and repaint.
			foreach (MonoBehaviour mb in Behaviours().Where(m => m.started && m.enabled).ToList())
				Send(mb, "OnGUI");
			// Coroutines resume after OnGUI here; Unity resumes yield null and WaitForSeconds
			// right after Update.
			foreach (Routine r in waiting)
				if (Ready(r)) Step(r);
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
			{
				doomed.Remove(d);
				Kill(d.obj);
			}
			Input.EndFrame();
			while (loads.Count > 0)
			{
				var (name, op) = loads[0];
				loads.RemoveAt(0);
				LoadScene(name);
				if (op != null) op.isDone = true;
			}
		}

		/// <summary>Runs frames while a Start is pending or a coroutine still runs (waiting on a request, a timer or a frame), at least one and at most maxFrames.</summary>
		public static int RunUntilIdle(int maxFrames = 3000)
		{
			DateTime limit = DateTime.Now.AddSeconds(20);
			int n = 0;
			do
			{
				if (routines.Any(r => r.wait is WWW w && !w.isDone)) Thread.Sleep(2);
				Frame();
				n++;
			} while ((routines.Count > 0 || loads.Count > 0 || Behaviours().Any(m => !m.started && m.enabled)) && n < maxFrames && DateTime.Now < limit);
			return n;
		}

		static IEnumerable<MonoBehaviour> Behaviours() => Active<MonoBehaviour>();

		internal static IEnumerable<T> Active<T>() where T : Object =>
			objects.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

		internal static void Add(GameObject go) { go.inScene = true; objects.Add(go); }

		internal static void Added(Component c)
		{
			if (!building && c is MonoBehaviour && c.gameObject.inScene) Awake(c.gameObject);
		}

		internal static void Activated(GameObject go)
		{
			if (!building && go.inScene)
				foreach (GameObject g in go.Tree()) Awake(g);
		}

		static void Awake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
		}

		internal static void Queue(string name, AsyncOperation op) { loads.Add((name, op)); }

		internal static void Destroy(Object o, float t)
		{
			if (o) doomed.Add((o, Time.time + t));
		}

		static void Kill(Object o)
		{
			if (!o) return;
			if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)o;
			go.transform.parent = null;
			foreach (GameObject g in go.Tree().ToList())
			{
				g.destroyed = true;
				foreach (Component comp in g.components) comp.destroyed = true;
				objects.Remove(g);
			}
		}

		internal static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object copy)) f.SetValue(c, copy);
			root.name = src.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (GameObject g in root.Tree().ToList()) Add(g);
			foreach (GameObject g in root.Tree().ToList()) Awake(g);
			return root;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(true) { name = src.name, tag = src.tag, active = src.active };
			map[src] = go;
			foreach (Component c in src.components)
			{
				var copy = (Component)memberwiseClone.Invoke(c, null);
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
				go.components.Add(copy);
				map[c] = copy;
				if (copy is Transform t)
				{
					go.transform = t;
					t.children = new List<Transform>();
					t._parent = parent;
					parent?.children.Add(t);
				}
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		static bool Ready(Routine r)
		{
			if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return false; }
			switch (r.wait)
			{
				case WaitForSeconds _: return Time.time >= r.resumeAt;
				case WWW w: return w.isDone;
				case AsyncOperation op: return op.isDone;
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		static void Step(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				r.handle.done = true;
				return;
			}
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds ws) r.resumeAt = Time.time + ws.seconds;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The script's method of that name, whatever its access; looked up once a type.</summary>
		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = found;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
		}

		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name);
			return m == null ? null : Invoke(mb, m, args);
		}

		/// <summary>Calls a message method on one script when it has it; true when it had it.</summary>
		public static bool Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			// Any message that returns an enumerator runs as a coroutine here, Awake and Update
			// included; Unity allows this for Start and some event messages but not for Awake or
			// Update.
			if (Invoke(mb, m, args) is IEnumerator routine) mb.StartCoroutine(routine);
			return true;
		}
	}
}
