// Stand-in for the Unity engine's AsyncOperation: every operation here is finished at once.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}
}
