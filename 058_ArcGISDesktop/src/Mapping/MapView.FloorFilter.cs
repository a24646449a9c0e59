using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>The facility, level and vertical order that the view's floor filter shows (the view's controls hold them); null when it filters by none.</summary>
    public CIMFloorFilterSettings FloorFilter
    {
      get => MapViewInternal?.Controls?.FloorFilterSettings;
      set { if (MapViewInternal?.Controls != null) MapViewInternal.Controls.FloorFilterSettings = value; }
    }
  }
}
