// Stand-in for the Unity engine's Camera: finds the main camera and maps world points onto the screen.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// The enabled camera tagged or named MainCamera, else the first one.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject g in Player.objects)
					foreach (Component c in g.components)
						if (g.live && c is Camera cam && cam.enabled)
						{
							if (g.tag == "MainCamera" || g.name == "MainCamera") return cam;
							if (first is null) first = cam;
						}
				return first;
			}
		}

		// World units are pixels from the middle of the screen.
		public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z); }
	}
}
