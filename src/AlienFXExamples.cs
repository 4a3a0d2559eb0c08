using UnityEngine;
using AlienFXManagedWrapper;


/* WHAT THIS DOES:
 * This code shows examples of how to use the AlienFX functions in the AlienFX script to change the AlienFX lights in the
 * current scene when you press certain keys.  For information on how to setup AlienFX for your game, please see the 
 * AlienFX Documentation PDF.
 */ 
 
public class AlienFXExamples : MonoBehaviour 
{
	#region Variables

	//Variables for the 'CycleColor()' function.  All variables can be set in the Inspector.
	[Tooltip("Color Arrays are used for 'CycleColor()' functions.  You can have as many as you want.")]
	[Header("CycleColor Settings")]
    public Color[] rainbowColors = 
    {
		new Color(0.6f, 0.0f, 0.8f),
		new Color(0.0f, 0.0f, 1.0f),
		new Color(0.0f, 1.0f, 0.0f),
		new Color(1.0f, 1.0f, 0.0f),
		new Color(1.0f, 0.5f, 0.0f),
		new Color(1.0f, 0.0f, 0.0f),
		new Color(1.0f, 1.0f, 1.0f)
    };

	[Tooltip("Color Arrays are used for 'CycleColor()' functions.  You can have as many as you want.")]
	public Color[] policeLights = 
	{
		new Color(0.0f, 0.0f, 1.0f),
		new Color(1.0f, 0.0f, 0.0f)
	};
    
	[Tooltip("How many seconds between color changes? (Only applies to the rainbow color set.)")]
	[Range(0.1f, 5f)]
	public float colorChangeSpeed = 3f;
    
	[Tooltip("How many times should the color array repeat its cycle?  (-1 == Infinite Reps)  (Only applies to the rainbow color set.)")]
	public int repetitions = -1; 
    
	[Tooltip("Turn on to change colors gradually over time.  Turn off for immediate color changes (more efficient). (Only applies to the rainbow color set.)")]
	public bool blendColors = true; 

	#endregion Variables


	#region Functions

