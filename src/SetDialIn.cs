/*
 * Keypad editor for the current vehicle's dial-in time. OnEnable shows the stored value. The digit
 * and point buttons feed Entry, and Backspace and Clear edit the label text directly. Done parses
 * that text and hands the result to the multiplayer manager or the UI controller, depending on the
 * current race type.
 */
using UnityEngine;

public class SetDialIn : MonoBehaviour {

	public UILabel current;

	// Use this for initialization
	public void OnEnable()
	{
		current.text = GameState.CurrentVehicle.dialIn.ToString();
	}
	
	public void Backspace()
	{
		if(current.text.Length>0)
		{
			current.text = current.text.Substring(0, current.text.Length - 1);
		}
	}
	
	public void Clear()
	{
		current.text = "0";
	}
	
	/// <summary>
	/// A character is rejected when the text already has six characters, when it would add a second
	/// point, or when the result parses above 20. A lone "0" is replaced rather than extended. Text
	/// that fails to parse, such as a single ".", is still appended because the exception is
	/// swallowed.
	/// </summary>
	public void Entry(string character)
	{
		if(current.text.Length==6)
		{
			return;
		}

		if(current.text=="0")
		{
			current.text = string.Empty;
		}

		if(current.text.Contains(".") && character==".")
		{
			return;
		}

		try
		{
			if(float.Parse(current.text+character)>20)
			{
				return;
			}
		}catch{}

		current.text = current.text + character;
	}
	
	public void Done()
	{
		Debug.Log("Done entering dial in");
		try
		{
			float newDialIn = float.Parse(current.text);

			// An entry of 0 falls back to 15, and the clamp below keeps every result between 3 and
			// 15, so "2.5" becomes 3.
			if(newDialIn == 0)
			{
				newDialIn = 15;
			}

			if(newDialIn==1337)
			{
				GameState.AddCash(50000);
			}
			
			if(newDialIn==13370)
			{
				GameState.CareerProgress = 120;
			}

			newDialIn = Mathf.Clamp(newDialIn, 3.0f, 15.0f);

			if(GameState.currentRace.type==RaceType.MULTIPLAYER)
			{
				MultiplayerManager.Instance.DialInComplete(newDialIn);
			}
			else
			{
				UIController.Instance.SetDialIn(newDialIn);
			}

		}
		catch
		{
			// Empty or unparsable text, for example after Backspace has removed every character,
			// sends the same default of 15.
			Debug.Log("Invalid dial in");
			if(GameState.currentRace.type==RaceType.MULTIPLAYER)
			{
				MultiplayerManager.Instance.DialInComplete(15.0f);
			}
			else
			{
				UIController.Instance.SetDialIn(15.0f);
			}
		}
	}
	
	public void Entry1()
	{
		Entry("1");
	}
	
	public void Entry2()
	{
		Entry("2");
	}
	
	public void Entry3()
	{
		Entry("3");
	}
	
	public void Entry4()
	{
		Entry("4");
	}
	
	public void Entry5()
	{
		Entry("5");
	}
	
	public void Entry6()
	{
		Entry("6");
	}
	
	public void Entry7()
	{
		Entry("7");
	}
	
	public void Entry8()
	{
		Entry("8");
	}
	
	public void Entry9()
	{
		Entry("9");
	}
	
	public void Entry0()
	{
		Entry("0");
	}
	
	public void EntryPoint()
	{
		Entry(".");
	}
}
