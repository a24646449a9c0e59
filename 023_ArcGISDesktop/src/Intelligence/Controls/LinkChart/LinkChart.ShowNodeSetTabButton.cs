/*
 * Opens the create-node-set dialog for the active pane's link chart. It returns silently unless
 * the pane has a non-blank URI and a chart, the application is idle and the map has a feature
 * layer or standalone table with object ids.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.ViewModels;
using CoreService = ArcGIS.Desktop.Intelligence.Services.CoreService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartShowNodeSetTabButton : LinkChartButtonBase
  {
    protected override void OnClick()
    {
      if (string.IsNullOrWhiteSpace(CurrentLinkChartPane?.LinkChartUri))
        return;

      Internal.Mapping.LinkChart linkChart = CurrentLinkChartPane.LinkChartMapping;
      if (linkChart == null)
        return;

      if (FrameworkApplication.IsBusy)
        return;

      // Unlike the link-set button, no entity count is checked here.
      if (!linkChart.Map.HasFeatureLayerOrStandaloneTableWithOids())
        return;

      DialogManager.ShowDialog(new CreateNodeSetViewModel(linkChart));
    }
  }
}
