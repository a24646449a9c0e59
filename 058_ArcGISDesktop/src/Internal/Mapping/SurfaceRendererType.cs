/*
 * Explicitly numbered renderer kinds for TIN, terrain and LAS surfaces. The values run from 0 to
 * 12 without gaps, and UnknownRenderer (0) is the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum SurfaceRendererType
  {
    UnknownRenderer = 0,
    TinNodeRenderer = 1,
    TinEdgeRenderer = 2,
    TinFaceRenderer = 3,
    TerrainDirtyAreaRenderer = 4,
    TinNodeClassBreaksRenderer = 5,
    TerrainPointClassBreaksRenderer = 6,
    LasPointClassBreaksRenderer = 7,
    TinFaceClassBreaksRenderer = 8,
    TinContourRenderer = 9,
    LasUniqueValueRenderer = 10,
    TinBreaklineRenderer = 11,
    LasStretchRenderer = 12
  }
}
