// The engine's part that a Unity scene and its prefabs would play: the game's scene and the prefabs it
// loads, built in code from blank objects. No art: every model is an empty placeholder.
using System;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Seconds per frame: 50 frames make one second of Time.time.
	/// </summary>
	public const float FRAME_TIME = 0.02f;
	public const int MULTIPLAYER_VIEW_ID = 1;
	/// <summary>
	/// Every car that Car builds gets this same view ID.
	/// </summary>
	public const int CAR_VIEW_ID = 2;

	/// <summary>
	/// The UI root, set in Build. Find falls back to searching under it.
	/// </summary>
	public static GameObject ui;

	/// <summary>
	/// Builds the scene and runs its first frame, so every Start has run.
	/// </summary>
	public static void Start()
	{
		// Build must come first, so the frame's Awake and Start calls find the whole scene in
		// place.
		Build();
		Engine.Frame(FRAME_TIME);
	}

	public static void Build()
	{
		// The prefabs are registered first, so Resources.Load can find a car by the time
		// RaceTiming asks for one.
		RegisterPrefabs();

		// The UI comes first: GameState's first load shows the balances on it.
		ui = new GameObject("UI");
		UIController controller = ui.AddComponent<UIController>();
		ui.AddComponent<Tutorial>();
		// Only the brake button is kept on the controller. Shift and LaunchControl exist so they
		// can be pressed by name. Button puts each one at y -50, so "press Brake" moves the mouse
		// to (200, -50, 0).
		controller.brakeButton = Button("Brake", 200f);
		Button("Shift", 100f);
		Button("LaunchControl", 300f);
		// This runs after brakeButton is set, so that field keeps its button. Every other empty
		// field gets a blank child.
		FillBlanks(controller);
		// These four start hidden, and the game's own calls turn them on.
		controller.message.gameObject.SetActive(false);
		controller.shiftLight.SetActive(false);
		controller.tractionControl.SetActive(false);
		controller.waiting.SetActive(false);

		DynoRoomScreen dyno = Screen<DynoRoomScreen>("Dyno");
		// The five result labels move under results, so hiding results hides them too.
		foreach (UILabel label in new UILabel[] { dyno.maxHP, dyno.maxTQ, dyno.avgHP, dyno.avgTQ, dyno.runsLeft })
			label.transform.parent = dyno.results.transform;

		TuneScreen tune = Screen<TuneScreen>("Tune");
		// FillBlanks leaves arrays empty, so the tune screen's pages are set here by hand.
		tune.screens = new GameObject[] { Child(tune.gameObject, "Drivetrain"), Child(tune.gameObject, "Help") };
		SetRange(tune.launchRPM, 2000f, 8000f, 100f);
		SetRange(tune.revLimiter, 5000f, 10000f, 100f);
		SetRange(tune.shiftLight, 5000f, 10000f, 100f);
		SetRange(tune.tirePSI, 5f, 40f, 1f);
		SetRange(tune.fuelRate, -19f, 19f, 1f);
		SetRange(tune.ignitionTiming, -19f, 19f, 1f);
		// Every public TuningSlider field, the suspension ones included, has its inner slider's
		// onChange wired to its own ValueChange.
		foreach (FieldInfo field in typeof(TuneScreen).GetFields())
		{
			TuningSlider slider = field.GetValue(tune) as TuningSlider;
			if (slider != null)
				slider.mySlider.onChange = slider.ValueChange;
		}
		// The four rear-suspension sliders run from 0 to 10 in half steps.
		foreach (TuningSlider suspension in new TuningSlider[] { tune.rearRebound, tune.rearCompression, tune.rearTravel, tune.rearStiffness })
			SetRange(suspension, 0f, 10f, 0.5f);

		RaceTiming timing = Screen<RaceTiming>("Race");
		// The stage beam sits half a unit in z past the pre-stage beam, which Child leaves at its
		// parent's origin.
		timing.stagedBeam.localPosition = new Vector3(0f, 0f, 0.5f);

		// BuyCoins has no script. It is listed among the screens so ShowScreen("BuyCoins") can
		// show it.
		GameObject buyCoins = Child(ui, "BuyCoins");
		buyCoins.SetActive(false);
		// ShowScreen matches by object name, so "Dyno", "Tune", "DialIn", "Race" and the rest are
		// the names the scripts and commands use.
		controller.screens = new GameObject[] {
			dyno.gameObject, tune.gameObject, Screen<SettingsScreen>("Settings").gameObject, Screen<HostScreen>("Host").gameObject,
			Screen<EnterPINScreen>("PIN").gameObject, Screen<SetDialIn>("DialIn").gameObject, buyCoins, timing.gameObject
		};

		GameObject multiplayer = new GameObject("Multiplayer");
		multiplayer.AddComponent<PhotonView>().viewID = MULTIPLAYER_VIEW_ID;
		multiplayer.AddComponent<MultiplayerManager>();

		GameObject mirror = new GameObject("MirrorCamera");
		mirror.AddComponent<Camera>();
		mirror.AddComponent<InvertCamera>();

		GameObject levels = new GameObject("LOD");
		LOD lod = levels.AddComponent<LOD>();
		lod.medium = new GameObject[] { Child(levels, "Medium") };
		lod.high = new GameObject[] { Child(levels, "High") };
	}

	/// <summary>
	/// An active object by name or path, else one under the UI, shown or not.
	/// </summary>
	public static GameObject Find(string name)
	{
		// GameObject.Find sees only active objects. Hidden screens and their children are reached
		// through ui.transform.Find, with a path relative to the UI such as "Tune/Help".
		GameObject found = GameObject.Find(name);
		if (found == null && ui.transform.Find(name) != null)
			found = ui.transform.Find(name).gameObject;
		return found;
	}

	public static GameObject Child(GameObject parent, string path)
	{
		// Walks the path one name at a time. It reuses a child that exists and creates a missing
		// one at its parent's origin, then returns the last one. Because of this, the four Flame
		// paths share a single "Exhausts" object.
		foreach (string name in path.Split('/'))
		{
			Transform existing = parent.transform.Find(name);
			if (existing == null)
			{
				GameObject child = new GameObject(name);
				child.transform.parent = parent.transform;
				child.transform.localPosition = Vector3.zero;
				existing = child.transform;
			}
			parent = existing.gameObject;
		}
		return parent;
	}

	static T Screen<T>(string name) where T : Component
	{
		GameObject screen = Child(ui, name);
		// Every screen starts hidden until ShowScreen turns it on. For the race screen, that is
		// what starts a race through OnEnable.
		screen.SetActive(false);
		T script = screen.AddComponent<T>();
		FillBlanks(script);
		return script;
	}

	static GameObject Button(string name, float x)
	{
		GameObject button = Child(ui, name);
		button.AddComponent<Collider>();
		button.transform.position = new Vector3(x, -50f, 0f);
		return button;
	}

	static void SetRange(TuningSlider slider, float min, float max, float step)
	{
		slider.minRatio = min;
		slider.maxRatio = max;
		slider.step = step;
	}

	/// <summary>
	/// Gives a script's empty public fields blank objects of their type, named after the field.
	/// </summary>
	static void FillBlanks(Component script)
	{
		// Only public instance fields that are still null are filled. GameObject and Transform
		// fields get a child named after the field, and Material fields get a new material.
		// Component fields get a child with that component, which is then filled the same way.
		// Other types, such as arrays, numbers and strings, are left as they are.
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			if (field.GetValue(script) != null)
				continue;
			if (type == typeof(GameObject))
				field.SetValue(script, Child(script.gameObject, field.Name));
			else if (type == typeof(Transform))
				field.SetValue(script, Child(script.gameObject, field.Name).transform);
			else if (type == typeof(Material))
				field.SetValue(script, new Material());
			else if (typeof(Component).IsAssignableFrom(type))
			{
				Component blank = Add(Child(script.gameObject, field.Name), type);
				FillBlanks(blank);
				field.SetValue(script, blank);
			}
		}
	}

	static Component Add(GameObject go, Type type)
	{
		// The type is only known at run time, so AddComponent is called through reflection.
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
	}

	static void RegisterPrefabs()
	{
		// Registers one resource per vehicle under its resourceName. Each closure captures its own
		// copy of the name.
		foreach (Vehicle vehicle in Vehicle.Vehicles)
		{
			string resourceName = vehicle.resourceName;
			Resources.Register(resourceName, () => Car(resourceName));
		}
		// Wheel sets 2 to 7, four corners each, give 24 names such as "02Whl Drag FL".
		for (int set = 2; set <= 7; set++)
		{
			foreach (string corner in new string[] { "FL", "FR", "RL", "RR" })
			{
				string wheelName = "0" + set + "Whl Drag " + corner;
				Resources.Register(wheelName, () => Painted(new GameObject(wheelName), 1).gameObject);
			}
		}
		Resources.Register("White", () => new Texture());
		Resources.Register("FireParticleFlameSheetMaterialSideExit", () => new Material());
	}

	static Renderer Painted(GameObject go, int materialCount)
	{
		// Adds a MeshRenderer with materialCount new materials. Hood_Cowl is the only part that
		// asks for two.
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		renderer.materials = new Material[materialCount];
		for (int i = 0; i < materialCount; i++)
			renderer.materials[i] = new Material();
		return renderer;
	}

	static ParticleSystem Flame(GameObject car, string path)
	{
		GameObject fire = Child(car, path);
		fire.AddComponent<ParticleSystemRenderer>();
		return fire.AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// A car prefab: the physics kit's parts, the body's hoods and spoilers, four wheels in their
	/// holders, the exhausts and the game's scripts.
	/// </summary>
	static GameObject Car(string resourceName)
	{
		GameObject car = new GameObject(resourceName);
		car.AddComponent<Rigidbody>();
		AxisCarController controller = car.AddComponent<AxisCarController>();
		Drivetrain drivetrain = car.AddComponent<Drivetrain>();
		Axles axles = car.AddComponent<Axles>();
		car.AddComponent<SoundController>();
		car.AddComponent<PhotonView>().viewID = CAR_VIEW_ID;

		// The "Car" child holds the hood and spoiler parts and also gets the body's renderer
		// further down.
		GameObject body = Child(car, "Car");
		foreach (string part in new string[] { "Hood_Stock", "Hood_Scoop", "Hood_Supercharger", "Spoiler_Stock", "Spoiler_Drag" })
			Painted(Child(body, part), 1);
		Painted(Child(body, "Hood_Cowl"), 2);

		string[] holders = new string[] { "wheelFL", "wheelFR", "wheelRL", "wheelRR" };
		Wheel[] wheels = new Wheel[4];
		// The holders go in the order FL, FR, RL, RR, so wheels 0 and 1 are the front axle and
		// wheels 2 and 3 the rear.
		for (int i = 0; i < 4; i++)
		{
			GameObject holder = Child(car, holders[i]);
			wheels[i] = holder.AddComponent<Wheel>();
			Painted(Child(holder, "Wheel"), 1);
		}
		axles.frontAxle.wheels = new Wheel[] { wheels[0], wheels[1] };
		axles.frontAxle.leftWheel = wheels[0];
		axles.frontAxle.rightWheel = wheels[1];
		axles.rearAxle.wheels = new Wheel[] { wheels[2], wheels[3] };
		axles.rearAxle.leftWheel = wheels[2];
		axles.rearAxle.rightWheel = wheels[3];
		axles.allWheels = wheels;
		// Only the rear wheels are driven.
		drivetrain.poweredWheels = axles.rearAxle.wheels;
		// The rear contact point sits 0.4 below and 1.3 behind the car's origin.
		Child(car, "RearWheelContact").transform.localPosition = new Vector3(0f, -0.4f, -1.3f);

		// The two side exits come first, then the driver's and the passenger's zoomie.
		ParticleSystem[] flames = new ParticleSystem[] {
			Flame(car, "Exhausts/SideExit/Flamethrower/FlamethrowerFire"),
			Flame(car, "Exhausts/SideExit/SideExit/Flamethrower/FlamethrowerFire"),
			Flame(car, "Exhausts/Zoomies/ZoomieDriver/Flamethrower/FlamethrowerFire"),
			Flame(car, "Exhausts/Zoomies/ZoomiePassenger/Flamethrower/FlamethrowerFire")
		};

		ApplyVehicleStyle style = car.AddComponent<ApplyVehicleStyle>();
		style.bodyRenderer = (MeshRenderer)Painted(body, 1);
		style.useAlternativeMaterial = true;
		// These Finds depend on the Flame calls above, which created both paths.
		style.zoomies = car.transform.Find("Exhausts/Zoomies").gameObject;
		style.sideExit = car.transform.Find("Exhausts/SideExit").gameObject;
		// This runs after the hand-set fields, so they stay. Only the style's still-empty fields
		// get blanks.
		FillBlanks(style);

		MobileCarControllerProxy proxy = car.AddComponent<MobileCarControllerProxy>();
		// RaceTiming checks this point's z against the beams, and it sits at the car's origin.
		proxy.contactPoint = Child(car, "ContactPoint").transform;
		proxy.flames = flames;
		FillBlanks(proxy);

		Dashboard dashboard = car.AddComponent<Dashboard>();
		dashboard.carController = controller;
		dashboard.drivetrain = drivetrain;
		dashboard.controllerProxy = proxy;
		return car;
	}
}
