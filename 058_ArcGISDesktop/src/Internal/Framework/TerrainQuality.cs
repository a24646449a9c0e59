/*
 * Three quality levels numbered implicitly, from Draft 0 to Best 2.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  internal enum TerrainQuality
  {
    Draft,
    Average,
    Best,
  }
}
