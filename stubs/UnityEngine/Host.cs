// Stand-in for the Unity engine's player loop: what the host (example/ or a test) drives. Scenes are
// registered by index and name and built in code; frames run the lifecycle, physics, coroutines and
// GUI; the device's effects are printed one line each through Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
	public static class Host
	{
		public static Action<string> Output = Console.WriteLine;
		public static float frameLength = 0.02f;
		public static bool quitting;

		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static int building;
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<(string name, Action build, int width, int height)> scenes = new List<(string, Action, int, int)>();
		static int pendingLoad = -1;
		static float fixedTime;

		public static void Print(string line) => Output(line);

		internal static IEnumerable<GameObject> Live() => all.Where(g => g.activeInHierarchy).ToList();

		// ---- scenes ----

		public static void Register(string name, Action build, int width = 1280, int height = 720) => scenes.Add((name, build, width, height));

		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

		internal static void RequestLoad(int index, bool async)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " couldn't be loaded"); return; }
			pendingLoad = index;
			Application.isLoadingLevel = async;
		}

		public static void Load(string name) => Load(SceneIndex(name));

		static void Load(int index)
		{
			pendingLoad = -1;
			foreach (var g in all.Where(g => g.transform.parent is null && !g.keep).ToList()) DestroyNow(g);
			var scene = scenes[index];
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.name;
			Application.isLoadingLevel = false;
			Screen.width = scene.width;
			Screen.height = scene.height;
			int first = all.Count;
			building++;
			scene.build();
			building--;
			Print("[scene] " + scene.name + " " + scene.width + "x" + scene.height);
			foreach (var g in all.Skip(first).ToList()) Activate(g, false);
		}

		// Marks a hierarchy built by a scene as a prefab: kept out of the scene, never awoken.
		public static T Prefab<T>(T root) where T : Object
		{
			var g = root as GameObject ?? (root as Component).gameObject;
			foreach (var t in Tree(g.transform)) { t.gameObject.asset = true; all.Remove(t.gameObject); }
			return root;
		}

		public static void Resource(string path, Object o) => resources[path] = o;

		static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToList().SelectMany(Tree));

		// ---- lifecycle ----

		internal static void Activate(GameObject g, bool deep = true)
		{
			foreach (var t in deep ? Tree(g.transform) : new[] { g.transform })
				if (t.gameObject.activeInHierarchy)
					foreach (var c in t.gameObject.components.ToList())
					{
						if (!c.awoken) Awake(c);
						else if (c is Behaviour b && b.enabled) Call(c, "OnEnable", null);
					}
		}

		internal static void Awake(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			if (!(c is MonoBehaviour m)) return;
			Call(m, "Awake", null);
			if (m.destroyed) return;
			if (m.enabled) Call(m, "OnEnable", null);
			pendingStart.Add(m);
		}

		static void RunStarts()
		{
			while (pendingStart.Any(Ready))
				foreach (var m in pendingStart.Where(Ready).ToList())
				{
					pendingStart.Remove(m);
					m.started = true;
					Call(m, "Start", null);
				}
			pendingStart.RemoveAll(m => m.destroyed);
		}

		static bool Ready(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The most derived declaration of a message, at any access level.
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static bool Call(Component c, string name, object value)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return false;
			var m = Method(c.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			try
			{
				object[] args = null;
				if (ps.Length == 1)
				{
					var type = ps[0].ParameterType;
					args = new[] { value == null || type.IsInstanceOfType(value) ? value ?? (type.IsValueType ? Activator.CreateInstance(type) : null)
						: Convert.ChangeType(value, type) };
				}
				object result = m.Invoke(c, args);
				// Only Start may run as a coroutine here; Unity also starts a coroutine when a
				// collision or trigger message returns an IEnumerator, but this stub drops that
				// result.
				if (name == "Start" && result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e); }
			return true;
		}

		/// <summary>
		/// Only the exception's type name and message are printed, with no stack trace, unlike the
		/// Unity console, which logs the stack trace of an exception thrown by a script.
		/// </summary>
		static void Report(Exception e) => Print(e.GetType().Name + ": " + e.Message);

		static void Each(string name)
		{
			foreach (var g in Live())
				foreach (var c in g.components.ToList())
					if (c is MonoBehaviour m && m.started && m.enabled && g.activeInHierarchy) Call(m, name, null);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (Step(co)) coroutines.Add(co);
			return co;
		}

		static bool Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) return false;
			}
			catch (Exception e) { Report(e); return false; }
			co.frame = Time.frameCount;
			if (co.routine.Current is WaitForSeconds w) co.until = Time.time + w.seconds;
			return true;
		}

		static void Resume(bool fixedStep)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				object wait = co.routine.Current;
				// A coroutine resumes no earlier than the frame after it yielded, as in Unity.
				bool ready = fixedStep ? wait is WaitForFixedUpdate
					: Time.frameCount > co.frame && (wait is WaitForSeconds ? Time.time >= co.until - 1e-4f : !(wait is WaitForFixedUpdate));
				if (ready && !Step(co)) coroutines.Remove(co);
			}
		}

		// ---- frames ----

		public static void Frame()
		{
			Time.frameCount++;
			// Each frame lasts exactly frameLength scaled by timeScale, unlike Unity, whose
			// deltaTime is the measured real time of the last frame; at 0.02 and a timeScale of
			// 0.5, every frame adds 0.01 to Time.time.
			Time.deltaTime = frameLength * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
			{
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(true);
			}
			RunStarts();
			Each("Update");
			Resume(false);
			foreach (var g in Live())
				foreach (var c in g.components.ToList())
				{
					if (c is UnityEngine.AI.NavMeshAgent agent && agent.enabled) agent.Step(Time.deltaTime);
					if (c is Animator animator && animator.enabled) animator.Step(Time.deltaTime);
				}
			Each("LateUpdate");
			GUI.Begin();
			Each("OnGUI");
			foreach (var o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
			if (pendingLoad >= 0) Load(pendingLoad);
		}

		public static void Wait(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds / frameLength); i < n && !quitting; i++) Frame();
		}

		// Sends a message to every active object, as the device does on pause and quit.
		public static void SendAll(string method, object value)
		{
			foreach (var g in Live()) g.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}

		public static void Reset()
		{
			foreach (var g in all.ToList()) DestroyNow(g);
			destroyQueue.Clear();
			coroutines.Clear();
			pendingStart.Clear();
			pendingLoad = -1;
			quitting = false;
			fixedTime = Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
			Input.Reset();
		}

		// ---- Instantiate and Destroy ----

		internal static T Clone<T>(T original, (Vector3 position, Quaternion rotation)? place) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			building++;
			var copy = CloneTree(source, map);
			foreach (var pair in map.Where(p => p.Key is Component)) CopyFields(pair.Key, pair.Value, map);
			building--;
			copy.name = source.name + "(Clone)";
			copy.transform.position = place?.position ?? source.transform.position;
			copy.transform.rotation = place?.rotation ?? source.transform.rotation;
			if (copy.activeInHierarchy) Activate(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
			}
			foreach (var child in source.transform.children)
				CloneTree(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		// Copies what Unity serializes: every field of the engine's own types, and the public or
		// [SerializeField] fields of the game's; references inside the copied hierarchy are remapped.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var array = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
					return array;
				case IList list when v.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in list) copy.Add(CopyValue(e, map));
					return copy;
			}
			var type = v.GetType();
			if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
			var instance = RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(v, instance, map);
			return instance;
		}

		/// <summary>
		/// Objects leave at once and get no OnDisable or OnDestroy, while Unity sends both to each
		/// awoken script of a destroyed object; a script that cleans up in those messages does
		/// nothing here, and this includes objects removed by a scene load.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o is GameObject g)
			{
				if (g.destroyed) return;
				foreach (Transform child in g.transform) DestroyNow(child.gameObject);
				foreach (var c in g.components) c.destroyed = true;
				g.transform.parent?.children.Remove(g.transform);
				all.Remove(g);
			}
			else if (o is Component c && !(o is Transform)) c.gameObject.components.Remove(c);
			if (!ReferenceEquals(o, null)) o.destroyed = true;
		}

		// ---- the device's own data ----

		public static void LoadPrefs(string path)
		{
			if (!System.IO.File.Exists(path)) return;
			foreach (var line in System.IO.File.ReadAllLines(path))
			{
				var p = line.Split('\t');
				if (p.Length == 3) PlayerPrefs.values[p[0]] = p[1] == "int" ? int.Parse(p[2]) : (object)p[2];
			}
		}

		public static void SavePrefs(string path) => System.IO.File.WriteAllLines(path, PlayerPrefs.values.Select(p =>
			p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
	}
}
