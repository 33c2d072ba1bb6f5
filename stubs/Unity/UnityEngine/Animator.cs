// Stand-in for the Unity engine's Animator: plays states by name; every clip lasts 1 s.
using System.Text;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		string state = "";
		float normalized;

		public float speed { get; set; } = 1f;

		// CRC-32 of the name, as Unity hashes state names.
		public static int StringToHash(string name) { byte[] b = Encoding.UTF8.GetBytes(name); return (int)Codec.Crc32(b, 0, b.Length); }

		// Without a time the state starts from its beginning unless it is already playing.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (stateName == state) return;
				normalizedTime = 0;
			}
			state = stateName;
			normalized = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state.Length == 0 ? 0 : StringToHash(state.Contains(".") ? state : "Base Layer." + state), normalized);
		}

		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			return new[] { new AnimationInfo(new AnimationClip { name = state }) };
		}

		internal void Tick(float deltaTime) { if (state.Length > 0) normalized += deltaTime * speed; }
	}
}
