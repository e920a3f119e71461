using UnityEngine;

/// <summary>
/// A dial such as the tachometer or the tire temperature: keeps its value and turns its needle.
/// </summary>
public class Gauge : MonoBehaviour
{
	public float value;
	public Transform needle;
	public float degreesPerUnit = 0.02f;

	public void SetValue(float value)
	{
		this.value = value;
		needle.localRotation = Quaternion.Euler(0f, 0f, -value * degreesPerUnit);
	}
}
