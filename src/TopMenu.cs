using UnityEngine;

/// <summary>
/// Holds button references only. It has no behaviour of its own.
/// </summary>
public class TopMenu : MonoBehaviour {
	
	public GameObject[] buttons;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
