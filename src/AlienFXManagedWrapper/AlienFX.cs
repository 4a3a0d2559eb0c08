using UnityEngine;

namespace AlienFXManagedWrapper
{
	/*
	 * This script acts as the main control file for AlienFX and is the only script that needs to be 
	 * referenced in any other script where it is needed.  This script uses the AlienFXManager 
	 * and LightFXController scripts.  AlienFX is easy to use and is simply called
	 * anywhere with the class prefix ('AlienFX.ChangeColor()').
	 * 
	 * HOW THIS SCRIPT WORKS: 
	 * AlienFX consists of three main functions: ChangeColor(), CycleColors(), and AllLightsOff().
	 * LightFXController is the managed wrapper for all of AlienFX's hardware communication.  AlienFXWrapperMap
	 * is the managed wrapper which calls the native commands from the dll library LightFX.dll.  This is 
	 * setup as a micro managed wrapper because the LightFX.dll is a native library.  This is crucial since 
	 * Unity development is done in C# and the AlienFX dll uses C/C++ language types.  Check out the code to 
	 * see how the micro wrapper works.
	 * 
	 * The most important script is AlienFXManager.cs (mainly the AlienFXManager). The manager calls the
	 * LightFXController to interact with the native LightFX.dll library and determines what to do
	 * based on what you tell it to do with the AlienFX script below (the script below gives commands to 
	 * the AlienFXManager).  The manager has commands to ChangeColor, CycleColors through a color array, or
	 * turn All Lights Off.  CycleColors() takes any color array you pass in (like police lights vs. a 
	 * rainbow when your character is hit or dies).
	 * 
	 * When using location groups with ChangeColor(), and CycleColors(), you only have the option of using the
	 * following (however, many AlienFX hardware devices support only LFX_Position.LFX_All):  
	 *  'LFX_All' // All possible lights
	 *	'LFX_All_Left' // Left Side Lights
	 *	'LFX_All_Right' // Right Side Lights
	 *	'LFX_All_Upper' // Both Upper Lights or Both Top Lights
	 *	'LFX_All_Lower' // Both Lower Lights or Both Bottom Lights
	 * 
	 */

	public static class AlienFX
	{
		#region Variables

		/// <summary>
		/// This stays null until Initialize runs, and while it is null every command below silently
		/// does nothing.
		/// </summary>
		static AlienFXManager alienFXManager;

		#endregion Variables


		#region Functions

		//The AlienFXManager in the Unity scene must be enabled.
		public static bool IsEnabled()
		{
			// This is true only after Initialize has found a manager. Start calls Initialize only
			// when the native library initialised, so a false result can also mean the hardware is
			// not available.
			return alienFXManager != null;
		}

		//Finds the AlienFXManager so its public functions can be used from anywhere.
		public static void Initialize()
		{
			// The static instance set in Awake is preferred; the scene search is the fallback.
			if (AlienFXManager.alienFXManager != null)
			{
				alienFXManager = AlienFXManager.alienFXManager;  
			}
			else
			{
				alienFXManager = GameObject.FindObjectOfType<AlienFXManager>();
			}
		}

		//ChangeColor() function which calls the public ChangeColorActual() function in the AlienFXManager.
		public static void ChangeColor(LFX_Position position, Color color) 
		{
			// If the manager is null, the call is dropped with no error and no log.
			if (alienFXManager != null)
			{
				alienFXManager.ChangeColorActual(position, color);
			}
		}

		//CycleColors() function which calls the public CycleColorsActual() function in the AlienFXManager.
		public static void CycleColors(LFX_Position position, Color[] colors, bool lerp, float speed, int repeatNum) 
		{
			// colors must be non-empty, because the manager uses colors.Length as a modulus.
			if (alienFXManager != null)
			{
				alienFXManager.CycleColorsActual(position, colors, lerp, speed, repeatNum);
			}
        }

		//AllLightsOff() function which calls the public AllLightsOffActual() function in the AlienFXManager.
		public static void AllLightsOff() 
		{
			if (alienFXManager != null)
			{
				alienFXManager.AllLightsOffActual();
        	}
		}

		#endregion Functions
	}
}
