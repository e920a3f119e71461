using UnityEngine;

/// <summary>
/// Empty behaviour; nothing here acts at runtime.
/// </summary>
public class FacebookManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
