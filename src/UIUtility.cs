using UnityEngine;

public static class UIUtility
{
	public static Color chosenColor = new Color(0.2f, 0.8f, 0.2f);
	public static Color normalColor = new Color(1f, 1f, 1f);

	/// <summary>
	/// Shows a toggle button as chosen or not.
	/// </summary>
	public static void SetState(UIButton button, bool on)
	{
		button.defaultColor = on ? chosenColor : normalColor;
	}
}
