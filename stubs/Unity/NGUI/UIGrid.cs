// Stand-in for NGUI's UIGrid: lays out its active children in cells, row by row.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			// Children always fill a row to the right and then drop down a row, whereas NGUI's
			// UIGrid can also arrange columns first.
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (maxPerLine > 0 && ++x >= maxPerLine)
			{
				x = 0;
				++y;
			}
			else if (maxPerLine <= 0) ++x;
		}
	}
}
