namespace StencilSystem
{
    /// <summary>
    /// The four stencil groups, each with its own blur buffers.
    /// </summary>
    public enum StencilGroup
    {
        Stencil0,
        Stencil1,
        Stencil2,
        Stencil3,
    }
}
