// Stand-in for the Unity engine's Mathf.
namespace UnityEngine
{
	public struct Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * (t < 0 ? 0 : t > 1 ? 1 : t); }
	}
}
