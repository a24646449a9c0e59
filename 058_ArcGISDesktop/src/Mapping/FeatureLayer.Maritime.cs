using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>The feature table of the layer's definition (its data connection, display field...); null without one.</summary>
    public CIMFeatureTable GetFeatureTable() => (GetDefinition() as CIMBasicFeatureLayer)?.FeatureTable;

    /// <summary>Whether every group layer above the layer is switched on, so that the layer draws when it is on itself.</summary>
    public bool IsDrawingParentMaps()
    {
      for (var parent = Parent as Layer; parent != null; parent = parent.Parent as Layer)
      {
        if (!parent.IsVisible)
          return false;
      }
      return true;
    }
  }
}
