/*
 * Ribbon button that finds the create-targets page in the target marketing dock pane, if that pane
 * exists, and asks the page to show its game plan chart.
 */
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.TargetMarketing
{
    internal class OpenFourQuadrantVisualizationButton : Button
    {
        protected override void OnClick()
        {
            CreateTargetsPageViewModel page = null;
            // Any failure while looking up the page is swallowed, so the click then does nothing.
            try
            {
                page = TargetMarketingDockPaneViewModel.Instance?.FindPage<CreateTargetsPageViewModel>();
            }
            catch { }

            page?.ShowGamePlanChart();
        }
    }
}
