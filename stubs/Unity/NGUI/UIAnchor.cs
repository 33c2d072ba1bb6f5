// Stand-in for NGUI's UIAnchor: keeps its object at a side of the screen (a container's area is not computed).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public GameObject container;
	public Side side = Side.Center;

	// World units are pixels from the middle of the screen.
	void Update()
	{
		if (container != null) return;
		string s = side.ToString();
		float x = s.Contains("Left") ? -0.5f : s.Contains("Right") ? 0.5f : 0f;
		float y = s.Contains("Bottom") ? -0.5f : s.Contains("Top") ? 0.5f : 0f;
		transform.position = new Vector3(x * Screen.width, y * Screen.height, transform.position.z);
	}
}
