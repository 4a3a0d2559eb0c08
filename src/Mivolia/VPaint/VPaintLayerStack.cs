using System.Collections.Generic;

namespace Mivolia.VPaint
{
    /// <summary>
    /// The ordered paint layers of a group, bottom first.
    /// </summary>
    [System.Serializable]
    public class VPaintLayerStack
    {
        public List<VPaintLayer> layers = new List<VPaintLayer>();
    }
}
