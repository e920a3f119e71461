/*
 * Shows or hides two groups of objects by quality level: 1 hides both, 2 shows only medium, 3
 * shows both, and any other level changes nothing. Start applies the stored setting, defaulting to
 * 2.
 */
using UnityEngine;

public class LOD : MonoBehaviour
{
	public GameObject[] medium;
	public GameObject[] high;

	// Applies the graphics quality chosen on the settings screen.
	void Start(){
		SetLOD(DataStore.GetInt("GraphicsQuality", 2));
	}

	public void SetLOD(int level){
		switch(level){
		case 1:
			ToggleObjects(medium, false);
			ToggleObjects(high, false);
			break;
		case 2:
			ToggleObjects(medium, true);
			ToggleObjects(high, false);
			break;
		case 3:
			ToggleObjects(medium, true);
			ToggleObjects(high, true);
			break;
		}
	}

	private void ToggleObjects(GameObject[] array, bool makeActive){
		foreach(GameObject go in array){
			go.SetActive(makeActive);
		}
	}
}
