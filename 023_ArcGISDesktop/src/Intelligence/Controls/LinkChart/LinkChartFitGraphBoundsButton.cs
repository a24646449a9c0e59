/*
 * Fits the active link chart pane's view to the graph bounds, and does nothing when no pane
 * exists.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
    internal class LinkChartFitGraphBoundsButton : LinkChartButtonBase
    {
        protected override void OnClick()
        {
            this.CurrentLinkChartPane?.FitGraphBounds();
        }
    }
}
