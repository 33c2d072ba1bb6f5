// Stand-in for the Unity engine's Coroutine: an IEnumerator stepped by the frame loop, waiting on what it yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string method;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		int frame;
		float until;
		internal bool done;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner;
			this.routine = routine;
			this.method = method;
			stack.Push(routine);
		}

		// Runs at once up to the first yield, as in Unity.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.go.live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine, method);
			running.Add(c);
			c.Advance();
			return c;
		}

		void Advance()
		{
			while (stack.Count > 0 && !done)
			{
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogException(ex);
					break;
				}
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				if (e.Current is IEnumerator nested) { stack.Push(nested); continue; }
				wait = e.Current;
				frame = Time.frameCount;
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
			done = true;
			running.Remove(this);
		}

		bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame >= Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is WWW www) return www.isDone;
			if (wait is AsyncOperation op) return op.isDone;
			if (wait is Coroutine c) return c.done;
			// Any other yielded value resumes on the next frame; in Unity a WaitForFixedUpdate
			// waits for the next physics step instead.
			return true;
		}

		// One pass of the frame: the end-of-frame waits, or all the others.
		internal static void RunAll(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray()) if (!c.done && c.Ready(endOfFrame)) c.Advance();
		}

		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running) if (match(c)) c.done = true;
			running.RemoveAll(c => c.done);
		}
	}
}
