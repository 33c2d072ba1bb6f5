// Stand-in for the Unity engine's TextAsset: a text file from Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; }
	}
}
