// Stand-in for NGUI's UICenterOnChild: finds the active child nearest the middle of its scroll view and moves the view to centre it,
// then calls onFinished; it recentres when a drag of the view ends.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void Start()
	{
		Recenter();
	}

	public void Recenter()
	{
		UIScrollView view = null;
		Transform viewT = transform;
		for (; viewT != null; viewT = viewT.parent)
		{
			UIScrollView[] views = viewT.gameObject.GetComponents<UIScrollView>();
			if (views.Length > 0)
			{
				view = views[0];
				break;
			}
		}
		if (view != null) view.onDragFinished = Recenter;
		Vector3 center = view != null ? view.viewCenter : Vector3.zero;

		mCenteredObject = null;
		float best = float.MaxValue, bx = 0f, by = 0f;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			// The child's position in the scroll view's space (unit scale assumed).
			float x = 0f, y = 0f;
			for (Transform t = child; t != null && t != viewT; t = t.parent)
			{
				x += t.localPosition.x;
				y += t.localPosition.y;
			}
			float d = (x - center.x) * (x - center.x) + (y - center.y) * (y - center.y);
			if (d < best)
			{
				best = d;
				bx = x;
				by = y;
				mCenteredObject = child.gameObject;
			}
		}
		if (mCenteredObject != null && view != null) view.MoveRelative(center.x - bx, center.y - by);
		if (mCenteredObject != null && onFinished != null) onFinished();
	}
}
