// Stand-in for NGUI's UIScrollView: content moved inside a clipped panel; moving the view shifts the panel's clip offset the other way.
// A drag on the screen moves the view under it by the drag and, on release, calls onDragFinished.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public static List<UIScrollView> list = new List<UIScrollView>();

	public float scrollWheelFactor = 0.25f;
	public OnDragNotification onDragFinished;

	bool mInit, mDragging;
	Vector3 mStartPos;
	Vector2 mStartClip;

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (mInit) return;
		mInit = true;
		mStartPos = transform.localPosition;
		UIPanel p = panel;
		if (p != null) mStartClip = p.clipOffset;
	}

	void OnEnable() { list.Add(this); }

	void OnDisable()
	{
		list.Remove(this);
		mDragging = false;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0)) mDragging = Under(Input.mousePosition) == this;
		else if (mDragging && Input.touchCount > 0) MoveRelative(Input.GetTouch(0).deltaPosition.x, Input.GetTouch(0).deltaPosition.y);
		if (mDragging && Input.GetMouseButtonUp(0))
		{
			mDragging = false;
			if (onDragFinished != null) onDragFinished();
		}
	}

	// The view under a point of the screen: sizes are not known, so the one whose content is nearest it
	// (world units are pixels from the screen's middle).
	static UIScrollView Under(Vector3 point)
	{
		UIScrollView best = null;
		float bestD = float.MaxValue;
		foreach (UIScrollView v in list)
			foreach (Transform t in v.GetComponentsInChildren<Transform>())
			{
				float dx = t.position.x - (point.x - Screen.width / 2f), dy = t.position.y - (point.y - Screen.height / 2f);
				if (t != v.transform && dx * dx + dy * dy < bestD)
				{
					bestD = dx * dx + dy * dy;
					best = v;
				}
			}
		return best;
	}

	UIPanel panel
	{
		get
		{
			UIPanel[] panels = gameObject.GetComponents<UIPanel>();
			return panels.Length > 0 ? panels[0] : null;
		}
	}

	// The middle of the visible area in this object's local space: how far the content has moved from its start.
	internal Vector3 viewCenter
	{
		get
		{
			Init();
			Vector3 p = transform.localPosition;
			return new Vector3(mStartPos.x - p.x, mStartPos.y - p.y, 0f);
		}
	}

	internal void MoveRelative(float dx, float dy)
	{
		Init();
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x + dx, p.y + dy, p.z);
		UIPanel pn = panel;
		if (pn != null) pn.clipOffset = new Vector2(pn.clipOffset.x - dx, pn.clipOffset.y - dy);
	}

	// Back to the start, so the first items are in view.
	public void ResetPosition()
	{
		Init();
		transform.localPosition = mStartPos;
		UIPanel p = panel;
		if (p != null) p.clipOffset = mStartClip;
	}

	// NGUI moves its scroll bars here; there are none to move.
	public void UpdatePosition()
	{
	}
}
