using System.Collections.Generic;

namespace Mivolia.VPaint
{
    /// <summary>
    /// One paint layer: the vertex colours it holds for each painted object.
    /// </summary>
    [System.Serializable]
    public class VPaintLayer
    {
        public List<VPaintVertexData> paintData = new List<VPaintVertexData>();
    }
}
