// Stand-in for the Unity engine's AnimatorStateInfo: the playing state's hash and time in clip lengths.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int nameHash, float normalizedTime)
		{
			this.nameHash = nameHash;
			this.normalizedTime = normalizedTime;
		}

		public int nameHash { get; }
		public float normalizedTime { get; }
	}
}
