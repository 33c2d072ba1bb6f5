// Stand-in for NGUI's UIInput: a text field holding its value and whether it has the keyboard focus.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	string mValue = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }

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
