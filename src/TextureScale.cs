/*
 * Works in edit mode, requires a VPaintObject and calls RecalculateUVs in every LateUpdate;
 * readLayer and writeLayer default to 1 and 2.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(VPaintObject))]
[ExecuteInEditMode]
public class TextureScale : MonoBehaviour
{
	public int readLayer = 1;

	public int writeLayer = 2;

	private Mesh prevOriginalMesh;

	private List<Vector2> orginalUVs;

	private Vector3 prevScale;

	private int prevLayer;

	private VPaintObject vPaint;

	private void LateUpdate()
	{
		RecalculateUVs();
	}

	public void RecalculateUVs()
	{
	}
}
