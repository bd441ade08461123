// Stand-in for the player loop that a Unity build runs (UnityEngine): not Unity's API but the host's side of it.
// The host program registers a builder per scene, loads the first one and runs frames; this class does the rest:
// lifecycle messages, coroutines, destruction at the end of the frame, scene changes and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<GameObject> objects = new List<GameObject>();
		static List<Object> toDestroy = new List<Object>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		internal static string pending;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>Game time added by each frame, and real milliseconds slept by each frame.</summary>
		public static float step = 1f / 30f;
		public static int sleepMs = 3;
		/// <summary>The scene now loaded, and whether Application.Quit was called.</summary>
		public static string scene { get; private set; }
		public static bool quit { get; internal set; }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Forgets every object, the time, the keys and the loaded PlayerPrefs: a new run of the program.</summary>
		public static void Reset()
		{
			objects = new List<GameObject>();
			toDestroy = new List<Object>();
			coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
			keys.Clear();
			pending = null;
			scene = null;
			quit = false;
			Time.time = 0;
			PlayerPrefs.Unload();
		}

		public static void Load(string name) { pending = name; Frame(); }

		/// <summary>The scene's objects in hierarchy order, inactive ones included.</summary>
		public static List<GameObject> Objects()
		{
			var list = new List<GameObject>();
			foreach (var g in objects) if (g.transform.parent == null) Walk(g, list);
			return list;
		}
		static void Walk(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (var c in g.transform.children) Walk(c.gameObject, list);
		}

		/// <summary>Makes a template outside the scene: never updated, only copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject g)
		{
			foreach (var o in Tree(g)) { o.isPrefab = true; objects.Remove(o); }
			return g;
		}

		/// <summary>Holds a key down for the next frame.</summary>
		public static void PressKey(KeyCode k) { keys.Add(k); }

		public static void Frame()
		{
			// Game time advances by the fixed step each frame, however long the frame really took;
			// in Unity, deltaTime is the measured time of the last frame.
			Time.deltaTime = step;
			Time.time += step;
			var scripts = new List<MonoBehaviour>();
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy) foreach (var c in g.components) if (c is MonoBehaviour m) scripts.Add(m);
			foreach (var m in scripts)
				if (Live(m) && !m.started) { m.started = true; Call(m, "Start"); }
			foreach (var m in scripts)
				if (Live(m) && m.started) Call(m, "Update");
			var running = coroutines;
			coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
			foreach (var c in running)
				if (Live(c.Key)) Step(c.Key, c.Value);
			keys.Clear();
			EndOfFrame();
			Thread.Sleep(sleepMs);
		}

		static bool Live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.go.activeInHierarchy; }

		static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				var list = toDestroy;
				toDestroy = new List<Object>();
				foreach (var o in list) DestroyNow(o);
			}
			if (pending == null) return;
			string name = pending;
			pending = null;
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it");
				return;
			}
			foreach (var g in Objects()) if (g.transform.parent == null) DestroyNow(g);
			objects = new List<GameObject>();
			coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
			scene = name;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (var g in Objects()) if (g.activeInHierarchy) foreach (var c in g.components.ToArray()) Wake(c);
		}

		internal static void Created(GameObject g) { objects.Add(g); }

		internal static void Added(Component c)
		{
			if (!building && !c.go.isPrefab && c.go.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			var m = c as MonoBehaviour;
			if (m == null || m.destroyed || m.go.isPrefab) return;
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.enabled && !m.onEnabled && m.go.activeInHierarchy) { m.onEnabled = true; Call(m, "OnEnable"); }
		}

		static void Sleep(Component c)
		{
			if (c is MonoBehaviour m && m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); }
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (building || g.isPrefab) return;
			foreach (var o in Tree(g))
				if (o.activeInHierarchy == nowActive)
					foreach (var c in o.components.ToArray())
						if (nowActive) Wake(c); else Sleep(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var m = b as MonoBehaviour;
			if (building || m == null || !m.awoken || !m.go.activeInHierarchy) return;
			if (m.enabled) Wake(m); else Sleep(m);
		}

		static List<GameObject> Tree(GameObject g)
		{
			var list = new List<GameObject>();
			Walk(g, list);
			return list;
		}

		internal static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				var tree = Tree(g);
				foreach (var x in tree) if (x.activeInHierarchy) foreach (var c in x.components) Sleep(c);
				foreach (var x in tree)
				{
					foreach (var c in x.components) { if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy"); c.destroyed = true; }
					x.destroyed = true;
					objects.Remove(x);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				Sleep(c);
				if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
			}
		}

		internal static Object Instantiate(Object original)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool was = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) Rewire((Component)pair.Value, map);
			}
			finally { building = was; }
			if (!building) foreach (var g in Tree(copy)) if (g.activeInHierarchy) foreach (var c in g.components.ToArray()) Wake(c);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { layer = src.layer };
			g.SetActive(src.activeSelf);
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			g.transform.localEulerAngles = src.transform.localEulerAngles;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				// Components are copied field by field with MemberwiseClone, private and
				// non-serialized fields included, and Rewire then remaps only Object fields,
				// arrays and generic lists, so other class-typed fields, such as a Button's
				// onClick event, stay shared with the original; Unity copies only serialized
				// fields and gives each copy its own instances of serializable classes.
				var copy = (Component)c.Copy();
				if (copy is MonoBehaviour m) m.awoken = m.started = m.onEnabled = false;
				g.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		/// <summary>In a copy, references to objects inside the original point to the copy's own objects.</summary>
		static void Rewire(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
					else if (v is Array a)
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
						f.SetValue(c, copy);
					}
					else if (v is IList l && v.GetType().IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in l) copy.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
						f.SetValue(c, copy);
					}
				}
		}

		internal static void StartCoroutine(MonoBehaviour m, IEnumerator routine) { Step(m, routine); }

		/// <summary>
		/// The value a coroutine yields is never read, so every yield, a WaitForSeconds or another
		/// coroutine included, resumes in the next frame; Unity waits for the yielded instruction.
		/// </summary>
		static void Step(MonoBehaviour m, IEnumerator routine)
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); return; }
			if (more) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(m, routine));
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { found = mi; break; }
			methods[key] = found;
			return found;
		}

		static void Call(MonoBehaviour m, string name) { Invoke(m, Find(m.GetType(), name), null); }

		static void Invoke(Component c, MethodInfo mi, object value)
		{
			if (mi == null) return;
			try
			{
				object result = mi.Invoke(c, mi.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator e && c is MonoBehaviour m) Step(m, e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}

		/// <summary>Calls the method on every script of the object; true when one has it.</summary>
		internal static bool Send(GameObject g, string name, object value)
		{
			bool found = false;
			if (!g.activeInHierarchy) return false;
			foreach (var c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				var mi = Find(c.GetType(), name);
				if (mi == null) continue;
				found = true;
				Invoke(c, mi, value);
			}
			return found;
		}
	}
}
