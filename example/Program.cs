// The host program: plays the engine's part for the game's scripts. It builds the scene, runs a first
// frame, then reads commands from standard input, each followed by one frame as a press in the engine is.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Reads standard input until it ends. Blank lines and lines starting with "#" are skipped, and
	/// each other line is echoed after "&gt; " before it runs. An exception from a command prints
	/// as "error: " plus its message, and the loop goes on to the next line.
	/// </summary>
	public static void Main()
	{
		Scene.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				// Splits on single spaces, so a doubled space gives an empty word: "frames  5"
				// gives the words "frames", "" and "5", and int.Parse("") throws.
				Run(line.Split(' '));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void Run(string[] words)
	{
		// Holds the words from the third one on, joined back with spaces, or null when there are
		// two words or fewer. Only the default case uses it: "Tune Help a b" sends "a b".
		string rest = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : null;
		switch (words[0])
		{
			case "frames":
				int count = int.Parse(words[1]);
				for (int i = 0; i < count; i++)
					Engine.Frame(Scene.FRAME_TIME);
				// This case returns here, so it does not run the extra frame at the end of Run.
				Console.WriteLine("ran " + count + " frames, time " + Time.time.ToString("0.00") + " s");
				return;
			case "set":
				// The value is every word after the third. With exactly three words the count is
				// 0, so the value is "" rather than null, and Member still converts and sets it.
				Member(words[1], words[2], string.Join(" ", words, 3, words.Length - 3));
				break;
			case "get":
				Member(words[1], words[2], null);
				break;
			case "press":
				// Puts the mouse at the named object's world position and holds the button down
				// until a "release" command.
				Input.mousePosition = Scene.Find(words[1]).transform.position;
				Input.SetMouseButton(true);
				Console.WriteLine("holding " + words[1]);
				break;
			case "release":
				Input.SetMouseButton(false);
				Console.WriteLine("released");
				break;
			case "move":
				Transform car = RaceTiming.Instance.cars[int.Parse(words[1])].transform;
				// Only z changes, and it is parsed with the invariant culture, so "12.5" reads the
				// same in any locale.
				car.position = new Vector3(car.position.x, car.position.y, float.Parse(words[2], CultureInfo.InvariantCulture));
				Console.WriteLine("lane " + words[1] + " car at z " + words[2]);
				break;
			case "race":
				// Stands in for the career menu, which this code lacks.
				Race race = new Race(RaceType.CAREER);
				race.opponentName = "Computer";
				race.isTutorial = words.Length > 1 && words[1] == "tutorial";
				GameState.currentRace = race;
				// The player always takes lane 0 in this command.
				GameState.playerLaneIndex = 0;
				UIController.Instance.ShowScreen("DialIn");
				Console.WriteLine("race against the computer: enter a dial-in");
				break;
			case "show":
				// Prints every UILabel with non-empty text, with its path. This case also returns
				// before the closing frame.
				foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
				{
					if (label.text.Length > 0)
						Console.WriteLine(Engine.PathOf(label.gameObject) + ": " + label.text);
				}
				return;
			default:
				GameObject target = Scene.Find(words[0]);
				if (target == null)
					throw new ArgumentException("no object " + words[0]);
				// The second word is the message name, and rest is its argument, which is null
				// when there is none.
				target.SendMessage(words[1], rest);
				Console.WriteLine("pressed " + words[0] + " " + words[1] + (rest == null ? "" : " " + rest));
				break;
		}
		// Every case that reaches here ends with one frame, so what the command started has run
		// before the next line is read.
		Engine.Frame(Scene.FRAME_TIME);
	}

	/// <summary>
	/// Sets the public field or property Component.member of the object to the value, or prints it
	/// when there is no value.
	/// </summary>
	static void Member(string objectName, string member, string value)
	{
		// The member is written as "Type.member". The type is looked up in the Game assembly, then
		// in Stubs, then as a UnityEngine type in Stubs. Without a dot, parts[1] throws.
		string[] parts = member.Split('.');
		Type type = Type.GetType(parts[0] + ", Game") ?? Type.GetType(parts[0] + ", Stubs") ?? Type.GetType("UnityEngine." + parts[0] + ", Stubs");
		GameObject go = Scene.Find(objectName);
		if (go == null || type == null)
			throw new ArgumentException("no object " + objectName + " or no type " + parts[0]);
		// GetComponent is called through reflection because the type is only known at run time.
		object component = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);
		FieldInfo field = type.GetField(parts[1]);
		PropertyInfo property = type.GetProperty(parts[1]);
		// A field wins over a property of the same name. When neither exists, property is null and
		// this line throws.
		Type memberType = field != null ? field.FieldType : property.PropertyType;
		if (value != null)
		{
			object converted = Convert(value, memberType);
			if (field != null)
				field.SetValue(component, converted);
			else
				property.SetValue(component, converted);
		}
		// The member is read back after any set, so the printout shows the value that was actually
		// stored.
		object current = field != null ? field.GetValue(component) : property.GetValue(component);
		Console.WriteLine(objectName + " " + member + " = " + current);
	}

	/// <summary>
	/// Strings pass through as they are, and enums parse by name. A Vector3 is read as "x,y,z":
	/// "1.5,0,2" gives (1.5, 0, 2). Anything else goes through ChangeType with the invariant
	/// culture.
	/// </summary>
	static object Convert(string value, Type type)
	{
		if (type == typeof(string))
			return value;
		if (type.IsEnum)
			return Enum.Parse(type, value);
		if (type == typeof(Vector3))
		{
			string[] xyz = value.Split(',');
			return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
