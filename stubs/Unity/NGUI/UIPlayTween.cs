// Stand-in for NGUI's UIPlayTween: plays the tweens of one group on a target (and its children) and runs onFinished when all are done.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive;

	// NGUI's default trigger: a click on its object plays it forward.
	void OnClick()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		mActive = 0;
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!go.activeInHierarchy) return;
		UITweener[] tweens = includeChildren ? go.transform.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		if (playDirection == Direction.Reverse) forward = !forward;
		List<UITweener> group = new List<UITweener>();
		foreach (UITweener tw in tweens)
			if (tw.tweenGroup == tweenGroup) group.Add(tw);
		mActive = group.Count;
		foreach (UITweener tw in group)
		{
			if (playDirection == Direction.Toggle)
			{
				EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
				tw.Toggle();
				continue;
			}
			if (resetOnPlay)
			{
				tw.Play(forward);
				tw.ResetToBeginning();
			}
			EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
			tw.Play(forward);
		}
	}

	void OnTweenFinished()
	{
		if (mActive > 0 && --mActive == 0) EventDelegate.Execute(onFinished);
	}
}
