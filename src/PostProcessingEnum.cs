using System;

/// <summary>
/// The post-processing parts that the debug options switch on and off.
/// </summary>
[Flags]
public enum PostProcessingEnum
{
    HIGHLIGHTING = 1 << 0,
    STENCIL = 1 << 1,
    EFFECT_STACK = 1 << 2,
    POSTFX = 1 << 3,
    STACK_POSTFX_STENCIL_HIGHLGHT = EFFECT_STACK | POSTFX | STENCIL | HIGHLIGHTING,
}
