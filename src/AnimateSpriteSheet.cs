using System;
using UnityEngine;

/// <summary>
/// Controls animating a sprite sheet set as a texture on a material using currentTime.
/// Do not put the same _TextureScale value onto more than 1 material.
/// </summary>
[ExecuteInEditMode]
public class AnimateSpriteSheet : MonoBehaviour
{
	public int materialIndex;

	public int Columns = 5;
	public int Rows = 5;
	public int FrameCount = 25;
	public Rect textureRange = new Rect(0, 0, 1, 1);
	public int framesPerSecond = 12;
	public string textureScaleProp = "_MainTex_ST";

	/// <summary>
	/// The time offset from stage start.
	/// </summary>
	public float currentTime;

	[ConstInEditor]
	public int currentFrame;

	[DefaultSelf(PropertyFlags.DISABLED)]
	public RendererMaterialProperties materialProps;
	[NonSerialized]
	private MaterialBlockProperty blockProp;
	public bool loop;

	private void Start()
	{
		if (materialProps == null)
		{
			materialProps = this.GetOrAddComponent<RendererMaterialProperties>();
		}
		// For the default 5x5 grid over the full texture, this sets a scale of (0.2, 0.2).
		var theOffset = new Vector4(textureRange.width / Columns, textureRange.height / Rows, 0f, 0f);

		blockProp = new MaterialBlockProperty(textureScaleProp, theOffset).WithCachedID();
		materialProps.Set(blockProp);
	}

	private Vector4 WithSize(Vector4 prop, Vector2 size)
	{
		prop.x = size.x;
		prop.y = size.y;
		return prop;
	}

	private void LateUpdate()
	{
		// For example, 2.5 s at 12 fps gives frame 30.
		currentFrame = Mathf.FloorToInt(currentTime * framesPerSecond);
		SetFrame(currentFrame);
	}

	void SetFrame(int frameNumber)
	{
		if (loop)
		{
			// Negative times give a negative frame here, because C# % keeps the dividend's sign.
			frameNumber %= FrameCount;
		}
		else
		{
			// Non-looping plays the frames in reverse order. The clamp's upper bound is
			// FrameCount, not FrameCount - 1, so negative frame numbers can reach FrameCount.
			frameNumber = Mathf.Clamp(FrameCount - frameNumber - 1, 0, FrameCount);	
		}
		// The row is inverted because the uv coordinates start from the bottom.
		var column = frameNumber % Columns;
		// In a 5x5 sheet, frame 7 gives column 2 and row 5 - 1 - 1 = 3.
		var row = (Rows - (int)(frameNumber / Columns) - 1);

		var size = new Vector2(textureRange.width / Columns, textureRange.height / Rows);

		// Rebuilt if Start has not run yet, or after the property lost its ID, for example after a
		// domain reload in edit mode.
		if (!blockProp.IsValid())
		{
			var theOffset = new Vector4(textureRange.width / Columns, textureRange.height / Rows, 0f, 0f);
			blockProp = new MaterialBlockProperty(textureScaleProp, theOffset).WithCachedID();
		}

		var offset = blockProp.vector;
		offset.x = size.x;
		offset.y = size.y;
		// The offset is the tile's corner within textureRange; for example, column 2 with a size
		// of 0.2 and a minimum of 0 gives 0.4.
		offset.z = column * size.x + textureRange.min.x;
		offset.w = row * size.y + textureRange.min.y;

		blockProp.vector = offset;
		materialProps.Set(blockProp);
	}
}
