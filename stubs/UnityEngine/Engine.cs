// Stand-in for Unity (UnityEngine): the player loop, coroutines, scenes, time and input.
// Engine is the host's side: register scenes and prefabs, step a frame, set the mouse.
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
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static string nextLevel;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Behaviour> pending = new List<Behaviour>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		//プレハブは非アクティブで作ってから登録する (Awakeを呼ばないため)
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefab.asset = true;
			prefab.active = true;
			Resources.prefabs[path] = prefab;
		}

		public static void SetMouse(Vector3 position, bool pressed)
		{
			Input.mousePosition = position;
			Input.next = pressed;
		}

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Input.wasPressed = Input.pressed;
			Input.pressed = Input.next;

			foreach (Behaviour b in Behaviours()) {
				if (b.started || !b.enabled || !Live(b)) continue;
				b.started = true;
				IEnumerator routine = Invoke(b, "Start") as IEnumerator;
				if (routine != null) ((MonoBehaviour)b).StartCoroutine(routine);
			}
			foreach (Behaviour b in Behaviours()) {
				if (b.started && b.enabled && Live(b)) Call(b, "Update");
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (!Live(c.owner)) c.done = true;
				else if (c.Ready()) Advance(c);
				if (c.done) coroutines.Remove(c);
			}
			foreach (Behaviour b in Behaviours()) {
				if (b.started && b.enabled && Live(b)) Call(b, "LateUpdate");
			}

			foreach (KeyValuePair<Object, float> d in destroys.ToList()) {
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				Kill(d.Key);
			}
			if (nextLevel != null) {
				string level = nextLevel;
				nextLevel = null;
				foreach (GameObject go in objects.Where(o => o.transform.parentT == null && !o.keep && !o.asset).ToList()) Kill(go);
				Build(scenes[level]);
			}
		}

		static List<Behaviour> Behaviours() { return components.OfType<Behaviour>().ToList(); }
		static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		//シーンやInstantiateの中身を作り終えてからAwake/OnEnableを呼ぶ
		internal static void Build(Action build)
		{
			building++;
			try {
				build();
			} finally {
				building--;
			}
			if (building > 0) return;
			List<Behaviour> list = pending.ToList();
			pending.Clear();
			foreach (Behaviour b in list) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			if (building > 0) {
				if (!pending.Contains(b)) pending.Add(b);
				return;
			}
			if (!Live(b)) return;
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && Live(b)) Call(b, "OnEnable");
		}

		internal static void Activated(GameObject go, bool on)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) {
				if (on) Enable(b);
				else if (b.awoken && b.enabled) Call(b, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToList()) {
				if (child.gameObject.active) Activated(child.gameObject, on);
			}
		}

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled && Live(b)) Call(b, "OnDisable");
				// A destroyed behaviour gets OnDisable here but never OnDestroy, whereas Unity
				// also sends OnDestroy to a destroyed MonoBehaviour that was awoken.
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			if (go.activeInHierarchy) Activated(go, false);
			go.active = false;
			foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
			foreach (Component c in go.components) {
				c.destroyed = true;
				components.Remove(c);
			}
			go.transform.SetParent(null);
			go.destroyed = true;
			objects.Remove(go);
		}

		//子ごと複製してからAwake/OnEnableを呼ぶ
		internal static GameObject Clone(GameObject original)
		{
			GameObject copy = null;
			Build(delegate { copy = Copy(original, null); });
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject go = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			go.active = original.active;
			go.transform.SetParent(parent);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform))) go.Attach(c.Copy());
			foreach (Transform child in original.transform.children) Copy(child.gameObject, go.transform);
			return go;
		}

		internal static bool Call(object target, string name, params object[] args)
		{
			if (Find(target.GetType(), name, args.Length) == null) return false;
			Invoke(target, name, args);
			return true;
		}

		//Unityのメッセージ (Awake, Update, SendMessage...) をリフレクションで呼ぶ。例外はログに出す
		static object Invoke(object target, string name, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), name, args.Length);
			if (m == null) return null;
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		static MethodInfo Find(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
				}
				methods[key] = m;
			}
			return m;
		}

		internal static void Advance(Coroutine c)
		{
			while (true) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogError(e);
					c.done = true;
					return;
				}
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) {
						c.done = true;
						return;
					}
					continue;
				}
				if (top.Current is IEnumerator) {
					c.stack.Push((IEnumerator)top.Current);
					continue;
				}
				c.Wait(top.Current);
				return;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait;
		int frame;
		float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Wait(object instruction)
		{
			wait = instruction;
			frame = Time.frameCount;
			WaitForSeconds w = instruction as WaitForSeconds;
			if (w != null) resumeAt = Time.time + w.seconds;
		}

		//次のフレーム以降、待っているものが終わっていれば再開
		internal bool Ready()
		{
			if (Time.frameCount <= frame) return false;
			if (wait is WaitForSeconds) return Time.time >= resumeAt;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is WWW) return ((WWW)wait).isDone;
			return true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static bool pressed, wasPressed, next;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// The button index is ignored in this stub, so every index reads the one simulated mouse
		/// state; in Unity, 0, 1 and 2 report the left, right and middle buttons separately.
		/// </summary>
		public static bool GetMouseButton(int button) { return pressed; }
		public static bool GetMouseButtonDown(int button) { return pressed && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return !pressed && wasPressed; }
	}
}
