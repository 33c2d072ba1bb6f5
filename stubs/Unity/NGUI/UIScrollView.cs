// Stand-in for NGUI's UIScrollView: content moved inside a clipped panel; moving the view shifts the panel's clip offset the other way.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public float scrollWheelFactor = 0.25f;

	bool mInit;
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
