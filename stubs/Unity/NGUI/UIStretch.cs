// Stand-in for NGUI's UIStretch: stretches its widget over a container (layout is not computed).
using UnityEngine;

public class UIStretch : MonoBehaviour
{
}
