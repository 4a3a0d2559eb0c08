/*
 * Before the attached camera renders, clears its colour and depth with the skybox.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ManualSkyboxClear : MonoBehaviour
{
	private void OnPreRender()
	{
		GL.ClearWithSkybox(clearDepth: true, GetComponent<Camera>());
	}
}