    void Update()
	{
		//This shows how you would ChangeColor() to red when you press r, etc.
		if (Input.GetKeyDown("r"))
		{
			// Each key is tested on its own, so pressing several keys in one frame runs every
			// matching command in source order, and the last one wins.
			Debug.Log("Changed ALL lights to RED.");
			AlienFX.ChangeColor(LFX_Position.LFX_All, Color.red);
		}
		if (Input.GetKeyDown("g"))
		{
			Debug.Log("Changed ALL lights to GREEN.");
			AlienFX.ChangeColor(LFX_Position.LFX_All, Color.green);
		}
		if (Input.GetKeyDown("b"))
		{
			Debug.Log("Changed ALL lights to BLUE.");
			AlienFX.ChangeColor(LFX_Position.LFX_All, Color.blue);
		}

		//This shows how you would CycleColors() when you press Space Bar.
		if (Input.GetKeyDown("space"))
		{
			Debug.Log("Cycling through an array of colors... ooh pretty lights!");
			// A new cycle restarts from the first colour and replaces any cycle already running in
			// the manager.
			AlienFX.CycleColors(LFX_Position.LFX_All, rainbowColors, blendColors, colorChangeSpeed, repetitions);
		}

		//This shows how you would CycleColors() with a different color array.
		if (Input.GetKeyDown ("z"))
		{
			Debug.Log("Cycling through a 2 color array... look out, it's the police!");
			// The police set always uses no blending, half-second steps and endless repeats, so
			// the Inspector settings do not affect it.
			AlienFX.CycleColors(LFX_Position.LFX_All, policeLights, false, 0.5f, -1); //Notice that we used hard values here, so we could not use the 
																				      //variables that are in the Inspector for this array, since they
																				      //are not needed for the policeLights array
		}

		//This shows how you would turn off all lights when you press o.
		if (Input.GetKeyDown("o")) 
		{
			Debug.Log("Turned ALL lights OFF.");
			// This stops any running cycle as well as clearing the lights.
			AlienFX.AllLightsOff();
		}

		//This shows how you would ChangeColor() for a certain group of lights (all_left)
		if (Input.GetKeyDown("1")) 
		{
			Debug.Log("Turned LEFT LIGHT GROUP to YELLOW.  (Groups vary by device and may not apply to all Alienware devices.)");
			// On devices without this group the call may have no visible effect.
			AlienFX.ChangeColor(LFX_Position.LFX_All_Left, Color.yellow);
		}
		if (Input.GetKeyDown("2")) 
		{
			Debug.Log("Turned RIGHT LIGHT GROUP to YELLOW.  (Groups vary by device and may not apply to all Alienware devices.)");
			AlienFX.ChangeColor(LFX_Position.LFX_All_Right, Color.yellow);
		}
		if (Input.GetKeyDown("3")) 
		{
			Debug.Log("Turned LOWER LIGHT GROUP to CYAN.  (Groups vary by device and may not apply to all Alienware devices.)");
			AlienFX.ChangeColor(LFX_Position.LFX_All_Lower, Color.cyan);
		}
		if (Input.GetKeyDown("4")) 
		{
			Debug.Log("Turned UPPER LIGHT GROUP to CYAN.  (Groups vary by device and may not apply to all Alienware devices.)");
			AlienFX.ChangeColor(LFX_Position.LFX_All_Upper, Color.cyan);
		}

		//This shows how you would start coroutine when you hold down the x
		if (Input.GetKeyDown("x")) 
		{
			Debug.Log("Start the party lights co-routine...");
			// The coroutine is started by name, so renaming StartTheParty breaks this call without
			// a compile error. Each press starts another copy alongside any that are still
			// running.
			StartCoroutine("StartTheParty");
		}

		//This makes it easier to quit debug builds while testing
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			// Application.Quit has no effect in the editor.
			Application.Quit();
		}
    }


	//This example coroutine will play a 3...2...1...PARTY sequence of lights while you hold down x.  This is possible because 
	//AlienFX was designed to be persistent throughout scenes with the DontDestroyOnLoad command, so the coroutine function can 
	//continue to run in this script through scene transitions (via public statics) since the main AlienFX controller is not destroyed.
	System.Collections.IEnumerator StartTheParty()
	{
		Debug.Log("THREE!");
		AlienFX.ChangeColor(LFX_Position.LFX_All, Color.red);

		// Each step checks only whether x is still held after the wait. Releasing x skips the
		// remaining colours, but the red already set stays on.
		yield return new WaitForSeconds(1);

		if (Input.GetKey("x"))
		{
			Debug.Log("TWO!");
			AlienFX.ChangeColor(LFX_Position.LFX_All, Color.yellow);
		}

		yield return new WaitForSeconds(1);

		if (Input.GetKey("x"))
		{
			Debug.Log("ONE!");
			AlienFX.ChangeColor(LFX_Position.LFX_All, Color.white);
		}

		yield return new WaitForSeconds(1);

		if (Input.GetKey("x"))
		{
			Debug.Log("PARTY TIME!");
			// This always runs unblended at 0.2 seconds per colour, whatever blendColors and
			// colorChangeSpeed are set to.
			AlienFX.CycleColors(LFX_Position.LFX_All, rainbowColors, false, 0.2f, repetitions);
		}
	}


	//This is simply an instruction function that shows when to do each action in this demo.
	void OnGUI()
	{
		// The fade-in mentioned here is not driven by this script.
		GUI.TextArea(new Rect(25, 25, 500, 250), "Wait a couple seconds for AlienFX to fade-in to default settings OR " +
			"press one of the following to interrupt it:  \n\nPress 'r' key to change ALL lights to RED. \n" +
			"Press 'g' key to change ALL lights to GREEN.  \nPress 'b' key to change ALL lights to BLUE. \nPress 'SPACE BAR' " +
			"to CycleColors() with an array of colors.  \nPress 'z' key for police lights! \nPress 'o' key to turn ALL lights OFF.  " +
			"\nPress keys '1-4' to change various LIGHT GROUPS. \n\nHOLD the 'x' key to play the Party Lights coroutine. \n\nPress ESC key " +
			"to exit in build.  \n\nSEE DEBUG LOG FOR DETAILS");
	}

	#endregion Functions
}
