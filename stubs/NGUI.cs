// Stand-in for the NGUI widget kit: the widget fields that the scripts read and write.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = new Color(1f, 1f, 1f);
}

public class UISlider : MonoBehaviour
{
	private float current;
	// What the scene wires to the slider's change, such as TuningSlider.ValueChange.
	public System.Action onChange;

	/// <summary>
	/// Kept in 0..1, as the widget does.
	/// </summary>
	public float value
	{
		get { return current; }
		set
		{
			current = Mathf.Clamp(value, 0f, 1f);
			if (onChange != null)
				onChange();
		}
	}
}

public class UISprite : MonoBehaviour
{
	public int width;
}
