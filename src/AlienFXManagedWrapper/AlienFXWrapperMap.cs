/*
 * Binds static extern methods to functions exported by LightFX.dll through P/Invoke, and wraps
 * each one in LightFXController, the ILightFXController that AlienFXManager creates in Start.
 * Every wrapper forwards its arguments to the matching extern and turns any exception thrown by
 * the interop layer into LFX_Failure, so callers only ever branch on a result code. Out parameters
 * get a default value before the native call, so they hold something defined even when the call
 * fails.
 */
using System;
using System.Runtime.InteropServices;
namespace AlienFXManagedWrapper
{
	//
	// Map the AlienFXWrapper DLL. All functions are static.
	//
	public class AlienFXWrapperMap
	{
		/// <summary>
		/// The DllImport attributes below spell the library name out themselves rather than using
		/// this constant, so renaming the library means editing every attribute as well.
		/// </summary>
		public const string DLL_NAME = "LightFX.dll";
		/// <summary>
		/// EntryPoint names the exported function to bind to; it is what ties the extern to the
		/// library, whatever the C# method is called.
		/// </summary>
		[DllImport("LightFX.dll", EntryPoint="LFX_Initialize")]
		public static extern LFX_Result LFX_Initialize();
		[DllImport("LightFX.dll", EntryPoint="LFX_Release")]
		public static extern LFX_Result LFX_Release();
		[DllImport("LightFX.dll", EntryPoint="LFX_Reset")]
		public static extern LFX_Result LFX_Reset();
		[DllImport("LightFX.dll", EntryPoint="LFX_Update")]
		public static extern LFX_Result LFX_Update();
		/// <summary>
		/// lightCol is one packed 32-bit colour; AlienFXManager builds it with ColorToUint, which
		/// puts alpha in the top byte, then red, green and blue, so opaque red becomes 0xFFFF0000.
		/// </summary>
		[DllImport("LightFX.dll", EntryPoint="LFX_Light")]
		public static extern LFX_Result LFX_Light(LFX_Position locationMask, uint lightCol);
		[DllImport("LightFX.dll", EntryPoint="LFX_UpdateDefault")]
		public static extern LFX_Result LFX_UpdateDefault();
		[DllImport("LightFX.dll", EntryPoint="LFX_GetNumDevices")]
		public static extern LFX_Result LFX_GetNumDevices(out uint numDevices);
		/// <summary>
		/// The StringBuilder is marshalled as a writable character buffer that the native side
		/// fills in, and devDescSize tells it how large that buffer is.
		/// </summary>
		[DllImport("LightFX.dll", EntryPoint="LFX_GetDeviceDescription")]
		public static extern LFX_Result LFX_GetDeviceDescription(uint devIndex, System.Text.StringBuilder devDesc, int devDescSize, out LFX_DeviceType devType);
		[DllImport("LightFX.dll", EntryPoint="LFX_GetNumLights")]
		public static extern LFX_Result LFX_GetNumLights(uint devIndex, out uint numLights);
		[DllImport("LightFX.dll", EntryPoint="LFX_GetLightDescription")]
		public static extern LFX_Result LFX_GetLightDescription(uint devIndex, uint lightIndex, System.Text.StringBuilder lightDesc, int devDescSize);
		[DllImport("LightFX.dll", EntryPoint="LFX_GetLightLocation")]
		public static extern LFX_Result LFX_GetLightLocation(uint devIndex, uint lightIndex, out LFX_Position lightLoc);
		/// <summary>
		/// ref passes the caller's struct by reference, so the native function can read it and
		/// write back into it.
		/// </summary>
		[DllImport("LightFX.dll", EntryPoint="LFX_GetLightColor")]
		public static extern LFX_Result LFX_GetLightColor(uint devIndex, uint lightIndex, ref LFX_ColorStruct lightCol);
		[DllImport("LightFX.dll", EntryPoint="LFX_SetLightColor")]
		public static extern LFX_Result LFX_SetLightColor(uint devIndex, uint lightIndex, ref LFX_ColorStruct lightCol);
	}


	//
	// Wrap the DLL for try/catch and to return a failure when a command fails.
	//
	public class LightFXController : ILightFXController
	{
		// Constructor
		public LightFXController()
		{

		}


		// LFX_Initialize function
		public LFX_Result LFX_Initialize()
		{
			LFX_Result retVal;
			// If LightFX.dll cannot be found or loaded, the interop layer throws, for example a
			// DllNotFoundException. Catching it here makes AlienFXManager.Start see a non-success
			// result and leave AlienFX inactive instead of crashing on machines without the
			// library.
			try
			{
				retVal = AlienFXWrapperMap.LFX_Initialize();
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_Release function
		public LFX_Result LFX_Release()
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_Release();
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_Reset function
		public LFX_Result LFX_Reset()
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_Reset();
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_Update function
		public LFX_Result LFX_Update()
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_Update();
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_Light function
		public LFX_Result LFX_Light(LFX_Position locationMask, uint lightCol)
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_Light(locationMask, lightCol);
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_UpdateDefault function
		public LFX_Result LFX_UpdateDefault()
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_UpdateDefault();
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_GetNumDevices function
		public LFX_Result LFX_GetNumDevices(out uint numDevices)
		{
			// An out parameter must be assigned on every path, including the catch. Setting it
			// before the call means a caller gets 0 devices when the native call throws.
			numDevices = 0;
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_GetNumDevices(out numDevices);
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_GetDeviceDescription function
		public LFX_Result LFX_GetDeviceDescription(uint devIndex, System.Text.StringBuilder devDesc, int devDescSize, out LFX_DeviceType devType)
		{
			// The same rule applies here: a failed call reports the type as unknown instead of
			// leaving devType undefined.
			devType = LFX_DeviceType.LFX_DevType_Unknown;
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_GetDeviceDescription(devIndex, devDesc, devDescSize, out devType);
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_GetNumLights function
		public LFX_Result LFX_GetNumLights(uint devIndex, out uint numLights)
		{
			numLights = 0;
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_GetNumLights(devIndex, out numLights);
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_GetLightDescription function
		public LFX_Result LFX_GetLightDescription(uint devIndex, uint lightIndex, System.Text.StringBuilder lightDesc, int devDescSize)
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_GetLightDescription(devIndex, lightIndex, lightDesc, devDescSize);
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_GetLightLocation function (always returns a failure)
		public LFX_Result LFX_GetLightLocation(uint devIndex, uint lightIndex, out LFX_Position lightLoc)
		{
			// No native call is made here. The method always reports LFX_All as the location and
			// returns LFX_Failure, so a caller must not rely on the location it gets back.
			lightLoc = LFX_Position.LFX_All;
			LFX_Result retVal;

			retVal = LFX_Result.LFX_Failure;
			return retVal;
		}


		// LFX_GetLightColor function
		public LFX_Result LFX_GetLightColor(uint devIndex, uint lightIndex, ref LFX_ColorStruct lightCol)
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_GetLightColor(devIndex, lightIndex, ref lightCol);
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}


		// LFX_SetLightColor function
		public LFX_Result LFX_SetLightColor(uint devIndex, uint lightIndex, ref LFX_ColorStruct lightCol)
		{
			LFX_Result retVal;
			try
			{
				retVal = AlienFXWrapperMap.LFX_SetLightColor(devIndex, lightIndex, ref lightCol);
			}
			catch (Exception)
			{
				retVal = LFX_Result.LFX_Failure;
			}
			return retVal;
		}
	}
}
