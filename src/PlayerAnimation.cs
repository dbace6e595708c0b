using UnityEngine;

/// <summary>
/// Both lifecycle methods are empty and the component has no behaviour.
/// </summary>
public class PlayerAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
