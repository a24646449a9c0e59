using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// What the coordinate system editor is opened for: the kind of system and the map's viewing mode.
  /// </summary>
  internal partial class CSFieldPreferences
  {
    public CoordinateSystemCategories CsType { get; set; }
    public bool ShowAllVerticalDatum { get; set; }
    public MapViewingMode ViewingMode { get; set; }
  }
}
