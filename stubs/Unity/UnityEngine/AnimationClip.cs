// Stand-in for the Unity engine's AnimationClip: a clip lasts 1 s, or the length Lengths gives its name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public static readonly Dictionary<string, float> Lengths = new Dictionary<string, float>();

		public float length { get { return Lengths.TryGetValue(name, out float l) ? l : 1f; } }
	}
}
