using System.Windows.Controls;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Pane;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.Suitability
{
  /// <summary>
  /// The suitability analysis dock pane: it works on the suitability layer selected in the contents
  /// and is enabled (its state on) while it has one.
  /// </summary>
  internal class SuitabilityAnalysisDockPane : DockPane
  {
    public static SuitabilityAnalysisDockPane Instance =>
      FrameworkApplication.DockPaneManager.Find(Constants.Suitability.SuitabilityAnalysisDockPaneId) as SuitabilityAnalysisDockPane;

    private Layer _currentLayer;

    public Layer CurrentLayer
    {
      get => _currentLayer;
      private set => SetProperty(ref _currentLayer, value);
    }

    public void SetCurrentLayer(Layer layer)
    {
      CurrentLayer = layer;
      StateManager.SetSuitabilityDockPaneState(layer != null);
    }

    protected override Control OnCreateContent()
    {
      return new SuitabilityAnalysisPaneView();
    }
  }
}
