// Stand-in for the Unity engine (UnityEngine): coroutines and the values they yield.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Has no allowSceneActivation, which Unity's AsyncOperation has for holding back the
	/// activation of a loaded scene.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float loadProgress;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : loadProgress; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Time, Fixed, EndOfFrame, Child, Async }
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal bool done;
		internal Wait wait;
		internal int readyFrame, readyStep;
		internal float readyTime;
		internal Coroutine child;
		internal AsyncOperation operation;
		internal Coroutine parent;
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			all.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine StartByName(MonoBehaviour owner, string name, object arg, bool hasArg)
		{
			for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && !hasArg && !ps[0].HasDefaultValue) continue;
					// Like a message, a value given to a coroutine that takes none is dropped.
					object[] args = ps.Length == 0 ? new object[0] : new[] { hasArg ? arg : ps[0].DefaultValue };
					IEnumerator routine;
					try { routine = (IEnumerator)m.Invoke(owner, args); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
					return Start(owner, routine, name);
				}
			Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			return null;
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in all.ToArray()) if (c.owner == (object)owner && c.name == name) End(c, false);
		}
		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in all.ToArray()) if (c.owner == (object)owner && c.routine == routine) End(c, false);
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in all.ToArray()) if (c.owner == (object)owner) End(c, false);
		}

		static void End(Coroutine c, bool finished)
		{
			if (c.done) return;
			c.done = true;
			all.Remove(c);
			if (finished && c.parent != null && !c.parent.done && c.parent.wait == Coroutine.Wait.Child && c.parent.child == c) Step(c.parent);
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more) { End(c, true); return; }
			object y = c.routine.Current;
			c.child = null; c.operation = null;
			if (y is WaitForSeconds) { c.wait = Coroutine.Wait.Time; c.readyTime = Time.time + ((WaitForSeconds)y).seconds; c.readyFrame = StandIn.frame + 1; }
			else if (y is WaitForFixedUpdate) { c.wait = Coroutine.Wait.Fixed; c.readyStep = StandIn.fixedStep + 1; }
			else if (y is WaitForEndOfFrame) { c.wait = Coroutine.Wait.EndOfFrame; c.readyFrame = StandIn.inEndOfFrame ? StandIn.frame + 1 : StandIn.frame; }
			else if (y is AsyncOperation) { c.wait = Coroutine.Wait.Async; c.operation = (AsyncOperation)y; c.readyFrame = StandIn.frame + 1; }
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine ?? Start(c.owner, (IEnumerator)y, null);
				c.wait = Coroutine.Wait.Child; c.child = child; c.readyFrame = StandIn.frame + 1;
				if (child != null) child.parent = c;
			}
			else { c.wait = Coroutine.Wait.Frame; c.readyFrame = StandIn.frame + 1; }
		}

		static void ResumeWhere(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				if (ready(c)) Step(c);
			}
		}

		internal static void ResumeFixed() { ResumeWhere(c => c.wait == Coroutine.Wait.Fixed && StandIn.fixedStep >= c.readyStep); }
		internal static void ResumeEndOfFrame() { ResumeWhere(c => c.wait == Coroutine.Wait.EndOfFrame && StandIn.frame >= c.readyFrame); }
		internal static void ResumeFrame()
		{
			ResumeWhere(c =>
			{
				if (StandIn.frame < c.readyFrame) return false;
				switch (c.wait)
				{
					case Coroutine.Wait.Frame: return true;
					case Coroutine.Wait.Time: return Time.time >= c.readyTime - 1e-5f;
					case Coroutine.Wait.Async: return c.operation.isDone;
					case Coroutine.Wait.Child: return c.child == null || (c.child.done && !all.Contains(c.child));
					default: return false;
				}
			});
		}

	}
}
