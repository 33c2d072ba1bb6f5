// Stand-in for the Unity engine's AnimationClip: every clip lasts 1 s.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get { return 1f; } }
	}
}
