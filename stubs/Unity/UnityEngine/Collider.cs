// Stand-in for the Unity engine's Collider: what makes a widget clickable; only its enabled flag is kept.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
