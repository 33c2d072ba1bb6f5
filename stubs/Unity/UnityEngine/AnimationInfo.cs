// Stand-in for the Unity engine's AnimationInfo: the clip playing on a layer.
namespace UnityEngine
{
	public struct AnimationInfo
	{
		internal AnimationInfo(AnimationClip clip) { this.clip = clip; }

		public AnimationClip clip { get; }
	}
}
