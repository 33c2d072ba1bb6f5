// Stand-in for the Unity engine's Input: keys, mouse and one touch, set frame by frame by the host (Player).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// mouse: 0 none, 1 pressed this frame, 2 held, 3 released this frame; a touch goes with it.
		internal struct Frame
		{
			public KeyCode key;
			public int mouse;
			public Vector3 position;
			public Vector2 delta;
			public TouchPhase phase;
		}

		static readonly Queue<Frame> pending = new Queue<Frame>();
		static Frame now;

		internal static void Enqueue(Frame f) { pending.Enqueue(f); }

		internal static void BeginFrame()
		{
			Frame next = pending.Count > 0 ? pending.Dequeue() : new Frame();
			if (next.mouse == 0) next.position = now.position;
			now = next;
		}

		internal static void Clear()
		{
			pending.Clear();
			now = new Frame();
		}

		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && now.key == key; }
		/// <summary>
		/// A key is down for a single frame only, so held and released read the same as pressed;
		/// Unity reports each on its own frames.
		/// </summary>
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyDown(key); }
		/// <summary>
		/// Buttons other than 0 are always false here, while Unity also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && now.mouse == 1; }
		public static bool GetMouseButton(int button) { return button == 0 && (now.mouse == 1 || now.mouse == 2); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && now.mouse == 3; }
		public static Vector3 mousePosition { get { return now.position; } }
		public static int touchCount { get { return now.mouse == 0 ? 0 : 1; } }
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch(now.position, now.delta, now.phase);
		}
	}
}
