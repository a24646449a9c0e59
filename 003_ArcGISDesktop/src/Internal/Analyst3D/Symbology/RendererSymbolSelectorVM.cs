/*
 * Declares RendererMode as single-bit flags and RenderingOptionIndex as zero-based positions.
 * Their orders differ: Contours is flag 8 but index 1.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
    internal enum RendererMode
    {
        None = 0,
        Points = 1,
        Edges = 2,
        Surface = 4,
        Contours = 8,
        Extent = 16,
        DirtyArea = 32,
        LayerEffects = 64,
    }

    internal enum RenderingOptionIndex
    {
        Points = 0,
        Contours = 1,
        Edges = 2,
        Surface = 3,
        DirtyArea = 4,
        LayerEffects = 5
    }
}
