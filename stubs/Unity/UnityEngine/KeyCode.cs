// Stand-in for the Unity engine's KeyCode (Unity's values; Escape is Android's back key).
namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Home = 278, Menu = 319 }
}
