/*
 * Looks up integer shader property IDs once, in the constructor, so callers can set shader values
 * by ID instead of by name. GetBlur1 and GetBlur2 map a StencilGroup to its first or second blur
 * property for groups 0 to 3. Any other group logs an error and returns 0.
 */
using UnityEngine;

namespace StencilSystem
{
	public class ShaderPropertyID
	{
		/// <summary>
		/// Each field holds the ID of the shader property named like the field, and it is fixed
		/// once the constructor finishes.
		/// </summary>
		public readonly int _MainTex;
		public readonly int _Color;
		public readonly int _Cutoff;
		public readonly int _Intensity;
		public readonly int _Cull;
		public readonly int _Stencil0Blur1;
		public readonly int _Stencil0Blur2;
		public readonly int _Stencil1Blur1;
		public readonly int _Stencil1Blur2;
		public readonly int _Stencil2Blur1;
		public readonly int _Stencil2Blur2;
		public readonly int _Stencil3Blur1;
		public readonly int _Stencil3Blur2;
		/// <summary>
		/// This ID is looked up under the name "_StencilBuffer", not under the field's own name.
		/// </summary>
		public readonly int _StencilSystemBuffer;
		public readonly int _StencilBlurOffset;

		/// <summary>
		/// Shader.PropertyToID returns the same ID for the same name within a run, so IDs from one
		/// instance match any other lookup.
		/// </summary>
		public ShaderPropertyID()
		{
			_MainTex = Shader.PropertyToID("_MainTex");
			_Color = Shader.PropertyToID("_Color");
			_Cutoff = Shader.PropertyToID("_Cutoff");
			_Intensity = Shader.PropertyToID("_Intensity");
			_Cull = Shader.PropertyToID("_Cull");
			_Stencil0Blur1 = Shader.PropertyToID("_Stencil0Blur1");
			_Stencil0Blur2 = Shader.PropertyToID("_Stencil0Blur2");
			_Stencil1Blur1 = Shader.PropertyToID("_Stencil1Blur1");
			_Stencil1Blur2 = Shader.PropertyToID("_Stencil1Blur2");
			_Stencil2Blur1 = Shader.PropertyToID("_Stencil2Blur1");
			_Stencil2Blur2 = Shader.PropertyToID("_Stencil2Blur2");
			_Stencil3Blur1 = Shader.PropertyToID("_Stencil3Blur1");
			_Stencil3Blur2 = Shader.PropertyToID("_Stencil3Blur2");
			_StencilSystemBuffer = Shader.PropertyToID("_StencilBuffer");
			_StencilBlurOffset = Shader.PropertyToID("_StencilBlurOffset");
		}

		public int GetBlur1(StencilGroup group)
		{
			// Starting at 0 means an unsupported group returns 0 after the error is logged.
			var property = 0;
			switch (group)
			{
				case StencilGroup.Stencil0:
					property = _Stencil0Blur1;
					break;
				case StencilGroup.Stencil1:
					property = _Stencil1Blur1;
					break;
				case StencilGroup.Stencil2:
					property = _Stencil2Blur1;
					break;
				case StencilGroup.Stencil3:
					property = _Stencil3Blur1;
					break;
				default:
					Debug.LogErrorFormat("Stencil Group {0} is unsupported", group);
					break;
			}
			return property;
		}

		public int GetBlur2(StencilGroup group)
		{
			// Follows the same pattern as GetBlur1 but picks each group's second blur property.
			var property = 0;
			switch (group)
			{
				case StencilGroup.Stencil0:
					property = _Stencil0Blur2;
					break;
				case StencilGroup.Stencil1:
					property = _Stencil1Blur2;
					break;
				case StencilGroup.Stencil2:
					property = _Stencil2Blur2;
					break;
				case StencilGroup.Stencil3:
					property = _Stencil3Blur2;
					break;
				default:
					Debug.LogErrorFormat("Stencil Group {0} is unsupported", group);
					break;
			}
			return property;
		}
	}
}
