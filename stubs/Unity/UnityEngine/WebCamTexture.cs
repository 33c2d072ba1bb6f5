// Stand-in for the Unity engine's WebCamTexture: a blank camera feed; the phone has a back and a front camera.
namespace UnityEngine
{
	public sealed class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice("Camera 0", false), new WebCamDevice("Camera 1", true) }; } }

		public WebCamTexture() : this(devices[0].name) { }

		public WebCamTexture(string deviceName)
		{
			this.deviceName = name = deviceName;
			width = 640;
			height = 480;
		}

		public string deviceName { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
