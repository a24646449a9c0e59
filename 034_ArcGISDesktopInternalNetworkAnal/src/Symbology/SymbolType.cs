/*
 * Symbol geometry kinds: point, line or polygon, numbered from 0.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
  internal enum SymbolType
  {
    Point,
    Line,
    Polygon
  }
}
