/*
 * Opens the create-link-set dialog for the active pane's link chart. It returns silently unless
 * the pane has a non-blank URI and a chart, the application is idle and the map holds a feature
 * layer or standalone table.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Intelligence.ViewModels;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartShowLinkSetTabButton : LinkChartButtonBase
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

      if (!linkChart.Map.HasFeatureLayerOrStandaloneTable())
        return;

      // A null Entities passes this check; only an empty collection stops the dialog.
      if (linkChart.Entities?.Count == 0)
        return;

      DialogManager.ShowDialog(new CreateLinkSetViewModel(linkChart));
    }
  }
}
