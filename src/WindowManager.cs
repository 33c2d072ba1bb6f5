using System.Collections.Generic;
using UnityEngine;

// Opens windows from the prefabs Resources/Window/<name> under "UI Root", each named by its
// window name, and runs the current screen's back action for the back key.
public class WindowManager
{
	public delegate void ButtonOnClickDelegate();

	public static WindowManager sInstance = new WindowManager();

	// The back key's gate: false while a loading layer or a message box is up.
	public bool haveInfoWindow = true;
	public ButtonOnClickDelegate tempButtonOnClickFunction;

	private Dictionary<string, GameObject> openWindows = new Dictionary<string, GameObject>();

	// An open window is re-used.
	public GameObject Show(string windowName)
	{
		GameObject window;
		if (openWindows.TryGetValue(windowName, out window) && window != null)
		{
			return window;
		}
		GameObject prefab = Resources.Load("Window/" + windowName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("No window " + windowName);
			return null;
		}
		window = Object.Instantiate(prefab) as GameObject;
		window.name = windowName;
		window.transform.parent = GameObject.Find("UI Root").transform;
		openWindows[windowName] = window;
		if (windowName == "AndroidCutScreenWindow")
		{
			// The add-role panel's slide-up tween, as set on the prefab.
			AndroidCutScreenWindow cut = window.GetComponent<AndroidCutScreenWindow>();
			WaitingTween(cut.bottomMovePanel, 0, cut.AfterTweenFinishedFunction);
		}
		if (windowName == "HeadGenerationWindow")
		{
			// The portrait's move tween on mainObject waits to be played and ends in HeadMoveFinished, as set on the prefab.
			HeadGenerationWindow head = window.GetComponent<HeadGenerationWindow>();
			head.mainObject.GetComponent<TweenPosition>().enabled = false;
			EventDelegate.Add(head.mainObject.AddComponent<UIPlayTween>().onFinished, head.HeadMoveFinished);
		}
		if (windowName == "DownloadWindow")
		{
			// The id input's shake (tween group 4), played by the OK button's play tween, as set on the prefab.
			WaitingTween(window.GetComponent<DownloadWindow>().roleIdInput.gameObject, 4, null).to = new Vector3(20f, 0f, 0f);
		}
		if (windowName == "CreateRoleWindow")
		{
			// The name input's shake (tween group 3), played by the OK button's play tween, as set on the prefab.
			WaitingTween(window.GetComponent<CreateRoleWindow>().inputName.gameObject, 3, null).to = new Vector3(20f, 0f, 0f);
		}
		if (windowName == "ChangeRoleWindow")
		{
			// The two item lists' slide tweens (group 1), played by the tab buttons' play tweens, as set on the prefab.
			ChangeRoleWindow change = window.GetComponent<ChangeRoleWindow>();
			foreach (GameObject list in new[] { change.huiDetailsGameObject, change.chuDetailsGameObject })
			{
				WaitingTween(list, 1, change.DetailsViewMoveFinished).duration = 0.3f;
			}
		}
		return window;
	}

	// A position tween of the group that waits to be played, ending in onFinished where one is given.
	private static TweenPosition WaitingTween(GameObject go, int group, EventDelegate.Callback onFinished)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>();
		tween.tweenGroup = group;
		tween.enabled = false;
		if (onFinished != null)
		{
			EventDelegate.Add(tween.onFinished, onFinished);
		}
		return tween;
	}

	// A message box (two buttons) or prompt (no cancel key: it slides away after a few seconds).
	public void Show(string windowName, GameObject callbackObj, string callbackName, string content, string ok, string cancel, string titleSpriteName, string titleName, string number)
	{
		bool isNew = !openWindows.ContainsKey(windowName) || openWindows[windowName] == null;
		MessageBoxWindow box = Show(windowName).GetComponent<MessageBoxWindow>();
		if (isNew)
		{
			// The box's slide tween ends in HideMySelf, as bound on the prefab.
			EventDelegate.Add(box.tempMoveTween.onFinished, box.HideMySelf);
		}
		haveInfoWindow = false;
		box.SetMessageBoxData(content, callbackObj, callbackName, ok, cancel, titleSpriteName, titleName, number);
	}

	public void Hide(string windowName)
	{
		GameObject window;
		if (openWindows.TryGetValue(windowName, out window))
		{
			openWindows.Remove(windowName);
			if (window != null)
			{
				Object.Destroy(window);
			}
		}
	}

	public void BackButtonOnClick()
	{
		if (haveInfoWindow && tempButtonOnClickFunction != null)
		{
			tempButtonOnClickFunction();
		}
	}
}
