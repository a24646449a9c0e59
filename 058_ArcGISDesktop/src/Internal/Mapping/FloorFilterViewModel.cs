using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The floor filter of a map pane: the floor filter settings (site, facility, level) of the
  /// pane's map view.
  /// </summary>
  internal partial class FloorFilterViewModel : PropertyChangedBase
  {
    private CIMFloorFilterSettings _floorFilterSettings;

    /// <summary>The floor filter settings the view holds.</summary>
    public CIMFloorFilterSettings FloorFilterSettings
    {
      get => _floorFilterSettings;
      private set => SetProperty(ref _floorFilterSettings, value, () => FloorFilterSettings);
    }

    /// <summary>Takes over the floor filter settings of the pane's active map view.</summary>
    public Task Initialize(ViewerPaneViewModel viewerPane)
    {
      FloorFilterSettings = (viewerPane?.GetActiveView() as MapViewInternal)?.Controls.FloorFilterSettings;
      return Task.CompletedTask;
    }
  }
}
