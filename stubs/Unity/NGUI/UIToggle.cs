// Stand-in for NGUI's UIToggle: a checkbox holding its state.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mValue;

	public bool value { get { return mValue; } set { mValue = value; } }
}
