// Stand-in for the Unity engine's WebCamDevice: one of the phone's cameras.
namespace UnityEngine
{
	public struct WebCamDevice
	{
		internal WebCamDevice(string name, bool isFrontFacing)
		{
			this.name = name;
			this.isFrontFacing = isFrontFacing;
		}

		public string name { get; }
		public bool isFrontFacing { get; }
	}
}
