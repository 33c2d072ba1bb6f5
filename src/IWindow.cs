using UnityEngine;

// Base of the app's windows.
public class IWindow : MonoBehaviour
{
}
