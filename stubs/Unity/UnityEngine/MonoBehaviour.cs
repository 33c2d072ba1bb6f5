// Stand-in for the Unity engine's MonoBehaviour: the script lifecycle, coroutines and Invoke by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs Awake, OnEnable and other script methods by name through reflection, caching each
	/// lookup by type, name and parameter count; Invoke timers sit in one shared list that Player
	/// drains each frame through RunInvokes.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time, rate;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		internal bool awoken, started, onEnabled;

		// Awake when the object first becomes active in the scene, then OnEnable/OnDisable as it changes.
		internal override void Refresh()
		{
			if (destroyed) return;
			if (go.live && !awoken)
			{
				awoken = true;
				Call("Awake");
			}
			bool want = !destroyed && go.live && enabled;
			if (want == onEnabled) return;
			onEnabled = want;
			Call(want ? "OnEnable" : "OnDisable");
		}

		// Calls the method of that name (private or inherited too) if the script has one; exceptions are logged.
		internal bool Call(string method, object arg = null, bool withArg = false)
		{
			MethodInfo m = Method(method, withArg ? 1 : 0);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg))
				{
					Debug.LogError("Failed to call " + GetType().Name + "." + method + ": it takes a " + pt.Name + ", not a " + arg.GetType().Name);
					return true;
				}
				// Falls back to a one-parameter method, passing null or the type's default, where
				// Unity refuses the call for lacking an argument.
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		// A method with the preferred number of parameters (0 or 1) first, else the other.
		MethodInfo Method(string name, int preferred)
		{
			var key = (GetType(), name, preferred);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo other = null;
			for (Type t = GetType(); found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == preferred) { found = m; break; }
					if (n <= 1 && other == null) other = m;
				}
			return methods[key] = found ?? other;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Method(methodName, value == null ? 0 : 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutine.Start(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}

		public void StopCoroutine(string methodName) { Coroutine.Stop(c => c.owner == this && c.method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(c => c.owner == this && c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(c => c == routine); }
		public void StopAllCoroutines() { Coroutine.Stop(c => c.owner == this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { owner = this, method = methodName, time = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { invocations.RemoveAll(i => ReferenceEquals(i.owner, this)); }
		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
		public bool IsInvoking(string methodName) { return invocations.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

		// Runs the Invokes that are due; destroyed owners lose theirs.
		internal static void RunInvokes()
		{
			invocations.RemoveAll(i => i.owner.destroyed);
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.time > Time.time || !invocations.Contains(i)) continue;
				// A rate of zero or less means one call here, whereas Unity's InvokeRepeating
				// rejects such a rate.
				if (i.rate > 0) i.time += i.rate;
				else invocations.Remove(i);
				if (!i.owner.Call(i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		internal static void ClearInvokes() { invocations.Clear(); }
	}
}
