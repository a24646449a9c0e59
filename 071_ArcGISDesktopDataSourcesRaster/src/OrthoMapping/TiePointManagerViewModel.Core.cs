using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The tie point manager's core: the session's georeferencing it edits through, the images it shows
  /// and the inspection state it was prepared for.
  /// </summary>
  internal partial class TiePointManagerViewModel : ViewModelBase
  {
    private readonly IBlockGeoreferencingSupport _blkGeorefSupport;

    public TiePointManagerViewModel(IBlockGeoreferencingSupport blkGeorefSupport)
    {
      _blkGeorefSupport = blkGeorefSupport;
    }

    /// <summary>The images whose tie points the manager shows (none: all).</summary>
    public int[] ImageIDs { get; set; }

    public esriImageInspectorState InspectionState { get; private set; } = esriImageInspectorState.Initialized;

    /// <summary>The tie points are asked again; the engine reports them through its callbacks.</summary>
    public Task RefreshAsync() => _blkGeorefSupport?.QueryTiePointsAsync(null, string.Empty, string.Empty, 0) ?? Task.CompletedTask;

    /// <summary>Takes the workspace's new state and shows its tie points.</summary>
    public Task PrepareForImageInspectionAsync(esriImageInspectorState state)
    {
      InspectionState = state;
      return RefreshAsync();
    }
  }
}
