// Stand-in for the Unity engine's UserAuthorization.
namespace UnityEngine
{
	public enum UserAuthorization { WebCam = 1, Microphone = 2 }
}
