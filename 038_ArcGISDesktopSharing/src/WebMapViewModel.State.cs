using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Sharing
{
  // The web map page's tree selection and the kind of map it shares: a web scene for a scene view, a web link chart for
  // a link chart, as the pane's current map view shows it.
  internal partial class WebMapViewModel
  {
    public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();

    public bool IsScene => DockPaneVM?.CurrentMapView?.MapViewingMode is MapViewingMode.SceneLocal or MapViewingMode.SceneGlobal;

    public bool IsLinkChart => DockPaneVM?.CurrentMapView?.Map?.MapType == MapType.LinkChart;
  }
}
