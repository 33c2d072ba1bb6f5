// Stand-in for the Unity engine's Animator: plays states by name; a Play takes effect at the animator's
// next update (the frame's or Update's), so the current state and clip until then are the previous ones.
using System.Text;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		string state = "";
		float normalized;
		string next;
		float nextTime;

		public float speed { get; set; } = 1f;

		// CRC-32 of the name, as Unity hashes state names.
		public static int StringToHash(string name) { byte[] b = Encoding.UTF8.GetBytes(name); return (int)Codec.Crc32(b, 0, b.Length); }

		// Without a time the state starts from its beginning unless it is already playing.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (stateName == (next ?? state)) return;
				normalizedTime = 0;
			}
			next = stateName;
			nextTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state.Length == 0 ? 0 : StringToHash(state.Contains(".") ? state : "Base Layer." + state), normalized);
		}

		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			return new[] { new AnimationInfo(new AnimationClip { name = state }) };
		}

		// Evaluates the animator: a pending Play starts, then the state moves on by deltaTime.
		public void Update(float deltaTime) { Tick(deltaTime); }

		internal void Tick(float deltaTime)
		{
			if (next != null)
			{
				state = next;
				normalized = nextTime;
				next = null;
			}
			if (state.Length > 0) normalized += deltaTime * speed;
		}
	}
}
