/*
 * Kinds of map or layer change for a refresh, as fixed ints.
 */
namespace ServiceContracts
{
  internal enum RefreshMapHint : int
  {
    MapUpdated = 0,
    LayerRemoved = 1,
    LayerAdded = 2,
    LayerUpdated = 3,
    LayerMoved = 4,
    LayerLegendUpdated = 5,
    LayerVisibility = 6,
    LayerName = 7,
  }
}
