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
		return window;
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
