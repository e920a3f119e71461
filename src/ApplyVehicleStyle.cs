/*
 * Builds a car's look from a Style: hood and spoiler variants are found by name under the "Car"
 * child and toggled, wheel models are swapped for prefabs loaded from Resources, exhaust and
 * wheelie-bar objects are shown or hidden, and the body is repainted. SetAccessories is the entry
 * point: it stores the style, calls LoadStyleComponents to rebuild the part arrays and wheel
 * holders, then toggles parts, replaces wheels and colours the hood and spoiler. mainMaterial is
 * shared state: the hood and spoiler take their colour from it, and the SetColor overloads may
 * replace it with the body renderer's material. Because of that, every SetColor path recolours the
 * hood and spoiler again after mainMaterial changes.
 */
using UnityEngine;
using System;

public class ApplyVehicleStyle : MonoBehaviour
{
	/// <summary>
	/// Colour source for the Color property and for the stock hood and spoiler. SetColor can
	/// replace it with the material placed on the body renderer.
	/// </summary>
	public Material mainMaterial;
	public Material alternativeMaterial;
	public bool useAlternativeMaterial = false;
	public MeshRenderer bodyRenderer;
	/// <summary>
	/// Slot in bodyRenderer.materials that SetColor replaces. For example, with three body
	/// materials and index 1, only slot 1 changes and slots 0 and 2 are kept.
	/// </summary>
	public int materialIndex = 0;
	
	public bool showScoop = false;
	/// <summary>
	/// Only applies when the style has a wheelie bar. Otherwise SetAccessories hides the bars
	/// whatever this flag says.
	/// </summary>
	public bool showWheelieBars = false;
	public bool isMatte = false;

	public bool isBlackWheels;
	
	public GameObject wheelieBars;
	/// <summary>
	/// Both arrays are rebuilt from scratch by every call to LoadStyleComponents.
	/// </summary>
	public GameObject[] hoods;
	public GameObject[] spoilers;
	public ParticleSystem[] zoomieFlames;
	public ParticleSystem[] sideExitFlames;

	public GameObject leftFront;
	public GameObject rightFront;
	
	public GameObject leftRear;
	public GameObject rightRear;

	public GameObject leftFrontHolder;
	public GameObject rightFrontHolder;

	public GameObject leftRearHolder;
	public GameObject rightRearHolder;

	/// <summary>
	/// LoadStyleComponents does not assign these. When either is null, SetAccessories skips showing
	/// or hiding it.
	/// </summary>
	public GameObject zoomies;
	public GameObject sideExit;

	public Style style;

	void Start()
	{
	}

	/// <summary>
	/// Reads mainMaterial, so after a SetColor call it reports the body material's colour.
	/// </summary>
	public Color Color
	{
		get
		{
			return mainMaterial.color;
		}
	}
	
	public void LoadStyleComponents()
	{
		// Resetting to empty arrays keeps repeated calls from appending the same children twice.
		hoods = new GameObject[0];
		spoilers = new GameObject[0];
		
		// Only direct children of "Car" are scanned, and a name matches if it contains the word
		// anywhere.
		foreach(Transform child in transform.Find("Car")) 
		{
			if(child.name.Contains("Hood"))
				hoods = Utility.AddToGameObjectArray(child.gameObject, hoods);

			if(child.name.Contains("Spoiler"))
				spoilers = Utility.AddToGameObjectArray(child.gameObject, spoilers);
		}

		// SetupWheels needs these holders, and each must have at least one child for it to read.
		leftFrontHolder = transform.Find("wheelFL").gameObject;
		rightFrontHolder = transform.Find("wheelFR").gameObject;

		leftRearHolder = transform.Find("wheelRL").gameObject;
		rightRearHolder = transform.Find("wheelRR").gameObject;
		
		zoomieFlames = new ParticleSystem[2];
		sideExitFlames = new ParticleSystem[2];

		// Find returns null for a missing node, so the next Find throws. The catch then leaves
		// that slot and every later slot null, because the slots are filled in order: side exit
		// first, then zoomies.
		try
		{
			sideExitFlames[0] = transform.Find("Exhausts").Find("SideExit").Find("Flamethrower").Find("FlamethrowerFire").GetComponent<ParticleSystem>();
			sideExitFlames[0].GetComponent<ParticleSystemRenderer>().material = new Material((Material)Resources.Load("FireParticleFlameSheetMaterialSideExit"));

			sideExitFlames[1] = transform.Find("Exhausts").Find("SideExit").Find("SideExit").Find("Flamethrower").Find("FlamethrowerFire").GetComponent<ParticleSystem>();
			sideExitFlames[1].GetComponent<ParticleSystemRenderer>().material = new Material((Material)Resources.Load("FireParticleFlameSheetMaterialSideExit"));

			zoomieFlames[0] = transform.Find("Exhausts").Find("Zoomies").Find("ZoomieDriver").Find("Flamethrower").Find("FlamethrowerFire").GetComponent<ParticleSystem>();
			zoomieFlames[1] = transform.Find("Exhausts").Find("Zoomies").Find("ZoomiePassenger").Find("Flamethrower").Find("FlamethrowerFire").GetComponent<ParticleSystem>();
		}
		catch {}
	}
	
