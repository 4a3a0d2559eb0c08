using UnityEngine;

namespace StencilSystem
{
    /// <summary>
    /// The camera effect that draws the stencil groups' blurred buffers; PostProcessingEffect
    /// switches it on and off with the other effects.
    /// </summary>
    public class StencilSystemRenderer : MonoBehaviour
    {
    }
}
