// Stand-in for NGUI's UILocalize: shows Localization's string for key on its object's label (or sprite).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	void OnEnable()
	{
		if (mStarted) OnLocalize();
	}

	public void OnLocalize()
	{
		UILabel label = null;
		UISprite sprite = null;
		foreach (UIWidget w in gameObject.GetComponents<UIWidget>())
		{
			if (label == null) label = w as UILabel;
			if (sprite == null) sprite = w as UISprite;
		}
		if (label == null && sprite == null) label = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(key) && label != null) key = label.text;
		if (string.IsNullOrEmpty(key)) return;
		string val = Localization.Get(key);
		// The label is written directly, whereas NGUI's UILocalize sets the default text of a
		// UIInput that owns the label.
		if (label != null) label.text = val;
		else sprite.spriteName = val;
	}
}
