using UnityEngine;

namespace AlienFXManagedWrapper
{
	/*
	 * WHAT THIS SCRIPT DOES (in conjunction with AlienFX.cs):
	 * This script acts as the internal AlienFX manager and unless you want to do something ridiculously unique with it, 
	 * you should not need to modify the other scripts in AlienFX.  By using a persistent script for AlienFX (that is not 
	 * destroyed when moving between scenes/levels), your AlienFX lights will remain constant as you change states in 
	 * your game.
	 * 
	 * Additionally, public statics of the AlienFX script act as a middleman between the functions in the AlienFXManager 
	 * and the rest of your scripts.  This way your main game control scripts do not need to 
	 * first find the AlienFXManager object, then search for the AlienFX script on that object each time you want to 
	 * use an AlienFX function in that script.  Instead, each script needs only call the AlienFX.cs script.
	 */

	public class AlienFXManager : MonoBehaviour 
	{
		#region Variables

		/// <summary>
		/// This is the single instance, set in Awake and read by AlienFX.Initialize.
		/// </summary>
		public static AlienFXManager alienFXManager;

		[Tooltip("Sets Main Camera clear flag to solid color at Start() and changes color to match AlienFX light changes.")]
		public bool debugCamOn;

		ILightFXController lightFXController;
		bool isAlienFXActive;
		bool updateLights;

		[Tooltip("How many frames to wait between each light update when using color lerping (blending) in 'CycleColors()' function.  " +
			"If too low, new light change requests may time out and be ignored.  If too high, there " +
			"may be a noticable delay in color changes.  Increase this number if you experience any issues on older " +
			"AlienFX hardware.  (DEFAULT IS 6)")]
		public int lerpColorWaitFrames = 6;
		/// <summary>
		/// This holds the Inspector value captured in Start and is used to reload the countdown in
		/// Update.
		/// </summary>
		int lerpColorWaitFramesOriginal;

		//Variables used for recalling data from public statics (see comments with each one for use details).
		LFX_Position cyclePosition;
		Color[] cycleColors;
		bool cycleIsLerping;
		float cycleSpeed;
		/// <summary>
		/// 0 means no cycle is running and -1 means repeat forever. A positive value counts down
		/// once each time the last colour is reached.
		/// </summary>
		int cycleRepeatNum;

		//Variables used for color cycling and blending (lerp).
		Color newColor;
		int currentIndex;
		int nextIndex;
		int lastIndex;
		float timer;

		#endregion Variables


		#region Functions

		//Prevents having multiple managers in the scene by destroying the manager if there is an 
		//existing controller (saves resources) and marks the object as persistent lasting 
		//between scenes/levels (if the object is a root).
		void Awake()
		{
			if (alienFXManager != null)
			{
				// This destroys the existing manager component, not this new one, and this
				// instance is not stored in alienFXManager.
				Destroy(alienFXManager);
			}
			else
			{
				alienFXManager = this;
			}
			// DontDestroyOnLoad only affects root objects. A child object is still unloaded with
			// its scene.
			DontDestroyOnLoad(this);
		}


		//When the scene launches, AlienFX hardware interactions are initialized unless unsupported.
		void Start()
		{
			lightFXController = new LightFXController();

			// If the native library is missing or fails, the manager stays inactive and every
			// public command becomes a no-op.
			if (lightFXController.LFX_Initialize() != LFX_Result.LFX_Success)
			{
				isAlienFXActive = false;
				Debug.Log("AlienFXManager: AlienFX not installed or could not initialize.");
			}
			else
			{
				isAlienFXActive = true;
				AlienFX.Initialize();
			}

			//This stores the original wait time for framerate and blending.
			lerpColorWaitFramesOriginal = lerpColorWaitFrames;
		}


