using UnityEngine;

/// <summary>
/// Empty base component for scene elements; subclasses add the behaviour.
/// </summary>
public class IElements : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
