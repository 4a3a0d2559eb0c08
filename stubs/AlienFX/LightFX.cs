// Stand-in for the AlienFX SDK's managed types (namespace AlienFXManagedWrapper) that the game's wrapper uses.
// The values match the native stand-in of LightFX.dll in lightfx.c beside this file.
using System;
using System.Runtime.InteropServices;

namespace AlienFXManagedWrapper {
    public enum LFX_Result {
        LFX_Success = 0,
        LFX_Failure = 1,
    }

    // Regions of the machine; a light answers to every region its location shares with the mask.
    [Flags]
    public enum LFX_Position : uint {
        LFX_All_Left = 0x1,
        LFX_All_Right = 0x2,
        LFX_All_Upper = 0x4,
        LFX_All_Lower = 0x8,
        LFX_All = 0xF,
    }

    public enum LFX_DeviceType {
        LFX_DevType_Unknown = 0,
    }

    // One light's colour; brightness is the alpha byte of the packed colour LFX_Light takes.
    [StructLayout(LayoutKind.Sequential)]
    public struct LFX_ColorStruct {
        public byte red;
        public byte green;
        public byte blue;
        public byte brightness;
    }

    public interface ILightFXController {
        LFX_Result LFX_Initialize();
        LFX_Result LFX_Release();
        LFX_Result LFX_Reset();
        LFX_Result LFX_Update();
        LFX_Result LFX_Light(LFX_Position locationMask, uint lightCol);
    }
}
