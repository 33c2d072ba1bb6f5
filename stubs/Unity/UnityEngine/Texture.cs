// Stand-in for the Unity engine's Texture: an image's size (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
}