	public void ApplyStyle()
	{
	}

	public void SetAccessories(Style style)
	{
		SetAccessories(style, true);
	}

	/// <summary>
	/// Calls LoadStyleComponents first, because every later step walks the arrays and holders it
	/// fills. With forceColor false the body paint is left as it is, but the hood and spoiler are
	/// still recoloured from the current mainMaterial.
	/// </summary>
	public void SetAccessories(Style style, bool forceColor)
	{
		this.style = style;

		LoadStyleComponents();
		
		// Every part is hidden first, then any hood whose name contains "Stock" is shown again.
		// The stock hood stays visible even when another hood is chosen.
		foreach(GameObject hood in hoods)
		{
			hood.SetActive(false);
		}
		
		foreach(GameObject spoiler in spoilers)
		{
			spoiler.SetActive(false);
		}
		
		foreach(GameObject hood in hoods)
		{
			if(hood.name.Contains("Stock"))
				hood.SetActive(true);
		}
		
		if (style.Wheels != null)
		{
			SetupWheels();
		}
		
		if (zoomies != null)
		{
			zoomies.SetActive(false);
		}
	
		if (sideExit != null)
		{
			sideExit.SetActive(false);
		}
		
		if (style.HasZoomies && zoomies != null)
		{
			zoomies.SetActive(true);
		}

		if (style.HasSideExit && sideExit != null)
		{
			sideExit.SetActive(true);
		}

		// A null or empty part name falls back to "Stock". SetHoodColor and the spoiler match
		// below then look for "Hood_Stock" and "Spoiler_Stock".
		if (style.Spoiler == null || style.Spoiler.Length == 0)
			style.Spoiler = "Stock";
		
		if (style.Hood == null || style.Hood.Length == 0)
			style.Hood = "Stock";
		
		// A supercharger hood is added only on top of the stock hood. A named hood style gets no
		// supercharger piece.
		if (style.Hood == "Stock" && style.HasSupercharger)
		{
			foreach(GameObject hood in hoods)
			{
				if(hood.name.Contains("Supercharger"))
					hood.SetActive(true);
			}
		}
		
		if (style.Spoiler != null)
		{
			foreach(GameObject spoiler in spoilers)
			{
				if(spoiler.name == "Spoiler_" + style.Spoiler)
					spoiler.SetActive(true);
			}
		}
		
		// SetHoodColor also shows the hood named "Hood_" plus style.Hood, so it must run after the
		// hide pass above.
		SetHoodColor();
		SetSpoilerColor();
		
		if (wheelieBars != null && style.HasWheelieBar)
		{
			wheelieBars.SetActive(showWheelieBars);
		}
		else if (!style.HasWheelieBar && wheelieBars != null)
		{
			wheelieBars.SetActive(false);
		}
		if (forceColor)
		SetColor();
	}
	
	private void SetSpoilerColor()
	{
		// Only the stock spoiler takes the body colour. Its texture is replaced by the "White"
		// resource, and its colour is set from mainMaterial.
		foreach(GameObject spoiler in spoilers)
		{
			if (spoiler.name == "Spoiler_Stock")
			{
				spoiler.GetComponent<Renderer>().materials[0].mainTexture = (Texture)Resources.Load("White");
				spoiler.GetComponent<Renderer>().materials[0].color = mainMaterial.color;
			}
		}
	}
	
