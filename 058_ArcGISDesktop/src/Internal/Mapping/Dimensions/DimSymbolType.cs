/*
 * Parts of a dimension that can be symbolized, running from text (0) to endMarker (4).
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Dimensions
{
  internal enum DimSymbolType
  {
    text,
    dimensionLine,
    extensionLine,
    beginMarker,
    endMarker
  };
}