		//Update for keeping AlienFX functions on one component (efficiency).
		void Update()
		{
			if (isAlienFXActive)
			{
				// The index advances at most one colour per frame, even when deltaTime spans
				// several intervals of cycleSpeed.
				if (cycleRepeatNum != 0)
				{
					//Creates the ability to wait between AlienFX light transitions.
					lastIndex = currentIndex;
					timer += Time.deltaTime;

					//Tracks the color index based on what time it is.
					if (timer > cycleSpeed)
					{
						// The first colour change happens only after cycleSpeed has elapsed. With
						// 2 colours the index goes 0, 1, 0, 1 and so on.
						currentIndex = (currentIndex + 1) % cycleColors.Length;
						nextIndex = (currentIndex + 1) % cycleColors.Length;
						timer = 0f;
					}

					// lastIndex was copied before the advance, so this branch runs only on the
					// frame the index changes.
					if (lastIndex != currentIndex)
					{
						//Non-blended lights update here, once at the start of their index in the color array.
						if (!cycleIsLerping)
						{
							updateLights = true;
						}

						//Keeps track of the number of times the color array cycles when set to loop.
						if (currentIndex == cycleColors.Length - 1)
						{
							cycleRepeatNum--;
						}
					}

					//This tells the lights how to blend (lerp) between color changes, but is not very efficient.
					//Color lerping also should use a wait timer since it can create timeout problems with AlienFX hardware.
					if (cycleIsLerping)
					{
						//Sets the color index to lerp from.
						newColor = Color.Lerp(cycleColors[currentIndex], cycleColors[nextIndex], 
							timer / cycleSpeed);

						//Slows the speed of the light updates to make sure AlienFX does not time out.
						if (lerpColorWaitFrames > 0)
						{
							// With the default of 6 frames, the lights are sent a colour every 7th
							// frame.
							lerpColorWaitFrames--;
						}
						else
						{
							lerpColorWaitFrames = lerpColorWaitFramesOriginal;
							updateLights = true;
						}
					}
					//Without blending, the lights use the current color of the array.
					else
					{
						newColor = cycleColors[currentIndex];
					}

					//Changes the color of the lights in the scene, sending the values to 
					//the LFX_Light function in the LightFXController.
					if (updateLights)
					{
						lightFXController.LFX_Light(cyclePosition, ColorToUint(newColor));
                    }
				}

				//This calls the LFX_Update function in the LightFXController to actually update 
				//the lights in the scene (efficiency).
				if (updateLights)
				{
					// LFX_Light and LFX_Reset only stage the change. Nothing appears until this
					// LFX_Update call, which is why the setters set updateLights.
					lightFXController.LFX_Update();
					updateLights = false;
				}
			}
		}


		//This is called from ChangeColor in the AlienFX script, which can be called anywhere.
		public void ChangeColorActual(LFX_Position position, Color color) 
		{
			if (isAlienFXActive)
			{
				//This stops CycleColors function if it is running and clears all variables
				//related to CycleColors.
				cycleRepeatNum = 0;
				cycleIsLerping = false;

				//This changes the color of the lights in the scene, sending the values to 
				//the LFX_Light function in the LightFXController.
				lightFXController.LFX_Light(position, ColorToUint(color));

				//This triggers the lights to be updated in the Update function once.
				updateLights = true;
			}
        }


		//This is called from CycleColors in the AlienFX script, which can be called anywhere.
		public void CycleColorsActual(LFX_Position position, Color[] colors, bool lerp, float speed, int repeatNum) 
		{
			if (isAlienFXActive)
			{
				//This resets the counters for a new colors array.
				timer = 0f;
				currentIndex = 0;
				// An empty colors array throws a divide-by-zero exception here.
				nextIndex = (currentIndex + 1) % colors.Length;

				//These variables are used for recalling/updating the data from the public statics in 
				//Update() (see Update()).
				cyclePosition = position;
				// The array is stored by reference, so later edits by the caller change the
				// running cycle.
				cycleColors = colors;
				cycleIsLerping = lerp;
				cycleSpeed = speed;

				//This sets the behavior when the color array loops through its colors.
				if (repeatNum > -1)
				{
					// The extra 1 offsets the decrement that happens when the last colour is
					// reached. For example, repeatNum 2 gives 3, which drops to 0 on the third
					// time the last index is reached. Any negative value means loop forever.
					cycleRepeatNum = repeatNum + 1;
				}
				//This allows the color array to loop indefinitely.
				else
				{
					cycleRepeatNum = -1;
				}

				//This triggers the lights to be updated in the Update function once.
				updateLights = true;
			}
		}


		//This is called from AllLightsOff in the AlienFX script, which can be called anywhere.
		public void AllLightsOffActual() 
		{
			if (isAlienFXActive)
			{
				//This stops CycleColors function if it is running and clears all variables
				//related to CycleColors.
				cycleRepeatNum = 0;
				cycleIsLerping = false;

				//This calls LFX_Reset from the LightFXController to turn off all lights.
				lightFXController.LFX_Reset();

				//This triggers the lights to be updated in the Update function once.
				updateLights = true;
			}
		}


		//This converts a Unity color to the ARGB value AlienFX uses.
		uint ColorToUint(Color color)
		{
			// Color32 conversion clamps each channel to 0–255. For example, (1, 0.5, 0, 1) becomes
			// a=255, r=128 (0.5×255 rounded), g=0, b=0.
			var _color = (Color32)color;

			// Red 255, green 0, blue 0 with full alpha gives 0xFFFF0000. The final mask has no
			// effect on the result.
			return (uint)((_color.a << 24) | (_color.r << 16) |
				(_color.g << 8) | (_color.b << 0)) & 0xFFFFFFFF;
		}


		//When quitting, this calls LFX_Release to return lighting control to AlienWare.
		void OnApplicationQuit()
		{
			if (isAlienFXActive)
			{
				lightFXController.LFX_Release();
			}
		}

		#endregion Functions
	}
}
