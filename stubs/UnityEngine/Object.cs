// Stand-in for Unity (UnityEngine): objects, components and the hierarchy, with Unity's null rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		//破棄されたオブジェクトはnullと等しい
		static bool Alive(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }
		public static implicit operator bool(Object obj) { return Alive(obj); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		//フレームの最後に破棄する
		public static void Destroy(Object obj, float t = 0f)
		{
			if (Alive(obj)) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keep = true;
		}

		/// <summary>
		/// Only GameObjects can be cloned here: a component throws InvalidCastException, and the
		/// generic form fails with NullReferenceException. Unity instead clones the component's
		/// GameObject and returns the matching copy.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Clone(original as GameObject); }

		//アクティブなオブジェクトのコンポーネント
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are searched, so FindObjectsOfType<GameObject> gives an empty array,
			// unlike Unity, which returns the active GameObjects.
			return Engine.components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !asset && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Activated(this, !was);
		}

		public T AddComponent<T>() where T : Component, new() { T c = new T(); Attach(c); return c; }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			if (c is Behaviour) Engine.Enable((Behaviour)c);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		//"a/b/c"の形ならパスとしてたどる。アクティブなものだけ
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects.ToList()) {
				GameObject found = go.name == path[0] && go.activeInHierarchy ? go : null;
				for (int i = 1; i < path.Length && found != null; i++) {
					found = found.transform.children.Select(t => t.gameObject).FirstOrDefault(c => c.name == path[i] && c.active);
				}
				if (found != null) return found;
			}
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) {
					received |= Engine.Call(mb, methodName, value == null ? new object[0] : new object[] { value });
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		//Instantiate用の複製 (フィールドはそのまま)
		internal virtual Component Copy()
		{
			// The copy is shallow: fields that point at objects inside the prefab still point at
			// the originals, and lists are shared. Unity remaps such references to the new copies
			// and copies serialized lists.
			Component c = (Component)MemberwiseClone();
			c.destroyed = false;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Vector3 position {
			// Parent scale and rotation are not applied here; Unity's world position takes both
			// into account.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		public void SetParent(Transform p)
		{
			bool was = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (was != gameObject.activeInHierarchy) Engine.Activated(gameObject, !was);
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentT) {
				if (ReferenceEquals(t, p)) return true;
			}
			return false;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }

		internal override Component Copy()
		{
			Behaviour b = (Behaviour)base.Copy();
			b.awoken = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		//最初のyieldまではすぐに進める
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			Engine.Advance(c);
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}
	}
}
