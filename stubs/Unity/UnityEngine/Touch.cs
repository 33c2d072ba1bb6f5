// Stand-in for the Unity engine's Touch: one finger on the screen this frame.
namespace UnityEngine
{
	public struct Touch
	{
		internal Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}

		public int fingerId { get { return 0; } }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}
}
