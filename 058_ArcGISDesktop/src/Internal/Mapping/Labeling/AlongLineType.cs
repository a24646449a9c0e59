/*
 * Label position along a line: the best position, the start or the end.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal enum AlongLineType
  {
    AtBest,
    AtStart,
    AtEnd,
  }
}
