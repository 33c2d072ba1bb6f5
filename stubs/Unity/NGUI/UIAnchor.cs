// Stand-in for NGUI's UIAnchor: keeps its object at a side of a container (layout is not computed).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
}
