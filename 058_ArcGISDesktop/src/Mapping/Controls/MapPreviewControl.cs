using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>
  /// The small map preview of an item (catalog views). The native viewer of the preview draws
  /// the item; the control keeps what it shows (the item, its starting extent and viewing mode,
  /// whether the basemap shows) and hands navigation on to the viewer while one hosts it.
  /// </summary>
  public class MapPreviewControl : UserControl, IInternalMapPreview
  {
    private int _viewerID = -1;
    private Item _item;
    private Envelope _extent;
    private MapViewingMode _viewingMode = MapViewingMode.Map;
    private bool _showBasemap = true;

    public int GetViewerID() => _viewerID;

    public bool SetViewContent(Item item) => SetViewContent(item, null, MapViewingMode.Map);

    public bool SetViewContent(Item item, Envelope extent, MapViewingMode viewingMode)
    {
      if (!MapControlContentFactory.IsItemSupported(item))
        return false;
      _item = item;
      _extent = extent;
      _viewingMode = viewingMode;
      return true;
    }

    /// <summary>Goes to the starting extent, the full extent when none was given.</summary>
    public void ZoomToExtent()
    {
      var viewer = FindViewer();
      if (viewer == null)
        return;
      if (_extent != null && !_extent.IsEmpty)
        viewer.Extent(_extent.XMin, _extent.YMin, _extent.XMax, _extent.YMax);
      else
        viewer.ZoomToFullExtent(0);
    }

    public void ZoomIn() => FindViewer()?.ZoominFixed(0);

    public void ZoomOut() => FindViewer()?.ZoomoutFixed(0);

    public void ZoomToPrevExtent()
    {
      var viewer = FindViewer();
      if (viewer != null && viewer.HasPrevNavigationPos())
        viewer.GoToPrevNavigationPos(0);
    }

    public void ZoomToNextExtent()
    {
      var viewer = FindViewer();
      if (viewer != null && viewer.HasNextNavigationPos())
        viewer.GoToNextNavigationPos(0);
    }

    public void ShowBasemap(bool show) => _showBasemap = show;

    private ArcGIS.Desktop.Internal.Mapping.Ribbon.BasemapGalleryItemViewModel _basemap;

    /// <summary>The basemap chosen in the preview's basemap gallery; the preview shows a basemap again.</summary>
    internal void SetBasemap(ArcGIS.Desktop.Internal.Mapping.Ribbon.BasemapGalleryItemViewModel basemap)
    {
      _basemap = basemap;
      _showBasemap = true;
    }

    private IViewer FindViewer() => _viewerID < 0 ? null : ServiceManager.Find<IViewerService>()?.FindViewer(_viewerID);
  }
}
