/*
 * Checks that every vertex-cache entry and every paint-data entry in the layer stack refers to an
 * ID held by the given object map, logging an error for each one that is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mivolia.VPaint
{
	public class VPaintLayerStackSerialized : ScriptableObject
	{
		public int saveVersion;
		[SerializeField]
		private VPaintLayerStack stack = new VPaintLayerStack();
		[SerializeField]
		private List<VPaintVertexCacheRef> vertexCache = new List<VPaintVertexCacheRef>();
		public bool TestAll(VPaintObjectMap objectMap)
		{
			// Starts true and can only turn false, so both loops always run to the end and each
			// missing ID gets its own log line.
			bool result = true;
			foreach (VPaintVertexCacheRef vpaintVertexCacheRef in this.vertexCache)
			{
				if (!objectMap.Contains(vpaintVertexCacheRef.uuid))
				{
					Debug.LogErrorFormat(this, "VPaintGroup objectlist does NOT contain [{0}]", new object[]
					{
						vpaintVertexCacheRef.uuid
					});
					result = false;
				}
			}
			foreach (VPaintLayer vpaintLayer in this.stack.layers)
			{
				foreach (VPaintVertexData vpaintVertexData in vpaintLayer.paintData)
				{
					if (!objectMap.Contains(vpaintVertexData.GUID))
					{
						Debug.LogErrorFormat(this, "VPaintGroup stack does NOT contain [{0}]", new object[]
						{
							vpaintVertexData.GUID
						});
						result = false;
					}
				}
			}
			return result;
		}
	}
}
