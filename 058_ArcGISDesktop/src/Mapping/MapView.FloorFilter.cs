using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>The facility, level and vertical order that the view's floor filter shows; null when it filters by none.</summary>
    public CIMFloorFilterSettings FloorFilter { get; set; }
  }
}
