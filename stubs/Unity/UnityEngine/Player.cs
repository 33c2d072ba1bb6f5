// Stand-in for the Unity player: the scene, the frame loop and the input the example and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();

		public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested { get; internal set; }

		public static void Reset()
		{
			foreach (GameObject g in RootObjects()) DestroyNow(g);
			objects.Clear();
			doomed.Clear();
			Coroutine.Stop(c => true);
			MonoBehaviour.ClearInvokes();
			Input.Clear();
			Resources.Clear();
			Screen.SetResolution(1080, 1920, false);
			QuitRequested = false;
			Time.Restart();
		}

		// One frame: input, Start, Update, Invokes and coroutines, animators, LateUpdate,
		// end-of-frame coroutines, then the objects destroyed during the frame go.
		public static void Step()
		{
			Thread.Sleep(10);
			Time.BeginFrame();
			Input.BeginFrame();
			StartPending();
			foreach (MonoBehaviour b in Behaviours()) if (b.onEnabled && b.started) b.Call("Update");
			MonoBehaviour.RunInvokes();
			Coroutine.RunAll(false);
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components) if (g.live && c is Animator a && a.enabled) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) if (b.onEnabled && b.started) b.Call("LateUpdate");
			Coroutine.RunAll(true);
			while (doomed.Count > 0)
			{
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
		}

		// Start for the enabled behaviours that have not had it; Unity calls it before the frame's input and Update.
		public static void StartPending()
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.onEnabled && !b.started)
				{
					b.started = true;
					b.Call("Start");
				}
		}

		public static void Run(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			do Step(); while (Time.realtimeSinceStartup < end);
		}

		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			float end = Time.realtimeSinceStartup + timeoutSeconds;
			while (!condition())
			{
				if (Time.realtimeSinceStartup >= end) return false;
				Step();
			}
			return true;
		}

		public static List<GameObject> RootObjects()
		{
			return objects.FindAll(g => g.transform.parentT is null && !g.destroyed);
		}

		public static void PressKey(KeyCode key) { Input.Enqueue(new Input.Frame { key = key }); }

		// Down at the start, five moves, up at the end: one frame each, as a touch and as the mouse.
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Vector3 last = new Vector3(x1, y1, 0);
			Input.Enqueue(new Input.Frame { mouse = 1, phase = TouchPhase.Began, position = last });
			for (int i = 1; i <= 6; i++)
			{
				float k = Math.Min(i, 5) / 5f;
				Vector3 p = new Vector3(x1 + (x2 - x1) * k, y1 + (y2 - y1) * k, 0);
				Input.Enqueue(new Input.Frame { mouse = i <= 5 ? 2 : 3, phase = i <= 5 ? TouchPhase.Moved : TouchPhase.Ended, position = p, delta = p - last });
				last = p;
			}
		}

		// UnitySendMessage from the phone's native side.
		public static void SendMessage(string objectName, string method, string arg)
		{
			GameObject g = GameObject.Find(objectName);
			if (g is null) Debug.Log("SendMessage: object " + objectName + " not found!");
			else g.SendMessage(method, arg ?? "");
		}

		internal static List<MonoBehaviour> Behaviours(bool liveOnly = true)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (g.live || !liveOnly && !g.destroyed)
					foreach (Component c in g.components) if (c is MonoBehaviour b) list.Add(b);
			return list;
		}

		// Puts an object made outside the scene (a clone, a prefab's child) into it.
		internal static void Activate(GameObject root)
		{
			var all = new List<GameObject>();
			root.Collect(all);
			foreach (GameObject g in all)
				if (!g.inScene)
				{
					g.inScene = true;
					objects.Add(g);
				}
			root.Refresh();
		}

		internal static void QueueDestroy(Object o)
		{
			if (!doomed.Contains(o)) doomed.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed || o is Transform) return;
			var all = new List<GameObject>();
			var parts = new List<Component>();
			if (o is GameObject g)
			{
				g.Collect(all);
				foreach (GameObject x in all) parts.AddRange(x.components);
			}
			else if (o is Component c) parts.Add(c);
			else
			{
				o.destroyed = true;
				return;
			}
			foreach (Component c in parts)
				if (c is MonoBehaviour b && b.onEnabled)
				{
					b.onEnabled = false;
					b.Call("OnDisable");
				}
			foreach (Component c in parts) if (c is MonoBehaviour b && b.awoken) b.Call("OnDestroy");
			if (o is GameObject root) root.transform.Attach(null);
			else ((Component)o).go.components.Remove((Component)o);
			foreach (GameObject x in all)
			{
				x.destroyed = true;
				x.live = false;
				objects.Remove(x);
			}
			foreach (Component c in parts)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b)
				{
					b.CancelInvoke();
					Coroutine.Stop(r => ReferenceEquals(r.owner, b));
				}
			}
		}
	}
}
