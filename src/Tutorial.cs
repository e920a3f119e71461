using UnityEngine;

/// <summary>
/// The hints of the tutorial race, one for each moment of the run.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public static Tutorial Instance;

	void Awake()
	{
		Instance = this;
	}

	public void PreStaged()
	{
		UIController.Instance.PopMessage("You are pre-staged. Tap Stage to roll into the stage beam.");
	}

	public void Staged()
	{
		UIController.Instance.PopMessage("You are staged. Hold the launch button to bring up the revs, and let go when the light turns green.");
	}

	public void BurnoutComplete()
	{
		UIController.Instance.PopMessage("Tires are hot. Now roll up to the beams.");
	}

	public void Launched()
	{
		UIController.Instance.PopMessage("Go! Tap Shift before the engine hits the rev limit.");
	}
}
