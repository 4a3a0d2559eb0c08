/*
 * When a fog stencil box reports its fog camera has gone away, sets the named global shader
 * texture to textureToReplaceFog.
 */
using UnityEngine;

public class FogBugFixerUpperer : MonoBehaviour
{
	public Texture textureToReplaceFog;

	void Start()
	{
		FogStencilBox.OnFogCameraWentAway += FogStencilBox_OnFogCameraWentAway;
	}

	void FogStencilBox_OnFogCameraWentAway(string globalFogTextureName)
	{
		Shader.SetGlobalTexture(globalFogTextureName, textureToReplaceFog);
	}
}
