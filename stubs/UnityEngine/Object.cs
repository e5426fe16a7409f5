// Stands in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutines): the life cycle, messages by name and Instantiate as the engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string _name = "";
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
		public override int GetHashCode() => id;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		// Destroyed at the end of the frame, as in the engine.
		public static void Destroy(Object obj) { if (obj != null) Engine.pendingDestroy.Add(obj); }
		public static void DontDestroyOnLoad(Object obj) { }

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Transform t = new Transform(); t.go = this; components.Add(t);
			Engine.objects.Add(this);
			foreach (Type ty in types) AddComponent(ty);
		}
		internal GameObject(string name, bool active) : this(name) { _active = active; }

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !destroyed && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy; _active = value;
			Engine.HierarchyChanged(this, was);
		}

		public Component AddComponent(Type t)
		{
			if (t == typeof(Transform)) return transform;
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this; components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			if (activeInHierarchy) c.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in components) if (c is T t) r.Add(t); return r.ToArray(); }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { T[] all = GetComponentsInChildren<T>(includeInactive, true); return all.Length > 0 ? all[0] : default(T); }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false, false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive, false);
		T[] GetComponentsInChildren<T>(bool includeInactive, bool first) { List<Component> r = new List<Component>(); Collect(typeof(T), includeInactive, first, r); return r.ConvertAll(c => (T)(object)c).ToArray(); }
		bool Collect(Type t, bool inactive, bool first, List<Component> r)
		{
			if (!inactive && !activeInHierarchy) return false;
			foreach (Component c in components) if (t.IsInstanceOfType(c)) { r.Add(c); if (first) return true; }
			foreach (Transform ch in transform.children.ToArray()) if (ch.gameObject.Collect(t, inactive, first, r)) return true;
			return false;
		}
		public void SendMessage(string m, SendMessageOptions o) => SendMessage(m, null, o);
		public void SendMessage(string m, object arg, SendMessageOptions o) { if (!Engine.Send(this, m, arg) && o == SendMessageOptions.RequireReceiver) NoReceiver(m); }
		public void SendMessageUpwards(string m, object arg) => SendMessageUpwards(m, arg, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string m, object arg, SendMessageOptions o)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t._parent) any |= Engine.Send(t.gameObject, m, arg);
			if (!any && o == SendMessageOptions.RequireReceiver) NoReceiver(m);
		}
		void NoReceiver(string m) => Console.Error.WriteLine("SendMessage " + m + " has no receiver! (" + name + ")");
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public Renderer renderer => go.GetComponent<Renderer>();

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessageUpwards(string m, object arg) => go.SendMessageUpwards(m, arg);
		public void SendMessageUpwards(string m, object arg, SendMessageOptions o) => go.SendMessageUpwards(m, arg, o);
		// Called when the object becomes active in the hierarchy: Awake once, then OnEnable.
		internal virtual void Activate() { awoken = true; }
		internal virtual void Deactivate() { }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true, live;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && go != null && go.activeInHierarchy && live != value) { live = value; if (this is MonoBehaviour mb) Engine.Call(mb, value ? "OnEnable" : "OnDisable", null); }
			}
		}
		internal override void Activate()
		{
			MonoBehaviour mb = this as MonoBehaviour;
			if (!awoken) { awoken = true; if (mb != null) Engine.Call(mb, "Awake", null); }
			if (_enabled && !live && !destroyed && go.activeInHierarchy) { live = true; if (mb != null) Engine.Call(mb, "OnEnable", null); }
		}
		internal override void Deactivate()
		{
			if (live) { live = false; if (this is MonoBehaviour mb) Engine.Call(mb, "OnDisable", null); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true; }

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { mb = this, name = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.mb == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.mb == this && i.name == methodName);

		internal override void Deactivate()
		{
			base.Deactivate();
			StopAllCoroutines(); CancelInvoke();
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;
	}
}
