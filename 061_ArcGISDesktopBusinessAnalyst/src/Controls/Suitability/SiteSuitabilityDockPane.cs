using System.Windows.Controls;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Source;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Pane;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.Suitability
{
  /// <summary>
  /// The site suitability dock pane: its view model works on the suitability layer source that the
  /// contents' selection gives it.
  /// </summary>
  internal class SiteSuitabilityDockPane : DockPane
  {
    public static SiteSuitabilityDockPane Instance =>
      FrameworkApplication.DockPaneManager.Find(Constants.Suitability.DockPaneId) as SiteSuitabilityDockPane;

    private ISuitabilityLayerSource _source;
    private SiteSuitabilityViewModel _viewModel;

    public void SetCurrentlayerSource(ISuitabilityLayerSource source)
    {
      _source = source;
      _viewModel?.UpdateSource(source);
    }

    protected override Control OnCreateContent()
    {
      var view = new SiteSuitabilityPaneView();
      _viewModel = new SiteSuitabilityViewModel(view, SiteSuitabilityService.GetSiteSuitabilityModel(null));
      _viewModel.UpdateSource(_source);
      return view;
    }
  }
}
