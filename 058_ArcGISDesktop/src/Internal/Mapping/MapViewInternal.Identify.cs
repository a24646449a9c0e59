using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>Who shows the view's identify results (null: the main window's pop-up; a presenting presentation's window while it shows the view).</summary>
    public IMapViewIdentifyHandler IdentifyHandler { get; set; }
  }
}
