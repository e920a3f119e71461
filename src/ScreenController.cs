using UnityEngine;

/// <summary>
/// A script that shows one of its screens by name and hides the others.
/// </summary>
public abstract class ScreenController : MonoBehaviour
{
	public abstract void ShowScreen(string name);
}