	private void SetHoodColor()
	{
		foreach(GameObject hood in hoods)
		{
			if (hood.name == "Hood_" + style.Hood)
			{
				hood.SetActive(true);
			}
			
			// Scoop and stock hoods are painted in material slot 0, while the cowl hood is painted
			// in slot 1.
			if (hood.name == "Hood_Stock")
			{
				hood.GetComponent<Renderer>().materials[0].mainTexture = (Texture)Resources.Load("White");
				hood.GetComponent<Renderer>().materials[0].color = mainMaterial.color;
			}
			else if (hood.name == "Hood_Scoop")
			{
				hood.GetComponent<Renderer>().materials[0].mainTexture = (Texture)Resources.Load("White");
				hood.GetComponent<Renderer>().materials[0].color = mainMaterial.color;
			}
			else if (hood.name == "Hood_Cowl")
			{
				hood.GetComponent<Renderer>().materials[1].mainTexture = (Texture)Resources.Load("White");
				hood.GetComponent<Renderer>().materials[1].color = mainMaterial.color;
			}
		}
	}
	
	private void SetupWheels()
	{
		string wheelName = style.Wheels;

		// A single-character code is padded to two characters, so "7" loads "07Whl Drag FL" and so
		// on. An empty code returns before any wheel is destroyed.
		if (wheelName.Length == 1)
			wheelName = "0" + wheelName;
		
		if (wheelName == string.Empty)
			return;
		
		// The local scale, position and rotation of each old wheel are captured first, so the new
		// wheel can be placed exactly where the old one sat.
		Vector3 flScale = leftFrontHolder.transform.GetChild(0).localScale;
		Vector3 flPosition = leftFrontHolder.transform.GetChild(0).localPosition;
		Quaternion flRotation = leftFrontHolder.transform.GetChild(0).localRotation;
		
		Vector3 frScale = rightFrontHolder.transform.GetChild(0).localScale;
		Vector3 frPosition = rightFrontHolder.transform.GetChild(0).localPosition;
		Quaternion frRotation = rightFrontHolder.transform.GetChild(0).localRotation;
		
		Vector3 rlScale = leftRearHolder.transform.GetChild(0).localScale;
		Vector3 rlPosition = leftRearHolder.transform.GetChild(0).localPosition;
		Quaternion rlRotation = leftRearHolder.transform.GetChild(0).localRotation;
		
		Vector3 rrScale = rightRearHolder.transform.GetChild(0).localScale;
		Vector3 rrPosition = rightRearHolder.transform.GetChild(0).localPosition;
		Quaternion rrRotation = rightRearHolder.transform.GetChild(0).localRotation;
		
		Destroy(leftFrontHolder.transform.GetChild(0).gameObject);
		Destroy(rightFrontHolder.transform.GetChild(0).gameObject);
		Destroy(leftRearHolder.transform.GetChild(0).gameObject);
		Destroy(rightRearHolder.transform.GetChild(0).gameObject);
		
		GameObject fl = (GameObject)Instantiate(Resources.Load(wheelName + "Whl Drag FL"));
		GameObject fr = (GameObject)Instantiate(Resources.Load(wheelName + "Whl Drag FR"));
		GameObject rl = (GameObject)Instantiate(Resources.Load(wheelName + "Whl Drag RL"));
		GameObject rr = (GameObject)Instantiate(Resources.Load(wheelName + "Whl Drag RR"));

		// Reparenting keeps world placement, so the saved local values are applied afterwards.
		fl.transform.parent = leftFrontHolder.transform;
		fr.transform.parent = rightFrontHolder.transform;
		rl.transform.parent = leftRearHolder.transform;
		rr.transform.parent = rightRearHolder.transform;

		fl.transform.localScale = flScale;
		fr.transform.localScale = frScale;
		rl.transform.localScale = rlScale;
		rr.transform.localScale = rrScale;

		fl.transform.localPosition = flPosition;
		fr.transform.localPosition = frPosition;
		rl.transform.localPosition = rlPosition;
		rr.transform.localPosition = rrPosition;

		fl.transform.localRotation = flRotation;
		fr.transform.localRotation = frRotation;
		rl.transform.localRotation = rlRotation;
		rr.transform.localRotation = rrRotation;

		// Only the new wheel's root object takes the holder's layer. Its children keep the layers
		// from the prefab.
		fl.layer = leftFrontHolder.layer;
		fr.layer = rightFrontHolder.layer;
		rl.layer = leftRearHolder.layer;
		rr.layer = rightRearHolder.layer;

		if (isBlackWheels)
		{
			MakeWheelBlack(fl);
			MakeWheelBlack(fr);
			MakeWheelBlack(rl);
			MakeWheelBlack(rr);
		}

		// Only the left-front holder is checked, yet all four holders' Wheel components are then
		// updated.
		if (leftFrontHolder.GetComponent<Wheel>() != null)
		{
			leftFrontHolder.GetComponent<Wheel>().model = fl;
			rightFrontHolder.GetComponent<Wheel>().model = fr;
			leftRearHolder.GetComponent<Wheel>().model = rl;
			rightRearHolder.GetComponent<Wheel>().model = rr;
		}
	}
	
