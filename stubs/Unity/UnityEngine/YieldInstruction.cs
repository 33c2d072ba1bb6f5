// Stand-in for the Unity engine's YieldInstruction: the base of what coroutines yield to wait.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
