using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for a test, through the example's own scene, and plays it as the engine
/// would: button presses, frames and the mouse.
/// </summary>
public static class Play
{
	public static void FreshGame()
	{
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		RemoteServer.remoteCodeGrant = RemoteServer.EMPTY_GRANT;
		Input.SetMouseButton(false);
		Scene.Build();
		// The game's static state is loaded once a run; a fresh save loads it again.
		GameState.currentRace = null;
		GameState.MultiplayerRaces = null;
		GameState.playerLaneIndex = 0;
		typeof(GameState).GetField("currentVehicle", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Reload(typeof(GameState));
		Reload(typeof(Vehicle));
		Engine.Frame(Scene.FRAME_TIME);
	}

	/// <summary>
	/// Runs a class's static constructor again, as a new start of the game would.
	/// </summary>
	public static void Reload(System.Type type)
	{
		DynamicMethod rerun = new DynamicMethod("Reload" + type.Name, null, null, type.Module, true);
		ILGenerator il = rerun.GetILGenerator();
		il.Emit(OpCodes.Call, type.TypeInitializer);
		il.Emit(OpCodes.Ret);
		rerun.Invoke(null, null);
	}

	public static void Press(string objectName, string method, object argument = null)
	{
		Scene.Find(objectName).SendMessage(method, argument);
		Engine.Frame(Scene.FRAME_TIME);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(Scene.FRAME_TIME);
	}

	/// <summary>
	/// Opens a screen as its menu button does.
	/// </summary>
	public static T Open<T>(string name) where T : Component
	{
		Press("UI", "ShowScreen", name);
		return Screen<T>(name);
	}

	/// <summary>
	/// Taps the keys of a keypad screen.
	/// </summary>
	public static void Type(string screen, string keys)
	{
		foreach (char key in keys)
			Press(screen, "Entry", key.ToString());
	}

	public static T Screen<T>(string name) where T : Component
	{
		return Scene.Find(name).GetComponent<T>();
	}

	public static string Message
	{
		get { return UIController.Instance.message.text; }
	}

	/// <summary>
	/// Holds the mouse down on a collider for a frame, as a finger on a button.
	/// </summary>
	public static void Hold(string collider)
	{
		Input.mousePosition = Scene.Find(collider).transform.position;
		Input.SetMouseButton(true);
		Engine.Frame(Scene.FRAME_TIME);
	}

	public static void Release()
	{
		Input.SetMouseButton(false);
		Engine.Frame(Scene.FRAME_TIME);
	}
}
