using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// A tool of the interactive analysis: its kind (set by each tool; None works on the items made)
  /// becomes the gallery's selection and the analysis pane's tool, and while it is current the
  /// active view makes analyses of that kind as the pane sets them up.
  /// </summary>
  public class InteractiveAnalysisTool : MapTool
  {
    private const string PaneID = "esri_mapping_interactiveAnalysisDockPane";
    protected ExploratoryAnalysisType _type;

    protected override Task OnToolActivateAsync(bool hasMapViewChanged)
    {
      InteractiveAnalysisGallery.Instance.UpdateSelectedItem(_type, null);
      var pane = FrameworkApplication.DockPaneManager.IsDockPaneCreated(PaneID)
        ? FrameworkApplication.DockPaneManager.Find(PaneID) as InteractiveAnalysisDockPaneViewModel : null;
      pane?.OnInteractiveToolChanged(userChanged: false);
      pane?.EnterAnalysisMode(MappingModule.ActiveMapViewInternal);
      return Task.CompletedTask;
    }

    protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      MappingModule.ActiveMapViewInternal?.Controls.ExitExploratoryAnalysisMode();
      return Task.CompletedTask;
    }
  }
}
