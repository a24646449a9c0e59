using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>
    /// The view's contents: the tree of its map's layers and tables (in drawing order), which the
    /// map view's contents select in and a layout's map frame takes into its own tree.
    /// </summary>
    protected override ArcGIS.Desktop.Core.Contents CreateContents()
    {
      // Contents are built on the UI thread (in test mode, where no dispatcher runs, on any).
      if (!QueuedTask.OnGUI && !FrameworkApplication.TestMode)
        throw new ArcGIS.Core.CalledOnWrongThreadException();

      var control = new TOCControlViewModel(this);
      var mapTOC = MappingModule.GetPublicMapView(this)?.TOC;
      if (mapTOC != null)
        mapTOC.Internal.TOC = control;
      return new ArcGIS.Desktop.Core.Contents { ContentsViewModel = control, OperationManager = Map?.OperationManager };
    }
  }
}
