// Stands in for the Unity engine's player loop: the host calls Engine.Frame; messages by name, coroutines, invokes,
// activation, destruction and Instantiate's deep copy live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static bool quitRequested;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Invocation { public MonoBehaviour mb; public string name; public float at, rate; }

		public static void QueueKey(KeyCode key) => nextKeys.Add(key);

		public static void Frame(float deltaTime)
		{
			keys.Clear(); keys.UnionWith(nextKeys); nextKeys.Clear();
			Time.Advance(deltaTime);
			MonoBehaviour[] all = behaviours.FindAll(b => b.live).ToArray();
			foreach (MonoBehaviour b in all) if (b.live && !b.started) { b.started = true; Call(b, "Start", null); }
			// FixedUpdate runs exactly once per Frame whatever deltaTime is, unlike Unity, which
			// runs it zero or more times by the fixed timestep; Frame also calls no LateUpdate,
			// which Unity calls after Update.
			foreach (MonoBehaviour b in all) if (b.live && b.started) Call(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in all) if (b.live && b.started) Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c)) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (Time.time < i.at || !invokes.Contains(i)) continue;
				if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
				Call(i.mb, i.name, null);
			}
			GUILayout.BeginPass();
			// OnGUI runs once per frame here, while Unity calls it at least twice a frame, for
			// layout and repaint, and again for each input event.
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.live && Find(b.GetType(), "OnGUI") != null) Call(b, "OnGUI", null);
			GUILayout.EndPass();
			while (pendingDestroy.Count > 0) { Object d = pendingDestroy[0]; pendingDestroy.RemoveAt(0); DestroyNow(d); }
			keys.Clear();
		}

		// ---- messages ----
		internal static MethodInfo Find(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type ty = t; ty != null && m == null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
				foreach (MethodInfo mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
			methods[(t, name)] = m;
			return m;
		}

		// Calls a message on one behaviour; an IEnumerator result runs as a coroutine. Exceptions are logged, as the engine does.
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object r = m.Invoke(b, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (r is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException e) { Console.Error.WriteLine("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException); }
			catch (ArgumentException e) { Console.Error.WriteLine("Failed to call " + b.GetType().Name + "." + name + ": " + e.Message); }
			return true;
		}
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) any |= Call(mb, name, arg);
			return any;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e)
		{
			if (e == null) return null;
			if (b.go == null || !b.go.activeInHierarchy) { Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { owner = b };
			c.stack.Push(e);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static bool Ready(Coroutine c)
		{
			if (c.frame >= Time.frameCount) return false;
			switch (c.wait)
			{
				case WWW w: w.Wait(); return w.isDone;
				case Coroutine o: return o.done;
				// Any other yielded value, a WaitForSeconds included, resumes on the next frame
				// here, unlike Unity, which waits out the given time before resuming.
				default: return true;
			}
		}
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Console.Error.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e); c.done = true; return; }
				if (c.done) return;
				if (!moved) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y; c.frame = Time.frameCount;
				return;
			}
		}

		// ---- activation ----
		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Activate(go);
			else if (!now && wasActive) Deactivate(go);
		}
		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy && !c.destroyed) c.Activate();
			foreach (Transform ch in go.transform.children.ToArray()) if (ch.gameObject._active && go.activeInHierarchy) Activate(ch.gameObject);
		}
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) c.Deactivate();
			foreach (Transform ch in go.transform.children.ToArray()) Deactivate(ch.gameObject);
		}

		// ---- destruction ----
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform._parent?.children.Remove(go.transform);
				go.transform._parent = null;
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.Deactivate();
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
				c.go.components.Remove(c);
				Forget(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
			foreach (Component c in go.components) Forget(c);
			go.destroyed = true;
			objects.Remove(go);
		}
		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) { behaviours.Remove(mb); mb.StopAllCoroutines(); mb.CancelInvoke(); }
		}

		// ---- Instantiate: a deep copy whose references into the copied tree point at the copies ----
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			t.position = src.transform.position; t.rotation = src.transform.rotation;
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			if (copy.activeInHierarchy) Activate(copy);
			return (Object)map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, src._active) { layer = src.layer, tag = src.tag };
			go.transform.CopyLocal(src.transform);
			map[src] = go; map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go; go.components.Add(n);
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				if (n is MonoBehaviour mb) behaviours.Add(mb);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children)
			{
				GameObject cc = CopyTree(ch.gameObject, map);
				cc.transform._parent = go.transform; go.transform.children.Add(cc.transform);
			}
			return go;
		}
		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out List<FieldInfo> r)) return r;
			r = new List<FieldInfo>();
			for (Type ty = t; ty != null && ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component) && ty != typeof(Object) && ty != typeof(object); ty = ty.BaseType)
				foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral) r.Add(f);
			fieldCache[t] = r;
			return r;
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Every instance field that is not readonly or const is copied, private ones too,
			// while Unity's Instantiate copies only serialized fields and leaves the others,
			// delegates among them, at their field initializers.
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v = f.GetValue(from);
				// Dictionaries and other collections the engine does not serialize keep the copy's own fresh value.
				if (v is ICollection && !(v is IList) && to is Component) continue;
				f.SetValue(to, Remap(v, map));
			}
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			if (v is Delegate d)
			{
				if (d.Target != null && map.TryGetValue(d.Target, out object nt) && d.GetInvocationList().Length == 1) return Delegate.CreateDelegate(d.GetType(), nt, d.Method);
				return d;
			}
			Type t = v.GetType();
			if (v is Array a)
			{
				Array na = (Array)a.Clone();
				if (!t.GetElementType().IsValueType) for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in l) nl.Add(Remap(e, map));
				return nl;
			}
			// A serializable class of the program or a library is copied as the engine's serializer would.
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object c = CloneMethod.Invoke(v, null);
				map[v] = c;
				CopyFields(v, c, map);
				return c;
			}
			return v;
		}
	}
}
