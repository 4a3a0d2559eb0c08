/*
 * Holds per-vertex colors and transparency for one paint target, with a GUID. The target lives in
 * a single Object field, and two typed properties cast it through "as". Clone gives the new copy
 * fresh arrays.
 */
using UnityEngine;

namespace Mivolia.VPaint
{
	[System.Serializable]
	public class VPaintVertexData {
		public Object colorer; // Can assume Serializable: IVPaintIdentifier OR VPaintObject
		public IVPaintIdentifier identifier {
			get {
				// "as" returns null when colorer is not of the requested type.
				return colorer as IVPaintIdentifier;
			}
			set {
				colorer = value as Object;
			}
		}
		public VPaintObject vpaintObject {
			get {
				return colorer as VPaintObject;
			}
			set {
				colorer = value;
			}
		}
		
		[SerializeField]
		public ulong GUID;
		public Color[] colors;
		public float[] transparency;

		public VPaintVertexData Clone() {
			VPaintVertexData cloned = new VPaintVertexData();
			// The target object is shared by reference; only the arrays are new.
			cloned.colorer = colorer;
			cloned.GUID = GUID;
			cloned.colors = new Color[colors.Length];
			// Transparency is sized from colors.Length, so the loop reads transparency up to
			// colors.Length.
			cloned.transparency = new float[colors.Length];
			for(int i=0; i<colors.Length; i++) {
				cloned.colors[i] = colors[i];
				cloned.transparency[i] = transparency[i];
			}
			return cloned;
		}
	} // End of Class
}
