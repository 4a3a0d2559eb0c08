/*
 * Declares an empty MonoBehaviour named StencilBlocker in the StencilSystem namespace.
 */
using UnityEngine;

namespace StencilSystem
{
	public class StencilBlocker : MonoBehaviour
	{
	}
}
