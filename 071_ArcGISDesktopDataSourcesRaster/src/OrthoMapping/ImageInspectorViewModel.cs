using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The image inspector of one session, shown in the image inspector dock pane: it has the session
  /// prepare its inspection features (in the workspace's temporary folder) over the image footprints,
  /// the adjustment's solution table and the coverage polygons for the state the workspace is in.
  /// </summary>
  internal class ImageInspectorViewModel : PropertyChangedBase
  {
    private readonly IOrthoMapperSession _session;
    private esriImageInspectorState _state = esriImageInspectorState.Initialized;
    private bool _isActive;
    private bool _featuresMade;

    public ImageInspectorViewModel(IOrthoMapperSession session, string footprintLayerURI)
    {
      _session = session;
      FootprintLayerURI = footprintLayerURI;
    }

    public string FootprintLayerURI { get; }

    /// <summary>The inspection features: a table in the workspace's temporary folder.</summary>
    public string InspectorFCPath =>
      Path.Combine(_session.WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Temp) ?? string.Empty, "ImageInspector");

    public esriImageInspectorState State
    {
      get => _state;
      private set => SetProperty(ref _state, value, () => State);
    }

    public bool IsActive
    {
      get => _isActive;
      private set => SetProperty(ref _isActive, value, () => IsActive);
    }

    public void Activate() => IsActive = true;

    public void Deactivate() => IsActive = false;

    /// <summary>
    /// Prepares the inspection for the workspace's new state; the features are made once (the first
    /// state) and updated after. False where the session couldn't prepare them.
    /// </summary>
    public async Task<bool> PrepareForImageInspectionAsync(esriImageInspectorState state)
    {
      var wksInfo = _session.WorkspaceInfo;
      bool prepared = await _session.PrepareForImageInspectionAsync(InspectorFCPath, FootprintLayerURI, _featuresMade,
        wksInfo.GetItemPath(esriOrthoWksItemType.SolutionTable), wksInfo.GetItemPath(esriOrthoWksItemType.CoveragePolygons));
      if (prepared)
      {
        _featuresMade = true;
        State = state;
      }
      return prepared;
    }
  }
}
