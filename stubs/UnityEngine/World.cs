// Stand-in for the Unity engine (UnityEngine): the one static world of objects, their life cycle and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool building;

		internal static void Added(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null) behaviours.Add(b);
			if (!building && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				if (!(c is Behaviour) || ((Behaviour)c).enabled) c.OnActivated();
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (building) return;
			foreach (Transform t in go.transform.Subtree().ToList())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToArray()) Wake(c);
		}

		/// <summary>Runs Awake and OnEnable for every active object, after a scene builder returns.</summary>
		internal static void ActivateAll()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.activeInHierarchy) Activate(go);
		}

		internal static void Deactivate(GameObject go)
		{
			if (building) return;
			foreach (Transform t in ActiveChain(go.transform).ToList())
				foreach (Component c in t.gameObject.components.ToArray()) Sleep(c);
		}

		static IEnumerable<Transform> ActiveChain(Transform t)
		{
			yield return t;
			for (int i = 0; i < t.childCount; i++)
				if (t.GetChild(i).gameObject.active)
					foreach (Transform d in ActiveChain(t.GetChild(i))) yield return d;
		}

		static void Sleep(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.StopAll(mb);
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			}
			else if (!(c is Behaviour) || ((Behaviour)c).enabled) c.OnDeactivated();
		}

		internal static void EnabledChanged(Behaviour b, bool on)
		{
			if (building) return;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) { if (on) b.OnActivated(); else b.OnDeactivated(); return; }
			if (!mb.awoken) return;
			Call(mb, on ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyPending) return;
			obj.destroyPending = true;
			destroyQueue.Add(obj);
		}

		internal static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (obj.destroyed) continue;
				GameObject go = obj as GameObject;
				if (go != null) DestroyNow(go);
				else if (obj is Component) DestroyNow((Component)obj);
				else obj.destroyed = true;
			}
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			if (go.activeInHierarchy) Deactivate(go);
			List<Transform> all = go.transform.Subtree().ToList();
			foreach (Transform t in all)
				foreach (Component c in t.gameObject.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken) Call(mb, "OnDestroy");
				}
			go.transform.DetachForDestroy();
			foreach (Transform t in all)
			{
				foreach (Component c in t.gameObject.components) Forget(c);
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		static void DestroyNow(Component c)
		{
			// No component is refused here: a Transform is marked destroyed and removed like any
			// other, while Unity logs an error and keeps it.
			if (c.destroyed) return;
			if (c.gameObject.activeInHierarchy) Sleep(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) Call(mb, "OnDestroy");
			Forget(c);
			c.gameObject.components.Remove(c);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			Behaviour b = c as Behaviour;
			if (b != null) behaviours.Remove(b);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Coroutines.StopAll(mb);
		}

		/// <summary>Destroys every object of the scene at once, as a level load does.</summary>
		internal static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null)
				{
					try { DestroyNow(go); }
					catch (Exception e) { Debug.LogException(e); }
				}
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			Coroutines.all.Clear();
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition() && Same(o, m)))
							list.Add(m);
				found = list.ToArray();
				methodCache[key] = found;
			}
			return found;
		}

		static bool Same(MethodInfo a, MethodInfo b)
		{
			return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		}

		static MethodInfo Pick(MethodInfo[] methods, object arg, bool hasArg)
		{
			if (hasArg)
			{
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			}
			foreach (MethodInfo m in methods) if (m.GetParameters().Length == 0) return m;
			if (!hasArg) foreach (MethodInfo m in methods) if (m.GetParameters()[0].HasDefaultValue) return m;
			return null;
		}

		/// <summary>Calls a message method on one behaviour; true when it has one.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = Pick(Methods(mb.GetType(), name), arg, hasArg);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { hasArg ? arg : m.GetParameters()[0].DefaultValue };
			try
			{
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) Coroutines.Start(mb, routine, name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		internal static bool Deliver(GameObject go, string name, object arg, bool hasArg)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool heard = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Call(mb, name, arg, hasArg)) heard = true;
			}
			return heard;
		}

		static void NoReceiver(GameObject go, string name, bool heard, SendMessageOptions options)
		{
			if (!heard && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + (go == null ? "null" : go.name) + ")");
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			NoReceiver(go, name, Deliver(go, name, arg, hasArg), options);
		}

		internal static void SendUpwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool heard = false;
			for (Transform t = go.transform; t != null; t = t.parent) heard |= Deliver(t.gameObject, name, arg, hasArg);
			NoReceiver(go, name, heard, options);
		}

		internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool heard = false;
			foreach (Transform t in go.transform.Subtree().ToList()) heard |= Deliver(t.gameObject, name, arg, hasArg);
			NoReceiver(go, name, heard, options);
		}
	}
}
