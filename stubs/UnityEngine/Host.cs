// Stand-in for Unity's player loop and scene loading: the host (player/, tests/) registers scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static int pendingScene = -1;
		static bool building;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static string PrefsFile { get; set; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed && !g.prefab).ToArray(); } }

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static GameObject NewUI(string name) { return new GameObject(name, new RectTransform()); }
		public static void Press(float x, float y) { Input.pressAt = new Vector3(x, y, 0f); }
		public static void Hold(params KeyCode[] keys) { Input.holdNext = keys; }

		public static void Prefab(GameObject root)
		{
			root.prefab = true;
			objects.Remove(root);
			foreach (Transform c in root.transform.children) Prefab(c.gameObject);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear(); scenes.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear();
			pendingScene = -1;
			Time.time = 0f; Time.frameCount = 0;
			Application.targetFrameRate = -1;
			Input.Clear();
			PrefsFile = null;
		}

		public static void Load(int index)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.kept) DestroyNow(g);
			int first = objects.Count;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			invokes.RemoveAll(i => !i.owner);
			routines.RemoveAll(r => !r.owner);
			foreach (GameObject g in objects.Skip(first).ToArray()) Awaken(g);
		}

		/// <summary>
		/// Of the frame callbacks, only Start, Update and LateUpdate run here; Unity's loop also
		/// calls FixedUpdate, OnEnable, OnDisable and OnDestroy.
		/// </summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			Input.SendMouseEvents();
			Component[] all = objects.ToArray().SelectMany(g => g.components).ToArray();
			foreach (Component c in all)
				if (Runs(c) && !c.started) { c.started = true; Call(c, "Start"); }
			foreach (Component c in all)
				if (Runs(c) && c.started) Call(c, "Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (!Due(i.due) || !invokes.Contains(i)) continue;
				if (i.repeat < 0f) invokes.Remove(i); else i.due += i.repeat;
				if (i.owner) Call(i.owner, FindMethod(i.owner.GetType(), i.method, false), null);
			}
			foreach (Coroutine r in routines.ToArray())
				if (!r.owner || !r.owner.gameObject.activeInHierarchy || (Due(r.resumeAt) && !Step(r))) routines.Remove(r);
			foreach (Component c in all)
				if (Runs(c) && c.started) Call(c, "LateUpdate");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (Due(d.Value)) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingScene >= 0)
			{
				int scene = pendingScene;
				pendingScene = -1;
				Load(scene);
			}
		}

		// Due within this frame (Time.time adds up deltaTime in floats).
		static bool Due(float time) { return time <= Time.time + Time.deltaTime / 4f; }

		static bool Runs(Component c)
		{
			return !c.destroyed && c.awoken && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);
		}

		internal static bool Step(Coroutine r)
		{
			try
			{
				if (!r.routine.MoveNext()) return false;
			}
			catch (Exception e) { Console.WriteLine(e); return false; }
			// Any yield other than WaitForSeconds resumes on the next frame here, so yielding a
			// nested Coroutine does not wait for it to finish as it does in Unity.
			WaitForSeconds w = r.routine.Current as WaitForSeconds;
			r.resumeAt = w == null ? Time.time + Time.deltaTime / 2 : Time.time + w.seconds;
			return true;
		}

		internal static void Awaken(GameObject g)
		{
			if (building || g.prefab || g.destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (!c.awoken && !c.destroyed) { c.awoken = true; Call(c, "Awake"); }
			foreach (Transform t in g.transform.children.ToArray()) Awaken(t.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			Component comp = o as Component;
			if (comp is Transform) o = comp.gameObject;
			else if (comp != null) { comp.destroyed = true; comp.gameObject.components.Remove(comp); return; }
			GameObject g = o as GameObject;
			if (g == null) { o.destroyed = true; return; }
			foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
			g.transform.parent = null;
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			objects.Remove(g);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + "." + name + withArgument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == (withArgument ? 1 : 0)))
						found = m;
			return methods[key] = found;
		}

		static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, false);
			if (m != null && m.GetParameters().Length == 0) Call(c, m, null);
		}

		internal static void Call(Component c, MethodInfo m, object[] args)
		{
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}

		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneObject(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			building = wasBuilding;
			copy.name = source.name + "(Clone)";
			if (place != null) place(copy.transform);
			Awaken(copy);
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			Transform st = source.transform;
			GameObject g = new GameObject(source.name, (Transform)Activator.CreateInstance(st.GetType()));
			g.tag = source.tag; g.layer = source.layer; g.active = source.active;
			map[source] = g; map[st] = g.transform;
			g.transform.localPosition = st.localPosition; g.transform.localRotation = st.localRotation; g.transform.localScale = st.localScale;
			if (st is RectTransform rt) ((RectTransform)g.transform).sizeDelta = rt.sizeDelta;
			foreach (Component c in source.components)
				if (!(c is Transform)) { Component n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
			foreach (Transform child in st.children) CloneObject(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		/// <summary>
		/// Every instance field is copied, private or not, and lists or other plain reference
		/// values end up shared with the original; Unity copies only serialized fields and gives
		/// the clone its own lists.
		/// </summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					if (v is Object o) { Object m; if (map.TryGetValue(o, out m)) v = m; }
					else if (v is Array a)
					{
						Array n = (Array)a.Clone();
						for (int i = 0; i < n.Length; i++)
						{
							Object m;
							if (n.GetValue(i) is Object e && map.TryGetValue(e, out m)) n.SetValue(m, i);
						}
						v = n;
					}
					f.SetValue(to, v);
				}
		}
	}
}
