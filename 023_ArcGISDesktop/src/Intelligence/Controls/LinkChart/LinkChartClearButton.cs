/*
 * Clears the active link chart pane's selection, doing nothing when no pane exists.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
    internal class LinkChartClearButton : LinkChartButtonBase
    {
        protected override void OnClick()
        {
            this.CurrentLinkChartPane?.ClearSelection();
        }
    }
}
