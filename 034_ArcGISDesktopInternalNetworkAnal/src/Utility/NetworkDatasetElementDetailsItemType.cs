/*
 * Element detail item kinds: travel attribute or adjacency.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum NetworkDatasetElementDetailsItemType
  {
    TravelAttribute = 0,
    Adjacency = 1
  }
}
