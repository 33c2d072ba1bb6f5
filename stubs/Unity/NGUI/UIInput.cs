// Stand-in for NGUI's UIInput: a text field holding its value (shown on its label) and whether it has the keyboard focus.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	[SerializeField] string mValue = "";

	// The label that shows the text: this one, or else the input's own or first child UILabel.
	public UILabel label;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			UILabel[] own = label != null ? new[] { label } : GetComponentsInChildren<UILabel>(true);
			if (own.Length > 0) own[0].text = mValue;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}
}
