// Stand-in for NGUI's NGUITools: destroying objects the NGUI way.
using UnityEngine;

public static class NGUITools
{
	// A GameObject leaves its parent at once, so layouts no longer count it; it dies at the frame's end.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}
}
