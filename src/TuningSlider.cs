/*
 * Wraps a slider whose position runs from 0 to 1 and exposes it as Value, scaled to the range
 * minRatio to maxRatio. It keeps a formatted label and a fill sprite in step with the slider
 * position.
 */
using UnityEngine;

public class TuningSlider : MonoBehaviour {

    public UISlider mySlider;
    public UILabel valueLabel;

    public UISprite fillTexture;
    public UISprite backgroundTexture;

    int fillTextureMax;

    public string labelFormat = "0.00";
	public float minRatio = 0.01f;
	public float maxRatio = 6.5f;
    public float step = 0.01f;

    public float range
    {
        get
        {
            return this.maxRatio - this.minRatio;
        }
    }

    public float Value
    {
        get
        {
            // Maps the slider position linearly, then clamps. With the defaults the range is 6.49,
            // so a position of 0.5 gives 0.01 + 3.245 = 3.255.
            return Mathf.Clamp(this.minRatio + (this.range * this.mySlider.value), this.minRatio, this.maxRatio);
        }
        set
        {
            // Inverse of the getter, with no clamping here. Increase and Decrease add or subtract
            // the unscaled step through this setter.
            float newValue = (value - this.minRatio) / this.range;
            Debug.Log("Setting slider: " + value + " : " + newValue);
            this.mySlider.value = newValue;
        }
    }

	// Use this for initialization
	void Start () {
        // The fill width is scaled against the background width captured here, so ValueChange
        // relies on Start having run first.
        fillTextureMax = this.backgroundTexture.width;
        this.valueLabel.text = Utility.Round(this.Value, 2).ToString(this.labelFormat);
        this.fillTexture.width = Mathf.RoundToInt(this.fillTextureMax * mySlider.value);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ValueChange()
    {
        this.valueLabel.text = Utility.Round(this.Value, 2).ToString(this.labelFormat);
        this.fillTexture.width = Mathf.RoundToInt(this.fillTextureMax * mySlider.value);
    }
    public void Increase()
    {
        this.Value += this.step;
    }
    public void Decrease()
    {
        this.Value -= this.step;
    }
}
