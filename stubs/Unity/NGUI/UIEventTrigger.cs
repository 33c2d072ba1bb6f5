// Stand-in for NGUI's UIEventTrigger: callbacks run when its object is clicked (by the host).
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}
