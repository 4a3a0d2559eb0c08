namespace Mivolia.VPaint
{
    /// <summary>
    /// Marks an object that can own painted vertex colours in place of a VPaintObject
    /// (see VPaintVertexData.colorer).
    /// </summary>
    public interface IVPaintIdentifier
    {
    }
}