	private void MakeWheelBlack(GameObject wheel)
	{
		// Renderer.materials returns per-renderer copies. The edited array is assigned back so
		// that the black colour, grey specular and 0.5 reflection take effect.
		Material[] materials = new Material[wheel.GetComponent<Renderer>().materials.Length];
		wheel.GetComponent<Renderer>().materials.CopyTo(materials, 0);
		
		materials[0].SetFloat("_Reflection", 0.5f);

		materials[0].SetColor("_Color", new Color(0, 0, 0));
		materials[0].SetColor("_SpecColor", new Color(0.5f, 0.5f, 0.5f));

		wheel.GetComponent<Renderer>().materials = materials;
	}
	
	public void SetColor(Color color)
	{
		// Sets an explicit colour rather than style.Color. Like the private SetColor, it ends by
		// repainting the hood and spoiler from the new mainMaterial.
		alternativeMaterial = new Material(mainMaterial);

		// The body slot gets a fresh copy of the old mainMaterial in the new colour, and
		// _Reflection is left as it was copied.
		if (useAlternativeMaterial && bodyRenderer != null)
		{
			Material[] materials = new Material[bodyRenderer.materials.Length];
			bodyRenderer.materials.CopyTo(materials, 0);

			alternativeMaterial.color = color;

			materials[materialIndex] = alternativeMaterial;

			mainMaterial = alternativeMaterial;

			bodyRenderer.materials = materials;
			
			SetHoodColor();
			SetSpoilerColor();
		}
		else if (bodyRenderer == null)
		{
			// With no body renderer only mainMaterial is recoloured, as SetColor() does.
			mainMaterial.color = color;

			SetHoodColor();
			SetSpoilerColor();
		}
		else
		{
			Material[] materials = new Material[bodyRenderer.materials.Length];
			bodyRenderer.materials.CopyTo(materials, 0);

			// The body's existing material at materialIndex is recoloured and becomes
			// mainMaterial, so the copy made at the top of the method is not used on this path.
			alternativeMaterial = materials[materialIndex];
			alternativeMaterial.color = color;

			// A matte finish sets _Reflection to 0.0, and a glossy one sets it to 0.2.
			if (isMatte)
				alternativeMaterial.SetFloat("_Reflection", 0.0f);
			else
				alternativeMaterial.SetFloat("_Reflection", 0.2f);

			materials[materialIndex] = alternativeMaterial;

			mainMaterial = alternativeMaterial;

			bodyRenderer.materials = materials;
			
			SetHoodColor();
			SetSpoilerColor();
		}
	}

	private void SetColor()
	{
		// Applies style.Color. It only swaps in a new body material when useAlternativeMaterial is
		// set and a body renderer exists.
		alternativeMaterial = new Material(mainMaterial);
	
		if (useAlternativeMaterial && bodyRenderer != null)
		{
			Material[] materials = new Material[bodyRenderer.materials.Length];
			bodyRenderer.materials.CopyTo(materials, 0);

			alternativeMaterial.color = style.Color;

			if (isMatte)
				alternativeMaterial.SetFloat("_Reflection", 0.0f);
			else
				alternativeMaterial.SetFloat("_Reflection", 0.2f);

			materials[materialIndex] = alternativeMaterial;

			mainMaterial = alternativeMaterial;
 
			bodyRenderer.materials = materials;
			
			SetHoodColor();
			SetSpoilerColor();
		}
		else
		{
			// Whether or not a body renderer is set, this path changes the mainMaterial asset in
			// place and leaves the renderer's material array alone.
			mainMaterial.color = style.Color;

			SetHoodColor();
			SetSpoilerColor();
		}
	}
}
