/*
 * Opens the selected link charts, skipping any that the module reports as busy, and disables the
 * button while any selected chart is busy.
 */
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartTOCOpenButton : Button
  {
    internal LinkChartTOCOpenButton()
    {
      // Sets the initial enabled state; OnUpdate refreshes it afterward.
      Enabled = IsEnabled;
    }

    protected override void OnClick()
    {
      // A chart is kept only when GetIsLinkChartBusy returns false; if InstanceInternal is null,
      // the comparison null == false is false, so the chart is skipped.
      var linkCharts = LinkChartTOCHelper.GetSelectedLinkCharts()?
        .Where(p => LinkChartModule.InstanceInternal?.GetIsLinkChartBusy(p.URI) == false).ToList();

      if (linkCharts == null)
      {
        return;
      }

      for (int i = 0; i < linkCharts.Count; i++)
      {
        var linkChart = linkCharts[i];

        LinkChartModule.Instance.OpenLinkChart(linkChart).NonAwaitCall();
      }
    }

    protected override void OnUpdate()
    {
      Enabled = IsEnabled;
    }

    /// <summary>
    /// Here a null InstanceInternal yields false through ?? false, so no chart counts as busy.
    /// </summary>
    internal bool IsEnabled => !LinkChartTOCHelper
      .GetSelectedLinkCharts().Any(p => LinkChartModule.InstanceInternal?.GetIsLinkChartBusy(p.URI) ?? false);
  }
}
